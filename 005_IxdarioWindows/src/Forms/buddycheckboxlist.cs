/*
 * Shows a member's MSN and Yahoo buddy identities as an owner-drawn list, where selection acts as
 * the check state. Identities of buddies with a non-empty Uid are marked IsIxdario. They are drawn
 * grayed with DisableImage instead of a check box, and both the mouse handler and SetAllSelected
 * keep them unselected. The draw mode, multi-simple selection and a 17-pixel row height are fixed
 * by overriding those properties.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ixdario.Business;

namespace Ixdario.Windows.Forms {
	public class IdentityWrapper {
		public Identity		Id;
		public bool		IsIxdario;

		/// <summary>
		/// Gives "FriendlyName (Value)", the item text the ListBox uses outside custom drawing;
		/// OnDrawItem builds its own format.
		/// </summary>
		public override string ToString () {
			return string.Format( CultureInfo.InvariantCulture, "{0} ({1})", Id.FriendlyName, Id.Value );
		}
	}

	public class BuddyCheckBoxList : ListBox {

		#region Fields

		private Member member;
		private Image disableImage = null;
		#endregion //FIelds

		#region Properties
		[DefaultValue(null)]
		public Member Member {
			get {
				return member;
			}
			set {
				// Rebuilds the items on every set, and identities of other network types are left
				// out.
				member = value;
				Items.Clear();
				bool imIxdario;
				foreach(Member buddy in member.Buddies.Values) {

					// Every identity of one buddy shares the same IsIxdario flag.
					imIxdario = IsItemIxdarioized(buddy);
					foreach(Identity id in buddy.Identities.AllIdentities) {
						if (id.NetworkType == NetworkType.MSN || id.NetworkType == NetworkType.Yahoo) {
							IdentityWrapper wrapper = new IdentityWrapper();
							wrapper.Id = id;
							wrapper.IsIxdario = imIxdario;
							Items.Add(wrapper);
						}
					}
				}
			}
		}

		public Image DisableImage {
			get { return disableImage; }
			set { disableImage = value; }
		}


		// overrides of the base control properties

		[DefaultValue(DrawMode.OwnerDrawFixed)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override DrawMode DrawMode {
			get { return DrawMode.OwnerDrawFixed; }
			set { base.DrawMode = DrawMode.OwnerDrawFixed; }
		}

		[DefaultValue(SelectionMode.MultiSimple)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override SelectionMode SelectionMode {
			get { return SelectionMode.MultiSimple; }
			set { base.SelectionMode = SelectionMode.MultiSimple; }
		}
		

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(17)]
		public override int ItemHeight {
			// Matches the 17-pixel text offset in OnDrawItem and leaves room for the 15-pixel
			// disable image.
			get { return 17; }
			set { base.ItemHeight = 17; }
		}
		#endregion //Properties
		
		#region Constructor
		public BuddyCheckBoxList() {
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );

			DrawMode = DrawMode.OwnerDrawFixed;
			SelectionMode = SelectionMode.MultiSimple;			
		}

		#endregion //Constructor

		#region Event Handlers
		protected override void OnDrawItem(DrawItemEventArgs e) {
			if (Items.Count == 0)
				return;

			Graphics graphics = e.Graphics;
			Rectangle rect = e.Bounds;
			
			bool selected = GetSelected(e.Index);

			Brush fontBrush = new SolidBrush(Color.Black);

			using (Brush backBrush = new SolidBrush(BackColor))
				graphics.FillRectangle(backBrush, rect);

			IdentityWrapper item = Items[e.Index] as IdentityWrapper;

			// Ixdario entries are never drawn selected or bold, even if the ListBox still holds
			// them as selected.
			if (item.IsIxdario)
			{
				selected = false;
				fontBrush.Dispose();
				fontBrush = new SolidBrush(Color.Gray);

				graphics.DrawImage(disableImage, new Rectangle(rect.X,rect.Y,15,15));
			}
			else
			{

				CheckBoxState cbState = selected ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;

				CheckBoxRenderer.DrawCheckBox(graphics, rect.Location,cbState);
			}

			// A bold copy is made only for selected rows, so only that copy is disposed; the
			// control's own Font must stay undisposed.
			Font f = selected ?  new Font(Font, FontStyle.Bold) : Font;

			// Gives for example "Name(MSN)(value)": the friendly name, then the network type, then
			// the identity value.
			string itemText = string.Format("{0}({2})({1})",item.Id.FriendlyName, item.Id.Value, item.Id.NetworkType);

			graphics.DrawString(itemText, f, fontBrush, new Point(rect.X+17, rect.Y));
			fontBrush.Dispose();
			if (selected)
				f.Dispose();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// BuddyCheckBoxList
			this.ResumeLayout(false);

		}

		protected override void OnMouseDown(MouseEventArgs e) {
			int index = IndexFromPoint(e.Location);
			if (index < 0)
				return;
			IdentityWrapper t = Items[index] as IdentityWrapper;
			// Clicking an Ixdario entry deselects it, so it cannot stay checked.
			if(t.IsIxdario)
			{	
				if(GetSelected(index))
					SetSelected(index, false);
			}
			
		}
		#endregion //Event Handlers

		#region Methods
		private bool IsItemIxdarioized(int index) {
			IdentityWrapper t = Items[index] as IdentityWrapper;
			return t.IsIxdario;
		}

		private bool IsItemIxdarioized(Member buddy) {
			return buddy.Uid != Guid.Empty;
		}

		public void SetAllSelected(bool value) {
			for(int i=0; i< Items.Count;i++)
			{
				// Ixdario items are always cleared, whatever value is passed; SetAllSelected(true)
				// checks only the others.
				bool valueToSet = this.IsItemIxdarioized(i) == true ? false : value;

				this.SetSelected(i, valueToSet);
			}
		}

		#endregion //Methods
	}
}
