/*
 * A page container that draws a header strip holding one overlapping tab canvas per DockedPage,
 * and puts the selected page below the header. OnControlAdded builds a tab for each page and
 * OnControlRemoved drops it. CalculateTabBounds places the tabs whenever size, padding, header or
 * font change. Clicking a tab sets SelectedIndex, which selects the page through PageContainer and
 * then restacks the tabs. OnPaint draws a fading header line with a gap under the selected tab.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Ixdario.Windows.Forms
{
    [Designer(typeof(Designers.ExtendedTabControlDesigner))]
    [DesignerCategory("code")]
    public class ExtendedTabControl : PageContainer
    {
        #region constants
        private const int DEFAULT_VALUE_HEADER_HEIGHT = 32;
        private const int DEFAULT_VALUE_BORDER_WIDTH = 0;
        private const string DEFAULT_VALUE_FORE_COLOR = "0xFFFFFF";
        #endregion

        #region fields
        private int headerHeight;
        private int borderWidth;
        private Color borderColor;
        /// <summary>
        /// Header canvas whose children are the tab canvases, added in the same order as their
        /// pages. A child's index is therefore used as a page index by the paint, click and bounds
        /// code.
        /// </summary>
        private Canva tabs;
        private Size tabSize;
        private Padding tabPadding;
        /// <summary>
        /// Loaded from an embedded resource definition. Image 0 is drawn for the selected tab and
        /// image 1 for every other tab.
        /// </summary>
        private ImageMap tabImageMap;
        #endregion

        #region Public Properties

        public Size TabSize
        {
            get { return tabSize; }
            set
            {
                tabSize = value;
                // A taller tab grows the header to fit, but a shorter tab never shrinks it.
                if (headerHeight < tabSize.Height)
                {
                    headerHeight = tabSize.Height;
                }
                CalculateTabBounds();
                PerformLayout();
                Invalidate();
            }
        }

        public Padding TabPadding
        {
            get { return tabPadding; }
            set
            {
                tabPadding = value;
                CalculateTabBounds();
                PerformLayout();
                Invalidate();
            }
        }        

        [DefaultValue(DEFAULT_VALUE_HEADER_HEIGHT)]
        public int HeaderHeight
        {
            get { return headerHeight; }
            set
            {
                headerHeight = value;
                CalculateTabBounds();
                PerformLayout();
                Invalidate();
            }
        }

        [DefaultValue(DEFAULT_VALUE_BORDER_WIDTH)]
        public int BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                CalculateTabBounds();
                PerformLayout();
                Invalidate();
            }
        }

        public override Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                // Leaves room for the border on every side and for the header on top. For example,
                // Width 200, Height 150, border 2 and header 32 give (2, 34, 196, 114).
                return new Rectangle(borderWidth, headerHeight + borderWidth, Width - 2 * borderWidth, Height - (2 * borderWidth + headerHeight));
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                CalculateTabBounds();
                Invalidate();
            }
        }

        [DefaultValue(DEFAULT_VALUE_SELECTED_INDEX)]
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set 
            {
                // The base setter clamps the index, shows the page and raises the change event.
                // The loop then brings the tabs to the front from last to first, so tab 0 ends on
                // top and each tab overlaps its right neighbour. Finally the selected tab is
                // raised above all the others.
                base.SelectedIndex = value;
                for (int i = tabs.Children.Count - 1; i >= 0; --i)
                {
                    tabs.Children[i].BringToFront();
                }
                int index = base.SelectedIndex;
                if (index >= 0 && index < tabs.Children.Count)
                {
                    Canva canva = tabs.Children[index];
                    canva.BringToFront();
                }
            }
        }
        #endregion
        
        #region Public Properties (Hidden)
        protected Color DefaultBorderColor
        {
            get { return GraphicsUtils.GetColor(0xFFAFE1F4); }
        }

        protected Size DefaultTabSize
        {
            get { return new Size(37, DEFAULT_VALUE_HEADER_HEIGHT); }
        }

        protected Padding DefaultTabPadding
        {
            get { return new Padding(0, 0, 5, 0); }
        }
        #endregion

        
        #region constructor
        public ExtendedTabControl() : base()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Fields are assigned directly rather than through the property setters, because those
            // setters call CalculateTabBounds and tabs is not created until a few lines later.
            this.borderColor = DefaultBorderColor;                        
            this.tabSize = DefaultTabSize;
            this.tabPadding = DefaultTabPadding;            
            this.headerHeight = DEFAULT_VALUE_HEADER_HEIGHT;
            this.borderWidth = DEFAULT_VALUE_BORDER_WIDTH;            
            this.Text = DEFAULT_VALUE_TEXT;
            this.tabs = new Canva();
            tabs.Owner = this;

            tabImageMap = ImageMapSerializer.Deserialize(Ixdario.Windows.Properties.Resources.ExtendedTabControl_TabMapDefinition, GetType().Assembly);
        }
        #endregion

        public void ResetTabPadding()
        {
            TabPadding = DefaultTabPadding;
        }

        /// <summary>
        /// Designer hook: TabPadding is saved only when it differs from the default padding.
        /// </summary>
        private bool ShouldSerializeTabPadding()
        {
            return !tabPadding.Equals(DefaultTabPadding);
        }

        public void ResetTabSize()
        {
            TabSize = DefaultTabSize;
        }

        /// <summary>
        /// Designer hook: TabSize is saved only when it differs from the default size.
        /// </summary>
        private bool ShouldSerializeTabSize()
        {
            return !tabSize.Equals(DefaultTabSize);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CalculateTabBounds();
        }

        /// <summary>
        /// When invoked it will recalculate the tab locations
        /// </summary>
        private void CalculateTabBounds()
        {
            tabs.Bounds = new Rectangle(0, 0, Width, headerHeight);
            // Tabs start 24 pixels from the left and sit on the bottom edge of the header. Each
            // next tab moves by the tab width less the right padding and one pixel, so
            // neighbouring tabs overlap. With the defaults (37x32 tab, right padding 5, header
            // 32), the tabs sit at (24,0), (55,0) and (86,0).
            Point pos = new Point(24, headerHeight - tabSize.Height);
            foreach (Canva canva in tabs.Children)
            {
                canva.Location = pos;
                pos.X += (tabSize.Width - tabPadding.Right - 1);
            }
        }

        private void canva_Paint(object sender, PaintEventArgs e)
        {
            Canva canva = (Canva)sender;
            int selectedIndex = tabs.Children.IndexOf(canva);
            // A tab's position in the header is compared with SelectedIndex to choose between the
            // selected and unselected map images.
            tabImageMap.DrawImage(e.Graphics, selectedIndex == SelectedIndex ? 0 : 1,
                new Rectangle(0, 0, canva.Width, canva.Height), ImageLayout.None);
        }
        private void canva_MouseDown(object sender, MouseEventArgs e)
        {
            Canva canva = (Canva)sender;
            // Clicking a tab selects the page at the same index, which also restacks the tabs.
            SelectedIndex = tabs.Children.IndexOf(canva);
        }

        public Rectangle GetTabBounds(int index)
        {
            // Out-of-range indexes, including -1 when nothing is selected, give Rectangle.Empty.
            if (index < 0 || index >= tabs.Children.Count)
            {
                return Rectangle.Empty;
            }
            return tabs.Children[index].BoundsToOwner;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Point start, end;
            // The bottom line of the header is drawn in two segments that leave a gap under the
            // selected tab. The left segment fades from the GetColor(0x00FFFFFF) colour to
            // BorderColor, and the right segment fades back. With no selection the bounds are
            // empty, so the left segment has zero length and the right one spans the whole width.
            Rectangle selectedTabBounds = GetTabBounds(SelectedIndex);
            start = new Point(0, headerHeight - 1);
            end = new Point(selectedTabBounds.Left, headerHeight - 1);
            // Each gradient end is pushed out by one pixel, so the two gradient points never
            // coincide, even when a segment has zero length.
            using (LinearGradientBrush b = new LinearGradientBrush(new Point(start.X - 1, start.Y),
                new Point(end.X + 1, end.Y),
                GraphicsUtils.GetColor(0x00FFFFFF), borderColor))
            {
                using (Pen p = new Pen(b))
                {
                    g.DrawLine(p, start, end);
                }
            }
            start = new Point(selectedTabBounds.Right, headerHeight - 1);
            end = new Point(Width, headerHeight - 1);
            using (LinearGradientBrush b= new LinearGradientBrush(new Point(start.X - 1, start.Y),
                new Point(end.X + 1, end.Y),
                borderColor, GraphicsUtils.GetColor(0x00FFFFFF)))
            {
                using (Pen p = new Pen(b))
                {
                    g.DrawLine(p, start, end);
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Only DockedPage children get a tab; any other control goes straight to the base
            // handler.
            if (!(e.Control is DockedPage))
            {
                base.OnControlAdded(e);
                return;
            }
            MultistateCanva canva = new MultistateCanva();
            canva.Size = tabSize;
            canva.Padding = tabPadding;
            canva.IconStateImage = ((DockedPage)e.Control).MultistateImage;
            canva.MouseDown += new MouseEventHandler(canva_MouseDown);
            canva.Paint += new PaintEventHandler(canva_Paint);
            // Tag links the tab back to its page; OnControlRemoved uses it to find which tab to
            // drop.
            canva.Tag = e.Control;
            tabs.Children.Add(canva);
            canva.SendToBack();
            CalculateTabBounds();
            // The base handler runs after the tab exists because it can set SelectedIndex, and
            // this class's override of that property indexes into tabs.Children.
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            Canva canvaToRemove = null;
            foreach (Canva canva in tabs.Children)
            {
                // Every tab is created with its page as Tag, so this match finds the tab of the
                // removed page.
                if (canva.Tag.Equals(e.Control))
                {
                    canvaToRemove = canva;
                    break;
                }
            }
            if (canvaToRemove != null)
            {
                tabs.Children.Remove(canvaToRemove);
            }
            // Tabs are repositioned before the base handler reselects a page, so the remaining
            // tabs close the gap first.
            CalculateTabBounds();
            base.OnControlRemoved(e);
            Invalidate();
        }
    }
}
