/*
 * Lays out a row or column of small image buttons. Each button is a control region drawn inside
 * this one control rather than a child control. Buttons are added or inserted with a multistate
 * image, a tooltip string kept in the region's Tag and a mouse-up handler. Each addition sets the
 * button size, hooks mouse enter and leave, and recomputes every position and the control's own
 * size. A single ToolTip, owned by an internal container, shows the hovered region's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms.VisualStyles;

namespace Ixdario.Windows.Forms
{
	[DesignerCategory("code")]
	public class ToolStrip : Control
	{
		public ToolStrip()
		{
			// The container owns the ToolTip created below and is disposed in Dispose(true).
			this.container = new Container();

			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.StandardClick |
				ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			this.InitializeRegions();
			this.borderColor = DefaultBorderColor;
			this.buttonSize = DefaultButtonSize;
			this.direction = DefaultDirection;
			this.interspace = DefaultInterspace;
			this.tooltip = new ToolTip(this.container);
			// Delays are in milliseconds: the tip appears after 1 s, hides after 5 s and reappears
			// after 0.5 s between targets; ShowAlways shows it even when the form is inactive.
			this.tooltip.AutoPopDelay = 5000;
			this.tooltip.InitialDelay = 1000;
			this.tooltip.ReshowDelay = 500;
			this.tooltip.UseFading = true;
			this.tooltip.UseAnimation = true;
			this.tooltip.ShowAlways = true;
		}

		#region members

		private IContainer container;
		int interspace = 3;
		ToolTip tooltip;
		ControlRegionCollection regions;
		Color borderColor;
		Size buttonSize;
		Direction direction;
		Image activeBackgroundImage;

		#endregion

		#region properties

		public ToolTip ToolTip { get { return tooltip; } set { tooltip = value; } }
		protected ControlRegionCollection Regions
		{
			get
			{
				return regions;
			}
		}

		/// <summary>
		/// Gap in pixels between buttons. Like ButtonSize and Direction, it is read only by
		/// CalculateBounds, which runs when a button is added or inserted.
		/// </summary>
		public int Interspace
		{
			get
			{
				return interspace;
			}
			set
			{
				interspace = value;
			}
		}
        public Image ActiveBackgroundImage
        {
            get
            {
				return activeBackgroundImage;
            }
            set
            {
				activeBackgroundImage = value;
            }
        }
        public Size ButtonSize
        {
            get
            {
				return buttonSize;
            }
            set
            {
				buttonSize = value;
            }
        }
        public Direction Direction
        {
            get
            {
				return direction;
            }
            set
            {
				direction = value;
            }
        }

		#endregion

		#region defaults

		protected int DefaultInterspace { get { return 3; } }
		protected Color DefaultBorderColor { get { return Color.FromArgb(97, 97, 97); } }
		protected override Size DefaultSize { get { return new Size(22, 22); } }
		protected Size DefaultButtonSize { get { return new Size(18, 18); } }
		protected Direction DefaultDirection { get { return Direction.Horizontal; } }

		#endregion

		void InitializeRegions()
		{
			this.regions = new ControlRegionCollection(this);
		}

		[Obsolete("Please use AppendButton2 instead.", false)]
		public void AppendButton(Image multistateImage, MouseEventHandler mouseUpHandler)
		{
			AppendButton(multistateImage, null, mouseUpHandler);
		}
		[Obsolete("Please use AppendButton2 instead.", false)]
		public void AppendButton(Image multistateImage, string tooltip, MouseEventHandler mouseUpHandler)
		{
			// This obsolete path builds a plain ControlRegion; AppendButton2 and InsertButton
			// build a MultistateControlRegion instead.
			ControlRegion region = new ControlRegion(null, this);
			region.Tag = tooltip;
			region.MultiStateImage = multistateImage;
			region.MouseUp += mouseUpHandler;

			AppendButton(region);
		}

		/// <summary>
		/// Returns the region so the caller can keep a reference to the button it just added.
		/// </summary>
		public ControlRegionBase AppendButton2(Image multistateImage, string tooltip, MouseEventHandler mouseUpHandler)
		{
			MultistateControlRegion region = new MultistateControlRegion(null, this);
			region.Tag = tooltip;
			region.MultiStateImage = multistateImage;
			region.MouseUp += mouseUpHandler;

			AppendButton(region);

			return region;
		}

		public ControlRegionBase InsertButton(int index, Image multistateImage, string tooltip, MouseEventHandler mouseUpHandler)
        {
			MultistateControlRegion region = new MultistateControlRegion(null, this);
			region.Tag = tooltip;
			region.MultiStateImage = multistateImage;
			region.MouseUp += mouseUpHandler;

			InsertButton(index, region);
			return region;
        }
		/// <summary>
		/// Every button gets the current ButtonSize and the tooltip handlers before it joins the
		/// collection. The layout is then recomputed for all buttons, because an insertion shifts
		/// every later index.
		/// </summary>
		protected void InsertButton(int index, ControlRegionBase button)
		{
			button.Size = buttonSize;
			button.MouseEnter += new MouseEventHandler(ControlRegion_MouseEnter);
			button.MouseLeave += new EventHandler(ControlRegion_MouseLeave);

			regions.Insert(index, button);
			CalculateBounds();
		}

		protected void AppendButton(ControlRegionBase button)
		{
			button.Size = buttonSize;
			button.MouseEnter += new MouseEventHandler(ControlRegion_MouseEnter);
			button.MouseLeave += new EventHandler(ControlRegion_MouseLeave);

			regions.Add(button);
			CalculateBounds();
		}

		/// <summary>
		/// Places each button by its index and resizes the control to fit; the last button's pass
		/// sets the final size. Horizontal example with 18x18 buttons and interspace 3: three
		/// buttons sit at x = 0, 21 and 42, the width is 3 * 21 - 3 = 60 and the height is 18. With
		/// no buttons the size stays unchanged.
		/// </summary>
		void CalculateBounds()
		{
			Size oldSize = this.Size;
			foreach (ControlRegionBase region in this.regions)
			{
				int index = regions.IndexOf(region);
				switch (this.direction)
				{
					case Direction.Vertical:
						region.Location = new Point(0, index * (this.buttonSize.Height + interspace));
						Height = (index + 1) * (this.buttonSize.Height + interspace) - interspace;
						Width = this.buttonSize.Width;
						break;
					case Direction.Horizontal:
					default:
						region.Location = new Point(index * (this.buttonSize.Width + interspace), 0);
						Width = (index + 1) * (this.buttonSize.Width + interspace) - interspace;
						Height = this.buttonSize.Height;
						break;
				}
			}

			// set the explicit position of the whole control...
			int left = this.Left;
			// When the control is anchored right or bottom, it moves by the amount it grew so that
			// edge stays put: growing from 39 to 60 wide moves Left 21 pixels to the left.
			int top = this.Top;
			// ... if the anchor settings require it...
			if ((this.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
				left = this.Left - (Width - oldSize.Width);
			if ((this.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
				top = this.Top - (Height - oldSize.Height);
			// ... and if it is really needed
				if (left != this.Left || top != this.Top)
					this.Location = new Point(left, top);
		}

		/// <summary>
		/// Regions are not controls, so the single tooltip is attached to the whole toolbar with
		/// the hovered region's text. A region without text deactivates the tooltip instead.
		/// </summary>
		void ControlRegion_MouseEnter(object sender, MouseEventArgs e)
		{
			if (tooltip == null)
				return;

			ControlRegionBase regionBase = sender as ControlRegionBase;
			if (regionBase == null)
				return;

			string tooltiptext = GetRegionToolTip(regionBase);
			if (!string.IsNullOrEmpty(tooltiptext))
			{
				tooltip.Active = true;
				tooltip.SetToolTip(this, tooltiptext);
			}
			else
				tooltip.Active = false;
		}

		void ControlRegion_MouseLeave(object sender, EventArgs e)
		{
			if(tooltip != null)
				tooltip.Hide(this);
		}

		/// <summary>
		/// Returns the ToolTip text to be given to the control.
		/// </summary>
		/// <remarks>
		/// If no tooltip need to be shown, the method should return null.
		/// 
		/// The default implementation returns the region's <see cref="ControlRegionBase.Tag"/> as a
		/// string, if it is possible.
        /// </remarks>
        /// <returns>The string to show in the ToolTip.</returns>
		protected virtual string GetRegionToolTip(ControlRegionBase region)
	    {
			return region.Tag as string;
	    }

		/// <summary>
		/// The base is disposed first, then the container, which disposes the ToolTip it owns.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
				container.Dispose();
		}
	}
}
