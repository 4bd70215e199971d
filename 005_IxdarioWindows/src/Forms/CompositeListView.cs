/*
 * Displays the children of one Composite as a grid of item visuals kept in a table layout canvas,
 * with a scrollbar canvas beside them when the content is taller than the visible area. Setting
 * Composite or TypeFilter rebuilds the items from the composite's filtered children, stopping at
 * MaxLength when it is positive. InsertChild and RemoveChild then edit that list in place. Each
 * item's mouse events become selection changes, tooltips and CompositeEventArgs events, while the
 * control's own mouse handlers start a drag of the pressed item's Composite. Layout is recomputed
 * from the display rectangle on resize, on template changes and after every structural edit.
 */
namespace Ixdario.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Ixdario.Business;
    using Ixdario.Workflow;
    using Ixdario.Windows.Utils;


    /// <summary>
    /// The items and the scrollbar are canvas objects owned by this control, so hit-testing
    /// compares points with each item's BoundsToOwner.
    /// </summary>
    public class CompositeListView : Control
    {
        /// <summary>
        /// Minus one means no item is selected; SelectedValue returns null for it.
        /// </summary>
        protected const int DEFAULT_VALUE_SELECTED_INDEX = -1;


        private IContainer components;
        private CompositeListViewItemTemplate itemTemplate;
        private ScrollbarCanva scrollbar;
        private int maxLength;
        private int selectedIndex;
        private Image defaultEmptyImage;
        private Image emptyImage;
        private Pen borderPen;
        private Composite composite;
        private TableLayoutCanva itemsTableLayout;
        private Type typeFilter;
        /// <summary>
        /// The full client area, computed by InitializeClientBounds; the scrollbar and item bounds
        /// are both derived from it.
        /// </summary>
        private Rectangle displayRectangle;
        private ToolTip tooltip;

        /// <summary>
        /// The Composite under a left-button press, kept as a drag candidate until the button is
        /// released or a drag has been started.
        /// </summary>
        private Composite dragObject;
        /// <summary>
        /// A SystemInformation.DragSize box centred on the press point; a drag starts only once the
        /// mouse leaves it.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;

        /// <summary>
        /// Only the caller's preference: the scrollbar is also hidden whenever the content fits, as
        /// decided in InitializeItemBounds.
        /// </summary>
        private bool scrollbarVisible = true;


        public override Rectangle DisplayRectangle
        {
            get { return this.displayRectangle; }
        }

        [Browsable(true)]
        public CompositeListViewItemTemplate ItemTemplate
        {
            get { return itemTemplate; }
            // A null template is stored without touching layout. A non-null one resizes the items,
            // applies its animation mode and is subscribed to, so that its later Size, Margin and
            // Animation changes reach the items; the one it replaces is unsubscribed.
            set {
                if (itemTemplate != null)
                    itemTemplate.PropertyChanged -= new EventHandler<PropertyChangedEventArgs>(itemTemplate_PropertyChanged);
                itemTemplate = value;
                if (itemTemplate != null)
                {
                    InitializeItemsSizeAndMargin();
                    InitializeItemsAnimation();
                    itemTemplate.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(itemTemplate_PropertyChanged);
                }
            }
        }

        public Image EmptyImage
        {
            get { return emptyImage; }
            set { emptyImage = value; }
        }

        public virtual Color BorderColor
        {
            get { return borderPen.Color; }
            set
            {
                borderPen.Color = value;
                Invalidate();
            }
        }

        public float BorderWidth
        {
            get { return borderPen.Width; }
            set
            {
                borderPen.Width = value;
                Invalidate();
            }
        }

        public DashStyle BorderDashStyle
        {
            get { return borderPen.DashStyle; }
            set
            {
                borderPen.DashStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Color, Width and DashStyle change this pen in place, so they always act on whichever pen
        /// was assigned last.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Pen BorderPen
        {
            get { return borderPen; }
            set
            {
                borderPen = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Write-only; every assignment rebuilds the whole item list at once from the current
        /// composite.
        /// </summary>
        public Type TypeFilter
        {
            set
            {
                typeFilter = value;
                this.InitializeListViewItems();
            }
        }

        [DefaultValue(typeof(Composite), null)]
        public Composite Composite
        {
            get { return this.composite; }
            // Children are loaded through CatalogDataSource before the rebuild. Any exception from
            // that step is traced and not rethrown, and the items are rebuilt either way.
            set
            {
                try
                {
                    this.composite = value;
                    if (value != null)
                    {
                        // Charger la composition si necessaire
                        CatalogDataSource.Instance.LoadChildren(value);
                    }
                }
                catch (Exception exc)
                {
                    IxdarioContext.TraceError(exc, "Unexpected exception while setting Composite property.");
                }

                this.InitializeListViewItems();
            }
        }

        [DefaultValue(DEFAULT_VALUE_SELECTED_INDEX)]
        public int SelectedIndex
        {
            get { return selectedIndex; }
            // Values at or past the item count are ignored. Any negative value is accepted as no
            // selection. Only the old and new items are invalidated, e.g. a move from 2 to 5
            // repaints just items 2 and 5.
            set
            {
                if (value >= this.itemsTableLayout.Children.Count)
                    return;

                if (this.selectedIndex != value)
                {
                    int oldIndex = this.selectedIndex;
                    this.selectedIndex = value;
                    this.OnSelectedIndexChanged(EventArgs.Empty);

                    // duplicate the paint event logic so that all visuals are not repainted
                    if (oldIndex >= 0)
                        this.itemsTableLayout.Children[oldIndex].Invalidate();

                    if (value >= 0)
                        this.itemsTableLayout.Children[value].Invalidate();
                }
            }
        }

        public Composite SelectedValue
        {
            get
            {
                // Yields null when nothing is selected or the index is past the current item
                // count.
                if (selectedIndex >= 0 &&
                    selectedIndex < this.itemsTableLayout.Children.Count)
                {
                    CompositeListViewItem item = this.itemsTableLayout.Children[selectedIndex] as CompositeListViewItem;
                    return item.Composite;
                }

                return null;
            }
        }

        [DefaultValue(typeof(ToolTip), null)]
        public ToolTip ToolTip
        {
            get { return tooltip; }
            set { tooltip = value; }
        }

        public int ChildCount
        {
            get { return this.itemsTableLayout.Children.Count; }
        }

        [DefaultValue(true)]
        public bool ScrollBarVisible
        {
            get { return scrollbarVisible; }
            set
            {
                scrollbarVisible = value;
                scrollbar.Visible = scrollbarVisible;
            }
        }

        /// <summary>
        /// Zero or a negative value means no limit. Only rebuilds and InsertChild read it, so
        /// changing it does not trim items already shown.
        /// </summary>
        [DefaultValue(0)]
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        /// <summary>
        /// Compared and restored by ShouldSerializeItemTemplate and ResetItemTemplate.
        /// </summary>
        protected virtual CompositeListViewItemTemplate DefaultItemTemplate
        {
            get { return null; }
        }

        protected virtual Image DefaultEmptyImage
        {
            get
            {
                // Loaded from the resources once and cached for later calls.
                if (defaultEmptyImage == null)
                {
                    defaultEmptyImage = Ixdario.Windows.Properties.Resources.CompositeListView_EmptyImage;
                }
                
                return defaultEmptyImage;
            }
        }

        protected virtual Pen DefaultBorderPen
        {
            // Builds a new pen on every call, in DefaultBorderColor.
            get { return new Pen(DefaultBorderColor); }
        }

        private void ResetBorderPen()
        {
            BorderPen = DefaultBorderPen;
        }

        protected virtual Color DefaultBorderColor
        {
            get { return Color.Empty; }
        }


        public event EventHandler SelectedIndexChanged;
        public event EventHandler<CompositeEventArgs> DragDropComposite;
        public event EventHandler<CompositeEventArgs> ItemMouseUp;
        public event EventHandler<CompositeEventArgs> ItemMouseDown;
        public event EventHandler<CompositeEventArgs> ItemDoubleClicked;
        public event EventHandler<CompositeEventArgs> ItemEnter;
        public event EventHandler<CompositeEventArgs> ItemMove;
        public event EventHandler<CompositeEventArgs> ItemLeave;
        public event EventHandler<CompositeEventArgs> MoreMenuRequested;


        public CompositeListView()
        {
            // The control paints everything itself, double-buffered, and can take focus.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.components = new System.ComponentModel.Container();
            // Must come first: InitializeBounds and every layout method below use the canvases it
            // creates.
            this.InitializeCanvas();
            
            // The field is assigned directly, bypassing the ItemTemplate setter, so this template
            // is neither subscribed to nor applied to the layout.
            this.itemTemplate = new CompositeListViewItemTemplate();
            this.tooltip = new ToolTip(this.components);
            this.tooltip.AutoPopDelay = 5000;
            this.tooltip.InitialDelay = 500;
            this.tooltip.ReshowDelay = 0;
            this.tooltip.UseFading = true;
            this.tooltip.UseAnimation = false;
            // Uses the same reset methods as the designer, so a new control starts from the
            // default pen and image.
            this.ResetBorderPen();
            this.ResetEmptyImage();

            this.maxLength = 0;
            this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;

            // Sizes from the current Width and Height; OnResize repeats this.
            this.InitializeBounds();

            this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
        }

        ~CompositeListView()
        {
            this.Dispose(false);
        }

        #region PROPERTIES

        /// <summary>
        /// Windows Forms designers find the ShouldSerialize and Reset methods by name to decide
        /// what to persist and how to restore defaults.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeItemTemplate()
        {
            // A reference comparison; since the default template is null, any assigned template is
            // persisted.
            return DefaultItemTemplate != ItemTemplate;
        }

        private void ResetItemTemplate()
        {
            itemTemplate = DefaultItemTemplate;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeEmptyImage()
        {
            // Image does not override Equals, so this asks whether the cached default instance is
            // still the one in use.
            return DefaultEmptyImage.Equals(EmptyImage) == false;
        }

        private void ResetEmptyImage()
        {
            emptyImage = DefaultEmptyImage;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeBorderColor()
        {
            return DefaultBorderColor.Equals(BorderColor) == false;
        }

        private void ResetBorderColor()
        {
            BorderColor = DefaultBorderColor;
        }

        #endregion

        #region EVENTS

        protected override void Dispose(bool disposing)
        {
            // The base control is disposed first; then the images, the pen and the component
            // container, which owns the tooltip and both canvases.
            base.Dispose(disposing);

            if (disposing)
            {
                if (this.emptyImage != null)
                {
                    this.emptyImage.Dispose();
                }

                if (this.defaultEmptyImage != null)
                {
                    this.defaultEmptyImage.Dispose();
                }

                if (this.borderPen != null)
                {
                    this.borderPen.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.HideToolTip();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Takes focus on hover only when its form already holds focus, so hovering never
            // activates an inactive window.
            Form form = this.FindForm();
            if(form != null && form.ContainsFocus)
                this.Focus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus here lets the Up and Down keys accepted in IsInputKey reach this
            // control.
            this.Select();

            int index = this.GetIndexAt(e.Location);

            if (e.Button == MouseButtons.Left)
            {
                if (index >= 0 && index < this.itemsTableLayout.Children.Count)
                {
                    this.dragObject = ((CompositeListViewItem)itemsTableLayout.Children[index]).Composite;

                    Size dragSize = SystemInformation.DragSize;
                    // With a 4 by 4 drag size, a press at (100, 50) gives a box at (98, 48) of
                    // size 4 by 4.
                    this.dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                {
                    this.dragObject = null;
                    this.dragBoxFromMouseDown = Rectangle.Empty;
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release ends the drag candidate.
            base.OnMouseUp(e);

            this.dragObject = null;
            this.dragBoxFromMouseDown = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point location = e.Location;
            int index = this.GetIndexAt(location);

            // DoDragDrop blocks until the drop finishes. The data carries an empty string plus the
            // Composite stored under its type.
            if (dragObject != null &&
                 dragBoxFromMouseDown != Rectangle.Empty && 
                dragBoxFromMouseDown.Contains(location.X, location.Y) == false)
            {
                DataObject data = new DataObject();
                data.SetData(DataFormats.StringFormat, string.Empty);
                data.SetData(typeof(Composite), dragObject);

                DragDropEffects effect = DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);

                // DragDropComposite is raised only when the target took a copy or a move.
                if (effect != DragDropEffects.None)
                {
                    this.OnDragDropComposite(new CompositeEventArgs(this.dragObject));
                }

                // Clearing the candidate stops the next mouse move from starting a second drag
                // during the same press.
                this.dragObject = null;
            }
        }

        /// <summary>
        /// A double-click is raised only when it lands on an item.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            int index = this.GetIndexAt(e.Location);
            if (index >= 0)
            {
                base.OnMouseDoubleClick(e);
            }
        }

        /// <summary>
        /// Losing focus always clears the selection, which raises SelectedIndexChanged.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);

            if (this.selectedIndex >= 0)
            {
                SelectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
            }
        }

        /// <summary>
        /// Up and Down are sent to the control's key events instead of being used for focus
        /// navigation.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics graphics = e.Graphics;

            // The empty-state image appears only while no item is shown.
            if (this.itemsTableLayout.Children.Count == 0 &&
                this.emptyImage != null)
            {
                GraphicsUtils.CenterImage(graphics, this.emptyImage, this.displayRectangle);
            }

            // Borders are drawn last, so they stay on top of the image.
            this.PaintBorders(graphics);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.InitializeBounds();
        }

        protected virtual void OnDragDropComposite(CompositeEventArgs e)
        {
            if (DragDropComposite != null)
            {
                DragDropComposite(this, e);
            }
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Internal, so it can be called from elsewhere in the assembly as well as by a
        /// right-button release on an item.
        /// </summary>
        internal virtual void OnMoreMenuRequested(CompositeEventArgs e)
        {
            if (MoreMenuRequested != null)
            {
                MoreMenuRequested(this, e);
            }
        }

        protected virtual void OnItemMouseDown(CompositeEventArgs e)
        {
            if (ItemMouseDown != null)
            {
                ItemMouseDown(this, e);
            }
        }

        protected virtual void OnItemMouseUp(CompositeEventArgs e)
        {
            if (ItemMouseUp != null)
            {
                ItemMouseUp(this, e);
            }
        }

        protected virtual void OnItemDoubleClicked(CompositeEventArgs e)
        {
            if (ItemDoubleClicked != null)
            {
                ItemDoubleClicked(this, e);
            }
        }

        protected virtual void OnItemLeave(CompositeEventArgs e)
        {
            // The cursor is left alone while a press holds a drag candidate.
            if (this.dragObject == null)
            {
                Cursor = Cursors.Default;
            }

            if (ItemLeave != null)
            {
                ItemLeave(this, e);
            }
        }

        protected virtual void OnItemEnter(CompositeEventArgs e)
        {
            if (this.dragObject == null)
            {
                Cursor = Cursors.Hand;
            }

            if (ItemEnter != null)
            {
                ItemEnter(this, e);
            }
        }

        protected virtual void OnItemMove(CompositeEventArgs e)
        {
            if (ItemMove != null)
            {
                ItemMove(this, e);
            }
        }
        
        #endregion

        #region METHODS

        /// <summary>
        /// The scrollbar takes its width from the image map and stays hidden until the content
        /// overflows. InitializeNonClientBounds later sets its real position.
        /// </summary>
        protected virtual void InitializeCanvas()
        {
            this.itemsTableLayout = new TableLayoutCanva(this.components);
            this.itemsTableLayout.Owner = this;

            ImageMap imageMap = ImageMapSerializer.Deserialize(Ixdario.Windows.Properties.Resources.ScrollbarRegion_ImageMapDefinition, GetType().Assembly);

            this.scrollbar = new ScrollbarCanva(this.components);
            this.scrollbar.Owner = this;
            this.scrollbar.Scroll += new EventHandler(this.scrollbar_Scroll);
            this.scrollbar.ImageMap = imageMap;        
            this.scrollbar.Bounds = Rectangle.Empty;
            this.scrollbar.Size = new Size(imageMap.GetSize().Width, Height);
            this.scrollbar.Visible = false;
        }

        /// <summary>
        /// Order matters: the display rectangle is computed first, then both the scrollbar and the
        /// items are placed from it.
        /// </summary>
        private void InitializeBounds()
        {
            this.InitializeClientBounds(ref displayRectangle);
            this.InitializeNonClientBounds(displayRectangle);
            this.InitializeItemBounds(displayRectangle);
        }

        protected virtual void InitializeClientBounds(ref Rectangle rect)
        {
            rect = new Rectangle(0, 0, Width, Height);
        }

        protected virtual void InitializeNonClientBounds(Rectangle rect)
        {
            // Inset one pixel inside the padding at top, bottom and right. For a 200 by 100
            // control with no padding and a 12-pixel scrollbar, the bounds are (187, 1, 12, 98).
            this.scrollbar.Bounds = new Rectangle(
                rect.Right - this.scrollbar.Width - this.Padding.Right - 1,
                rect.Top + this.Padding.Top + 1,
                this.scrollbar.Width,
                rect.Height - this.Padding.Vertical - 2
            );
        }

        protected void InitializeItemBounds(Rectangle rect)
        {
            this.itemsTableLayout.X = rect.X + this.Padding.Left;
            this.itemsTableLayout.Y = rect.Y + this.Padding.Top;
            this.itemsTableLayout.Width = rect.Width - this.Padding.Horizontal;
            this.itemsTableLayout.Height = rect.Height - this.Padding.Vertical;

            // The content height is measured before narrowing. With Width 200 and padding 5, the
            // items get x 5 and width 190, or width 178 beside a 12-pixel scrollbar when they
            // overflow.
            if (this.itemsTableLayout.ContentBounds.Height > this.itemsTableLayout.Height &&
                this.scrollbarVisible)
            {
                this.itemsTableLayout.Width -= scrollbar.Width;

                scrollbar.Height = rect.Height - this.Padding.Vertical - 2;
                scrollbar.Visible = true;
            }
            else
            {
                scrollbar.Visible = false;
            }

            // The scrollbar gets the content and display bounds so that its range matches the
            // table layout.
            scrollbar.ContentBounds = itemsTableLayout.ContentBounds;
            scrollbar.DisplayBounds = itemsTableLayout.Bounds;            
        }

        internal void ShowToolTip(string text, Point location)
        {
            if (this.tooltip != null && string.IsNullOrEmpty(text) == false)
            {
                // Shown for 5000 ms at a point relative to this control; Point.Empty selects the
                // overload without a position.
                if (location != Point.Empty)
                {
                    this.tooltip.Show(text, this, location, 5000);
                }
                else
                {
                    this.tooltip.Show(text, this, 5000);
                }
            }
        }

        internal void ShowToolTip(string text)
        {
            if (this.tooltip != null && string.IsNullOrEmpty(text) == false)
            {
                // Registers the text with the tooltip's normal hover delays instead of showing it
                // at once.
                this.tooltip.SetToolTip(this, text);
            }
        }

        internal void HideToolTip()
        {
            if(this.tooltip != null)            
            {
                this.tooltip.Hide(this);
                // RemoveAll also drops text registered through SetToolTip.
                this.tooltip.RemoveAll();
            }
        }

        protected virtual void PaintBorders(Graphics graphics)
        {
            // Five points close the rectangle. Right and Bottom are reduced by one so the lines
            // fall inside the client area.
            Point[] verticies = new Point[] { new Point(ClientRectangle.Left, ClientRectangle.Top),
                                              new Point(ClientRectangle.Right - 1, ClientRectangle.Top),
                                              new Point(ClientRectangle.Right - 1, ClientRectangle.Bottom - 1),
                                              new Point(ClientRectangle.Left, ClientRectangle.Bottom - 1),
                                              new Point(ClientRectangle.Left, ClientRectangle.Top)
                                            };
            graphics.DrawLines(this.borderPen, verticies);
        }

        public void ClearChildren()
        {
            this.itemsTableLayout.Children.Clear();
            this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
        }

        public void InsertChild(int index, Composite c)
        {
            // An item already present is moved instead of duplicated; if it already sits at the
            // index, nothing changes.
            int oldIndex = this.itemsTableLayout.Children.GetIndexOfKey(c.Uid);

            if (oldIndex == index)
                return;

            // No relayout here; it runs once at the end. A negative index is ignored by
            // RemoveChild.
            this.RemoveChild(oldIndex, false);
            // Moving an item to the end: the removal has shortened the list by one.
            index = Math.Min(index, this.ChildCount);

            // With MaxLength 3 and items A, B, C, inserting D at 1 gives A, D, B, C, which the
            // trim below cuts to A, D, B. Inserting at 3 adds nothing.
            if (maxLength <= 0 || index < maxLength)
            {
                this.InsertChildItem(index, c);
            }

            if (maxLength > 0 && this.ChildCount > maxLength)
            {
                this.RemoveChildren(maxLength, this.ChildCount - maxLength);
            }

            this.InitializeItemBounds(displayRectangle);
            Invalidate();
        }

        public void RemoveChild(Composite c)
        {
            // Found by Uid; the layout is recomputed right after the removal.
            int index = this.itemsTableLayout.Children.GetIndexOfKey(c.Uid);
            this.RemoveChild(index, true);
        }

        private void InitializeItemsSizeAndMargin()
        {
            // Suspending lets both settings apply in one layout pass. Bounds are then redone
            // because the content height changes.
            this.itemsTableLayout.SuspendLayout();
            itemsTableLayout.ChildSize = itemTemplate.Size;
            itemsTableLayout.ChildMargin = itemTemplate.Margin;
            itemsTableLayout.ResumeLayout();

            this.InitializeBounds();
        }

        private void InitializeItemsAnimation()
        {
            bool animate = false;
            // Only templates with the Always flag animate; every other mode turns animation off
            // for all items.
            if ((itemTemplate.Animation & AnimationMode.Always) == AnimationMode.Always)
            {
                animate = true;
            }

            this.itemsTableLayout.SuspendLayout();
            for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
            {
                CompositeListViewItem item = this.itemsTableLayout.Children[i] as CompositeListViewItem;
                item.Animate(animate);
            }
            this.itemsTableLayout.ResumeLayout();
        }

        private void InitializeListViewItems()
        {
            this.ClearChildren();
            if (this.composite != null)
            {
                int count = 0;

                this.itemsTableLayout.SuspendLayout();
				// With MaxLength 2 the counter passes 0 and 1, then reaches 2 on the third child
				// and stops.
				foreach (Composite c in this.composite.Children[typeFilter])
				{
                    if (maxLength > 0)
                    {
                        if (count++ >= maxLength)
                            break;
                    }
					
					this.AddChildItem(c);
				}
				this.itemsTableLayout.ResumeLayout();

                // Set on the field, so no SelectedIndexChanged is raised. The scroll position
                // returns to the top of the new list.
                this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
                this.scrollbar.ResetScroll();

                this.InitializeItemBounds(displayRectangle);
            }
            // With a null composite the list is left empty, so the empty image is painted.
            Invalidate();
        }

        private void RemoveChild(int index, bool invalidate)
        {
            // Out-of-range indexes are ignored.
            if(index >= 0 && index < this.ChildCount)
            {
                this.itemsTableLayout.Children.RemoveAt(index);
                // The selection follows its item, and is cleared with it.
                if (index < this.selectedIndex)
                    this.selectedIndex--;
                else if (index == this.selectedIndex)
                    this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
                if (invalidate)
                {
                    this.InitializeItemBounds(displayRectangle);
                    Invalidate();
                }
            }
        }

        private void RemoveChildren(int index, int count)
        {
            this.itemsTableLayout.Children.RemoveRange(index, count);
            if (this.selectedIndex >= index)
                this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
        }

        private void AddChildItem(Composite c)
        {
            this.InsertChildItem(this.itemsTableLayout.Children.Count, c);
        }

        private void InsertChildItem(int index, Composite c)
        {
            // Null composites are skipped, so the item count can be lower than the number of
            // children.
            if (c == null)
                return;

			// Each item is given this control and its mouse events are wired to the handlers
			// below.
			CompositeListViewItem item = new CompositeListViewItem(c, this);
            item.MouseDown += new MouseEventHandler(item_MouseDown);
            item.MouseUp += new MouseEventHandler(item_MouseUp);
            item.MouseEnter += new MouseEventHandler(item_MouseEnter);
            item.MouseMove += new MouseEventHandler(item_MouseMove);
            item.MouseLeave += new MouseEventHandler(item_MouseLeave);
            item.MouseDoubleClick += new MouseEventHandler(item_MouseDoubleClick);

            this.itemsTableLayout.Children.Insert(index, item);
            // The selection follows its item.
            if (index <= this.selectedIndex)
                this.selectedIndex++;
        }

        private int GetIndexAt(Point p)
        {
            // Points over the scrollbar or padding fall outside the table layout and yield -1;
            // otherwise a linear scan finds the item.
            if (this.itemsTableLayout.Contains(p))
            {
                for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
                {
                    if (this.itemsTableLayout.Children[i].BoundsToOwner.Contains(p))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        private void PreloadNextScreenImages()
        {
            // Columns times rows gives one screen of items.
            int visibleChildCount = itemsTableLayout.MatrixSize.Width * itemsTableLayout.MatrixSize.Height;
            
            bool lastIn = false;
            int firstOut = -1;

            for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
            {
                CompositeListViewItem item = this.itemsTableLayout.Children[i] as CompositeListViewItem;
                // Items before the visible block are skipped because lastIn is still false. After
                // it, up to one screen of following items is preloaded: with a 3 by 4 matrix and
                // items 0 to 11 visible, items 12 to 23 are preloaded.
                if (itemsTableLayout.IntersectsWith(item.BoundsToOwner))
                {
                    lastIn = true;
                    continue;
                }
                else if (lastIn)
                {
                    if (firstOut < 0)
                    {
                        firstOut = i;
                    }

                    if (i - firstOut < visibleChildCount)
                    {
                        item.PreloadImage();
                    }
                }
            }
        }
        
        #endregion

        #region EVENT HANDLERS

        private void itemTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are matched as plain strings; any other change is ignored.
            if (e.PropertyName == "Animation")
            {
                this.InitializeItemsAnimation();
            }
            else if (e.PropertyName == "Size" || e.PropertyName == "Margin")
            {
                this.InitializeItemsSizeAndMargin();
            }
        }

        private void scrollbar_Scroll(object sender, EventArgs e)
        {
            // Copies the scrolled content position back into the table layout.
            itemsTableLayout.ContentBounds = scrollbar.ContentBounds;
        }

        /// <summary>
        /// Only the left button selects and raises ItemMouseDown; other buttons do nothing here.
        /// </summary>
        private void item_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CompositeListViewItem item = (CompositeListViewItem)sender;

                int index = this.itemsTableLayout.Children.IndexOf(item);
                if (index >= 0)
                {
                    this.SelectedIndex = index;
                }


                CompositeEventArgs args = new CompositeEventArgs(item.Composite);
                this.OnItemMouseDown(args);
            }
        }

        private void item_MouseEnter(object sender, MouseEventArgs e)
        {
            // The previous tooltip is hidden first, and the title is then shown below the item's
            // lower-left corner.
            this.HideToolTip();

            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            ShowToolTip(item.Composite.Title, new System.Drawing.Point(item.BoundsToOwner.Left, item.BoundsToOwner.Bottom));
            this.OnItemEnter(args);
        }

        private void item_MouseLeave(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            this.HideToolTip();
            this.OnItemLeave(args);
        }

        private void item_MouseMove(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);
            this.OnItemMove(args);
        }

        private void item_MouseUp(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            // Left release raises ItemMouseUp, right release asks for the menu, and other buttons
            // are ignored.
            if (e.Button == MouseButtons.Left)
            {
                this.OnItemMouseUp(args);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.OnMoreMenuRequested(args);
            }
        }

        private void item_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);
            this.OnItemDoubleClicked(args);
        }
        
        #endregion
    }
}
