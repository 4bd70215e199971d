/*
 * Shows the children of one Composite as a vertical list of text items, with a scrollbar beside
 * it. Setting Composite rebuilds the list with one TextCanva per child, and each item carries its
 * Composite so the selection can be read back. Mouse enter, leave and click events from the inner
 * ListBoxCanva move the three item templates between items and change the selection, which raises
 * SelectedItemChanged. The list and the scrollbar keep each other in step: the scrollbar's
 * ContentBounds drive the list when it is scrolled, and the list's Bounds feed the scrollbar's
 * DisplayBounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Windows.Properties;

namespace Ixdario.Windows.Forms
{
    public class CompositeListBox : Canva
    {
        #region Fields

        /// <summary>
        /// Parent whose Children become the list items; null leaves the list empty.
        /// </summary>
        private Ixdario.Business.Composite composite = null;

        private Rectangle displayRectangle;

        /// <summary>
        /// Item currently drawn with the selected template; null when nothing is selected,
        /// including right after the items are rebuilt.
        /// </summary>
        private TextCanva selectedTextCanva;

        private ListBoxCanva listBoxCanva;

        private ScrollbarCanva scrollBarCanva;

        private CompositeListBoxItemTemplate selectedItemTemplate;

        private CompositeListBoxItemTemplate defaultItemTemplate;

        private CompositeListBoxItemTemplate mouseOverItemTemplate;


        #endregion

        #region Properties

        public Ixdario.Business.Composite Composite
        {
            get { return composite; }
            set
            {
                // Rebuilding the items clears the selection without raising SelectedItemChanged.
                this.composite = value;
                InitializeListBoxItems();
            }
        }

        public Ixdario.Business.Composite SelectedItem
        {
            get
            {
                // Each item carries its Composite in Tag, which AddChild sets.
                if (selectedTextCanva != null)
                {
                    return selectedTextCanva.Tag as Ixdario.Business.Composite;
                }

                return null;
            }
        }

        // Template apply to items
        [Description("Default template apply to all items")]
        public CompositeListBoxItemTemplate DefaultItemTemplate
        {
            get { return defaultItemTemplate; }
            set { defaultItemTemplate = value; }
        }

        // Template apply to selected item
        [Description("Template apply to selected item")]
        public CompositeListBoxItemTemplate SelectedItemTemplate
        {
            get { return selectedItemTemplate; }
            set { selectedItemTemplate = value; }
        }

        // Template apply to mouse overred item
        [Description("Template apply to mouse overred item")]
        public CompositeListBoxItemTemplate MouseOverItemTemplate
        {
            get { return mouseOverItemTemplate; }
            set { mouseOverItemTemplate = value; }
        }

        public Int32 ItemHeight
        {
            get { return this.listBoxCanva.ChildHeight; }
            set { this.listBoxCanva.ChildHeight = value; }
        }

        public Padding ItemMargin
        {
            get { return this.listBoxCanva.ChildMargin; }
            set { this.listBoxCanva.ChildMargin = value; }
        }

        #endregion

        #region Constructors & Destructor

        public CompositeListBox()
        {
            // All three templates exist before any item is added, because AddChild and the mouse
            // handlers read them without null checks.
            this.defaultItemTemplate = new CompositeListBoxItemTemplate();
            this.selectedItemTemplate = new CompositeListBoxItemTemplate();
            this.mouseOverItemTemplate = new CompositeListBoxItemTemplate();
            // The child canvases are created first because InitializeCanvasBounds positions them.
            InitializeCanvas();
            InitializeCanvasBounds();
        }

        public CompositeListBox(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }

        #endregion

        #region Public Events

        public event EventHandler<CompositeEventArgs> SelectedItemChanged;

        #endregion

        #region Protected Architecture

        protected override void OnBoundsChanged(EventArgs e)
        {
            base.OnBoundsChanged(e);
            // Each bounds change lays out the list and scrollbar again and decides again whether
            // the scrollbar shows.
            InitializeCanvasBounds();
        }

        protected override void OnOwnerChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            base.OnOwnerChanged(eventArgs);
            this.scrollBarCanva.Owner = this.Owner;
        }

        private void OnSelectedItemChanged(CompositeEventArgs e)
        {
            if (this.SelectedItemChanged != null)
            {
                SelectedItemChanged(this, e);
            }
        }

        #endregion

        #region Public methods

        public void AddChild(Ixdario.Business.Composite composite)
        {
            // The item text is the child's Title. Tag keeps the Composite so that SelectedItem and
            // the SelectedItemChanged argument can return it.
            TextCanva canva = new TextCanva(composite.Title);
            canva.Tag = composite;
            SetItemTemplateToCanva(DefaultItemTemplate, canva);
            this.listBoxCanva.Children.Add(canva);
        }

        public void SelectItem(Int32 indice)
        {
            // The index is a position among the list's children, in the order AddChild appended
            // them. The private overload raises the event only if the selection actually changes.
            TextCanva canva = (TextCanva)listBoxCanva.Children[indice];
            if (canva != null) SelectItem(canva);
        }

        #endregion

        #region Private Architecture

        private void InitializeCanvas()
        {
            // Initialize List box canva
            this.listBoxCanva = new ListBoxCanva();
            this.listBoxCanva.ItemMouseEnter += new MouseEventHandler(listBoxCanva_ItemMouseEnter);
            this.listBoxCanva.ItemMouseLeave += new MouseEventHandler(listBoxCanva_ItemMouseLeave);
            this.listBoxCanva.ItemMouseClick += new MouseEventHandler(listBoxCanva_ItemMouseClick);
            // This is only the initial size; InitializeCanvasBounds sets the real bounds right
            // after.
            this.listBoxCanva.Size = this.Size;
            this.listBoxCanva.BoundsChanged += new EventHandler(listBoxCanva_BoundsChanged);
            this.Children.Add(listBoxCanva);

            // Initialize scrollbar
            ImageMap map = ImageMapSerializer.Deserialize(Windows.Properties.Resources.ScrollbarRegion_ImageMapDefinition, this.GetType().Assembly);
            // The scrollbar graphics come from an embedded image map. Its width is taken from the
            // size of the map's first image, and its height starts at this canva's height.
            this.scrollBarCanva = new ScrollbarCanva();
            this.scrollBarCanva.Scroll += new EventHandler(scrollbar_Scroll);
            this.scrollBarCanva.ImageMap = map;
            this.scrollBarCanva.Size = new Size(map.GetSize(0).Width, this.Height);
            this.Children.Add(scrollBarCanva);
        }

        private void InitializeCanvasBounds()
        {
            Rectangle clientRectangle = this.GetClientBounds();

            this.listBoxCanva.Location = clientRectangle.Location;
            this.listBoxCanva.Size = clientRectangle.Size;

            // With a 200×100 client area and a 16-pixel-wide scrollbar, the scrollbar sits at X
            // 183 and Y 1 with a size of 16×98. It is inset one pixel from the right, top and
            // bottom edges.
            this.scrollBarCanva.Bounds = new Rectangle(clientRectangle.Right - this.scrollBarCanva.Width - 1, clientRectangle.Top + 1, this.scrollBarCanva.Width, clientRectangle.Height - 2);

            // The scrollbar shows only when the items overflow, beside the list.
            this.scrollBarCanva.Visible = this.listBoxCanva.ContentBounds.Height > this.listBoxCanva.Height;
            // When the scrollbar is visible, the list narrows by the scrollbar's width (200
            // becomes 184) so the items do not run under it.
            if (this.scrollBarCanva.Visible)
                this.listBoxCanva.Width -= this.scrollBarCanva.Width;
            // Content and display bounds are copied after the width change, so the scrollbar sees
            // the list's final size.
            this.scrollBarCanva.ContentBounds = this.listBoxCanva.ContentBounds;
            this.scrollBarCanva.DisplayBounds = this.listBoxCanva.Bounds;
        }

        private void InitializeListBoxItems()
        {
            // The old item canvases are about to be removed, so the stale selection reference is
            // dropped first.
            this.selectedTextCanva = null;
            // Layout is suspended while items are cleared and re-added, and resumed once at the
            // end.
            this.listBoxCanva.SuspendLayout();
            this.listBoxCanva.Children.Clear();

            if (composite != null)
            {
                foreach (Ixdario.Business.Composite c in composite.Children)
                {
                    AddChild(c);
                }
            }

            // Bounds are recomputed after the new items exist, so the scrollbar visibility check
            // sees their content height.
            InitializeCanvasBounds();

            listBoxCanva.ResumeLayout();
        }

        private Rectangle GetClientBounds()
        {
            // The origin is (0,0) and the size is this canva's size, so the list fills the whole
            // canva.
            return new Rectangle(Point.Empty, this.Size);
        }

        /// <summary>
        /// Set the corresponding property
        /// </summary>
        private void SetItemTemplateToCanva(CompositeListBoxItemTemplate template, TextCanva canva)
        {
            // Font, brushes and background image come from the template. The text format is always
            // fixed to vertically centered, left-aligned and trimmed with an ellipsis, whatever
            // the template holds. Invalidate makes the new look repaint.
            canva.Font = template.Font;
            canva.ForeGroundBrush = template.ForeGroundBrush;
            canva.BackGroundBrush = template.BackGroundBrush;
            canva.BackgroundImage = template.BackgroundImage;
            canva.Format.LineAlignment = StringAlignment.Center;
            canva.Format.Alignment = StringAlignment.Near;
            canva.Format.Trimming = StringTrimming.EllipsisCharacter;
            canva.Invalidate();
        }

        private void SelectItem(TextCanva textCanva)
        {
            // Selecting the current item again does nothing and raises no event. Otherwise the old
            // item goes back to the default template, not the hover one, even if the pointer is
            // over it. The new item gets the selected template, and the event carries the new
            // item's Composite.
            if (!object.ReferenceEquals(selectedTextCanva, textCanva))
            {
                if (selectedTextCanva != null) SetItemTemplateToCanva(this.DefaultItemTemplate, selectedTextCanva);
                selectedTextCanva = textCanva;
                SetItemTemplateToCanva(this.SelectedItemTemplate, selectedTextCanva);

                this.OnSelectedItemChanged(new CompositeEventArgs(this.SelectedItem));
            }
          
        }

        #endregion

        #region Events handler 

        private void listBoxCanva_ItemMouseLeave(object sender, MouseEventArgs e)
        {
            // The selected item keeps its selected look while the pointer enters or leaves it;
            // only other items switch between the hover and default templates.
            if(sender is TextCanva && (!sender.Equals(this.selectedTextCanva)))
            {
                SetItemTemplateToCanva(this.DefaultItemTemplate, (TextCanva)sender);
            }
        }

        private void listBoxCanva_ItemMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is TextCanva && (!sender.Equals(this.selectedTextCanva)))
            {
                SetItemTemplateToCanva(this.MouseOverItemTemplate, (TextCanva)sender);
            }
        }

        private void listBoxCanva_ItemMouseClick(object sender, MouseEventArgs e)
        {
            // The cast holds because AddChild adds only TextCanva items.
            TextCanva canva = (TextCanva)sender;
            this.SelectItem(canva);
        }

        private void listBoxCanva_BoundsChanged(object sender, EventArgs e)
        {
            // Keeps the scrollbar's view size in step whenever the list is resized, for example
            // when it narrows to make room for the scrollbar.
            this.scrollBarCanva.DisplayBounds = this.listBoxCanva.Bounds;
        }

        private void scrollbar_Scroll(object sender, EventArgs e)
        {
            // Scrolling is applied by handing the scrollbar's adjusted ContentBounds back to the
            // list.
            this.listBoxCanva.ContentBounds = this.scrollBarCanva.ContentBounds;
        }

        #endregion
    }
}
