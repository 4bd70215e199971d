using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using Ixdario;
using Ixdario.Business;
using Ixdario.Workflow;
using Ixdario.Windows.Forms;

namespace Ixdario.Windows.Forms
{
	/// <summary>
	/// Canvas capable of displaying a list of composite objects.
	/// </summary>
	public class CompositeListViewCanva : Canva
	{
		/// <summary>
		/// Represents "no selection" for the SelectedIndex property;
		/// </summary>
		protected const int DEFAULT_VALUE_SELECTED_INDEX = -1;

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

		private Rectangle displayRectangle;

		private ToolTip tooltip;

        private bool scrollbarVisible = true;

		/// <summary>
		/// Gets the <see cref="DisplayRectangle"/> value for this canvas.
		/// </summary>
		public Rectangle DisplayRectangle { get { return displayRectangle; } }

		/// <summary>
		/// Gets or sets the template used for items within this list view.
		/// </summary>
		[Browsable(true)]
		public CompositeListViewItemTemplate ItemTemplate
		{
			get
			{
                return itemTemplate;
			}

			set
			{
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

		/// <summary>
		/// Gets or sets the image that is displayed when the list view is empty.
		/// </summary>
		public Image EmptyImage
		{
			get { return emptyImage; }
			set { emptyImage = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Color"/> of the border.
		/// </summary>
		public virtual Color BorderColor
		{
			get { return borderPen.Color; }

			set
			{
                borderPen.Color = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the width of the border.
		/// </summary>
		public float BorderWidth
		{
			get { return borderPen.Width; }

			set
			{
                borderPen.Width = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DashStyle"/> of the border.
		/// </summary>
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
        /// Gets or sets the Pen used for drawing the boundary of the list view.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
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
		/// Sets the <see cref="Type">type</see> used for filtering the child objects.
		/// </summary>
		public Type TypeFilter
		{
			set
			{
				typeFilter = value;
				InitializeListViewItems();
			}
		}

        /// <summary>
		/// Gets or sets the <see cref="Composite">composite object</see> that is used for initializing the list view items.
        /// </summary>
        [DefaultValue(typeof(Composite), null)]
        public Composite Composite
        {
            get
            {
                return composite;
            }

            set
            {
                try
                {
                    composite = value;

                    if (value != null)
                        CatalogDataSource.Instance.LoadChildren(value);
                }
                catch (Exception ex)
                {
                    IxdarioContext.TraceError(ex, "Unexpected exception while setting Composite property.");
                }

                InitializeListViewItems();
            }
        }

        /// <summary>
        /// Gets or sets the index of the item that is currently selected within the list view.
        /// </summary>
        [DefaultValue(DEFAULT_VALUE_SELECTED_INDEX)]
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                if (value >= this.itemsTableLayout.Children.Count)
                    return;

                if (selectedIndex != value)
                {
                    int oldValue = selectedIndex;

                    selectedIndex = value;
                    OnSelectedIndexChanged(EventArgs.Empty);

                    if (oldValue >= 0)
                        this.itemsTableLayout.Children[oldValue].Invalidate();

                    if (value >= 0)
                        this.itemsTableLayout.Children[value].Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="Composite"/> that is currently selected within this list view object.
        /// </summary>
        public Composite SelectedValue
        {
            get
            {
                if (selectedIndex >= 0 && selectedIndex < itemsTableLayout.Children.Count)
                {
                    CompositeListViewItem item = itemsTableLayout.Children[selectedIndex] as CompositeListViewItem;
                    return item.Composite;
                }

                return null;
            }
        }

		/// <summary>
		/// Gets or sets the <see cref="ToolTip">tooltip control</see> used for displaying tooltips.
		/// </summary>
		public ToolTip ToolTip
		{
			get { return tooltip; }
			set { tooltip = value; }
		}

        /// <summary>
		/// Gets the number of composite object child items that are within the list view.
        /// </summary>
        public int ChildCount { get { return itemsTableLayout.Children.Count; } }

		/// <summary>
		/// Gets or sets the value indicating whether the scrollbar is currently visible for this list view object.
		/// </summary>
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
        /// Gets or sets the maximum number of composite objects that are displayed within the list view.
        /// </summary>
        [DefaultValue(0)]
        public int MaxLength
        {
            get
            {
                return maxLength;
            }

            set
            {
                maxLength = value;
            }
        }

        /// <summary>
        /// Gets the default ListViewItemTemplate used for initializing list view items.
        /// </summary>
        protected virtual CompositeListViewItemTemplate DefaultItemTemplate { get { return null; } }

        /// <summary>
        /// Gets the default empty image displayed within the list view.
        /// </summary>
        protected virtual Image DefaultEmptyImage
        {
            get
            {
                if (defaultEmptyImage == null)
                {
                    defaultEmptyImage = Properties.Resources.CompositeListView_EmptyImage;
                }

                return defaultEmptyImage;
            }
        }

        /// <summary>
        /// Gets the default pen used for drawing the boundary of the list view.
        /// </summary>
        protected virtual Pen DefaultBorderPen
        {
            get
            {
                return new Pen(DefaultBorderColor);
            }
        }

        /// <summary>
        /// Gets the default color of the border.
        /// </summary>
        protected virtual Color DefaultBorderColor { get { return Color.Empty; } }

        /// <summary>
        /// Resets the item template to the default value.
        /// </summary>
        private void ResetItemTemplate() { itemTemplate = this.DefaultItemTemplate; }

        /// <summary>
        /// Resets the border pen to the default value.
        /// </summary>
        private void ResetBorderPen() { BorderPen = DefaultBorderPen; }

        /// <summary>
        /// Resets the empty image to the default value.
        /// </summary>
        private void ResetEmptyImage() { emptyImage = DefaultEmptyImage; }

        /// <summary>
        /// Resets the border color to the default value.
        /// </summary>
        private void ResetBorderColor() { BorderColor = DefaultBorderColor; }

        /// <summary>
        /// Returns the <see cref="Boolean">boolean value</see> indicating if the item template should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeItemTemplate() { return (DefaultItemTemplate != ItemTemplate); }

        /// <summary>
        /// Returns the <see cref="Boolean">boolean value</see> indicating if the empty image should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeEmptyImage() { return (!DefaultEmptyImage.Equals(EmptyImage)); }

        /// <summary>
        /// Returns the <see cref="Boolean">boolean value</see> indicating if the border color should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeBorderColor() { return (!DefaultBorderColor.Equals(BorderColor)); }

        /// <summary>
        /// Occurs when after the <see cref="SelectedIndex"/> value has been changed.
        /// </summary>
        public event EventHandler SelectedIndexChanged = null;

        /// <summary>
        /// Occurs when a drag and drop event occurs involving a composite.
        /// </summary>
        public event EventHandler<CompositeEventArgs> DragDropComposite = null;

        /// <summary>
        /// Occurs when a one of the child items are clicked with the left mouse button.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemClicked = null;

        /// <summary>
        /// Occurs when a one of the child items are double-clicked.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemDoubleClicked = null;

        /// <summary>
        /// Occurs when the mouse pointer enters the child item.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemEnter = null;

        /// <summary>
        /// Occurs when the mouse moves when over a child item.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemMove = null;

        /// <summary>
        /// Occurs when the mouse pointer leaves the child item.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemLeave = null;

        /// <summary>
        /// Occurs when the user drags the child item outside of the control boundaries.
        /// </summary>
        public event EventHandler<CompositeEventArgs> ItemDragged = null;

        /// <summary>
        /// Occurs when the user right-clicks the child item.
        /// Used to show a context menu specific to this composite object.
        /// </summary>
        public event EventHandler<CompositeEventArgs> MoreMenuRequested = null;

		/// <summary>
		/// Constructs a new <see cref="CompositeListViewCanva"/> object.
		/// </summary>
		public CompositeListViewCanva()
		{
			tooltip = new ToolTip();
			tooltip.AutoPopDelay = 5000;
			tooltip.InitialDelay = 500;
			tooltip.ReshowDelay = 500;
			tooltip.UseFading = true;
			tooltip.UseAnimation = false;

            // important styles
            Style = CanvaStyle.RedrawOnBoundsChanged;

            this.maxLength = 0;
            this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;

			this.itemTemplate = new CompositeListViewItemTemplate();
			this.itemTemplate.PropertyChanged += new EventHandler<PropertyChangedEventArgs>(itemTemplate_PropertyChanged);

            ResetBorderPen();
            ResetEmptyImage();

			InitializeCanvas();
			InitializeItemsSizeAndMargin();
		}

		/// <summary>
		/// Constructs a new <see cref="CompositeListViewCanva"/> object and adds to the container.
		/// </summary>
		/// <param name="container"></param>
		public CompositeListViewCanva(System.ComponentModel.IContainer container)
            : this()
		{
			container.Add(this);

			foreach (Canva child in Children)
				container.Add(child);

			container.Add(tooltip);
		}

        /// <summary>
		/// Releases all resources used by this <see cref="CompositeListViewCanva"/> object.
		/// before it is reclaimed by garbage collection.
        /// </summary>
		~CompositeListViewCanva()
		{
			Dispose(false);
		}

		/// <summary>
        /// Releases the unmanaged resources used by the <see cref="CompositeListViewCanva"/> and
        /// optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; otherwise, <b>false</b> to only release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				if (emptyImage != null)
					emptyImage.Dispose();

				if (defaultEmptyImage != null)
					defaultEmptyImage.Dispose();
			}
		}

        /// <summary>
        /// Raises the <see cref="Canva.BoundsChanged"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
		protected override void OnBoundsChanged(EventArgs e)
		{
            // initialize bounds based on new bounds
			base.OnBoundsChanged(e);
			InitializeBounds();
		}

        /// <summary>
        /// Raises the <see cref="Canva.Paint"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics graphics = e.Graphics;

            // if there are no items, display the empty image...
            if (ChildCount == 0 && emptyImage != null)
            {
                GraphicsUtils.CenterImage(graphics, emptyImage, displayRectangle);
            }

			OnPaintBorders(graphics);
		}

        /// <summary>
        /// Raises the <see cref="Canva.DoubleClick"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (GetIndexAt(e.Location) >= 0)
            {
                base.OnMouseDoubleClick(e);
            }
        }

		/// <summary>
		/// Initializes this <see cref="CompositeListViewCanva"/> object.
		/// </summary>
		protected virtual void InitializeCanvas()
		{
			this.itemsTableLayout = new TableLayoutCanva();
            Children.Add(this.itemsTableLayout);
            
			// deserialize image map used for scrollbar canva
    		ImageMap scrollbarImageMap = ImageMapSerializer.Deserialize(Properties.Resources.ScrollbarRegion_ImageMapDefinition, GetType().Assembly);

			// set scrollbar size to image map size
			scrollbar = new ScrollbarCanva();
			scrollbar.Scroll += new EventHandler(scrollbar_Scroll);
			scrollbar.ImageMap = scrollbarImageMap;
			scrollbar.Size = new Size(scrollbarImageMap.GetSize(0).Width, this.Height);

            Children.Add(scrollbar);
		}

        /// <summary>
        /// Initializes the bounds for the client area of the <see cref="Control"/>.
        /// </summary>
        /// <param name="rect">Rectangle used for storing the bounds.</param>
		protected virtual void InitializeClientBounds(ref Rectangle rect)
		{
            rect = new Rectangle(0, 0, Width - scrollbar.Width, Height);
		}

        /// <summary>
        /// Initializes the bounds for the non-client area of the <see cref="Control"/>.
        /// </summary>
        /// <param name="rect">Rectangle used for storing the bounds.</param>
		protected virtual void InitializeNonClientBounds(Rectangle rect)
		{
            scrollbar.Bounds = new Rectangle(rect.Right - 1, rect.Top + 1, scrollbar.Width, rect.Height - 2);
		}

        /// <summary>
        /// Paints the borders of the control.
        /// </summary>
        /// <param name="graphics">Graphics object.</param>
		protected virtual void OnPaintBorders(Graphics graphics)
		{
		}

        /// <summary>
        /// Raises the <see cref="DragDropComposite"/> event.
        /// </summary>
		/// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnDragDropComposite(CompositeEventArgs e)
        {
            if (DragDropComposite != null)
            {
                DragDropComposite(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectedIndexChanged"/> event.
        /// </summary>
		/// <param name="e">An e<see cref="EventArgs">EventArgs</see> object that contains the event data.</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="MoreMenuRequested"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnMoreMenuRequested(CompositeEventArgs e)
        {
            if (MoreMenuRequested != null)
            {
                MoreMenuRequested(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemClicked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemClicked(CompositeEventArgs e)
        {
            if (ItemClicked != null)
            {
                ItemClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemDoubleClicked"/> event.
        /// </summary>
		/// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemDoubleClicked(CompositeEventArgs e)
        {
            if (ItemDoubleClicked != null)
            {
                ItemDoubleClicked(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemLeave(CompositeEventArgs e)
        {
            if (ItemLeave != null)
            {
                ItemLeave(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemEnter"/> event.
        /// </summary>
		/// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemEnter(CompositeEventArgs e)
        {
            if (ItemEnter != null)
            {
                ItemEnter(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemMove(CompositeEventArgs e)
        {
            if (ItemMove != null)
            {
                ItemMove(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemDragged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CompositeEventArgs">CompositeEventArgs</see> containing the data for the event.</param>
        protected virtual void OnItemDragged(CompositeEventArgs e)
        {
            if (ItemDragged != null)
            {
                ItemDragged(this, e);
            }

            // do drag-and-drop
            Control dragDropOwner = FindFirstOwner();
            if (dragDropOwner != null)
            {
                Composite composite = e.Composite;

                DataObject data = new DataObject();
                data.SetData(DataFormats.StringFormat, string.Empty);
                data.SetData(typeof(Composite), composite);

                dragDropOwner.QueryContinueDrag += new QueryContinueDragEventHandler(DragDropOwner_QueryContinueDrag);

                DragDropEffects result = dragDropOwner.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
                if (result == DragDropEffects.Move)
                {
                    OnDragDropComposite(new CompositeEventArgs(composite));
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.QueryContinueDrag"/> handler.
        /// </summary>
        /// <param name="dragDropOwner"></param>
        /// <param name="e"></param>
        protected virtual void OnDragDropOwnerQueryContinueDrag(Control dragDropOwner, QueryContinueDragEventArgs e)
        {
            if (e.Action != DragAction.Continue)
                dragDropOwner.QueryContinueDrag -= new QueryContinueDragEventHandler(DragDropOwner_QueryContinueDrag);
        }

        /// <summary>
        /// Handles the QueryContinueDrag event for the owning parent <see cref="Canva"/> object.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="QueryContinueDragEventArgs">QueryContinueDragEventArgs</see> containing the data for the event.</param>
        private void DragDropOwner_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            OnDragDropOwnerQueryContinueDrag(sender as Control, e);
        }

		/// <summary>
		/// Initializes the list view item bounds so that all items in the list view are displayed.
		/// </summary>
		/// <param name="rect">Bounds used for initializing the list view item bounds.</param>
        protected void InitializeItemBounds(Rectangle rect)
        {
			// ensure all list view item elements are displayed in rect
            itemsTableLayout.X = rect.X;
            itemsTableLayout.Y = rect.Y;
            itemsTableLayout.Width = rect.Width;
            itemsTableLayout.Height = rect.Height;

            // update contentbounds of scrollbar...
            scrollbar.ContentBounds = itemsTableLayout.ContentBounds;
            scrollbar.DisplayBounds = itemsTableLayout.Bounds;

            if (!scrollbar.Visible)
                itemsTableLayout.Width += scrollbar.Width;
        }

		/// <summary>
		/// Displays the tooltip at the specified location.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="location"></param>
        internal void ShowToolTip(string text, Point location)
        {
            if (tooltip != null && !string.IsNullOrEmpty(text))
            {
                if (!location.Equals(Point.Empty))
                {
						tooltip.Show(text, FindFirstOwner(), location, tooltip.AutomaticDelay);
                }
                else
                {
						tooltip.Show(text, FindFirstOwner(), tooltip.AutomaticDelay);
                }
            }
        }

        /// <summary>
		/// Displays the tooltip near the owning parent <see cref="Control"/> object.
        /// </summary>
        /// <param name="text"></param>
        protected void ShowToolTip(string text)
        {
            if (tooltip != null && !string.IsNullOrEmpty(text))
            {
					tooltip.SetToolTip(FindFirstOwner(), text);
            }
        }

        /// <summary>
		/// Hides the tooltip from display.
        /// </summary>
        protected void HideToolTip()
        {
            if (tooltip != null)
            {
					tooltip.Hide(FindFirstOwner());
            }
        }

        /// <summary>
		/// Initializes the bounds (both client and non-client areas) for this <see cref="Control"/>.
        /// </summary>
        private void InitializeBounds()
        {
			// client area is where the actual contents are displayed
			InitializeClientBounds(ref displayRectangle);

			// non-client area is where other canvas' are displayed (i.e.: scroll buttons, close buttons within client area)
			InitializeNonClientBounds(displayRectangle);

			// items are initialized according to client area bounds
			InitializeItemBounds(displayRectangle);
        }

		/// <summary>
		/// Ensures list view items are displayed with required spacing.
		/// </summary>
        private void InitializeItemsSizeAndMargin()
        {
            this.itemsTableLayout.ChildSize = this.itemTemplate.Size;
            this.itemsTableLayout.ChildMargin = this.itemTemplate.Margin;

            // must initialize bounds for new item size/margin information
            this.InitializeBounds();
        }

        /// <summary>
		/// Ensures list view items are animated according to <see cref="ListViewItemTemplate">template</see> settings.
        /// </summary>
        private void InitializeItemsAnimation()
        {
            bool animate = false;

            // see if we should run animation-loop
            if ((itemTemplate.Animation & AnimationMode.Always) == AnimationMode.Always)
            {
                animate = true;
            }

            // go thru children and start/stop animator, accordingly...
            for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
            {
                CompositeListViewItem item = this.itemsTableLayout.Children[i] as CompositeListViewItem;
                item.Animate(animate);
            }
        }

        /// <summary>
		/// Initializes the list view items within this <see cref="CompositeListViewCanva"/> object.
        /// </summary>
        private void InitializeListViewItems()
        {
            ClearChildren();

            if (composite != null)
            {
                int length = 0;

                // suspend layout while we load the child canvas'...
                itemsTableLayout.SuspendLayout();

				foreach (Composite child in composite.Children[typeFilter])
				{
                    // do not mess with max length unless it's explictly set...
                    if (maxLength > 0)
                    {
                        if (length++ >= maxLength)
                            break;
                    }

                    AddChildItem(child);
				}

                // resume layout - we're done loading child canvas' in this object...
                itemsTableLayout.ResumeLayout();

                // reset selected index/scroll
                this.selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
			    this.scrollbar.ResetScroll();

                // initialize
                InitializeItemBounds(displayRectangle);
            }

            Invalidate();
        }

        /// <summary>
		/// Adds the specified object to the list view.
        /// </summary>
        /// <param name="composite">Object to be added to the list view</param>
        private void AddChildItem(Composite composite)
        {
            InsertChildItem(this.itemsTableLayout.Children.Count, composite);
        }

        /// <summary>
		/// Inserts a new item at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index at which to insert the item.</param>
        /// <param name="composite">Composite object to be inserted into the list view.</param>
        private void InsertChildItem(int index, Composite composite)
        {
            if (composite == null)
                return;

            // create list view item...
            CompositeListViewItem item = new CompositeListViewItem(composite, this);
            item.Style |= CanvaStyle.DragRequestable;
            item.MouseDown += new MouseEventHandler(item_MouseDown);
            item.MouseUp += new MouseEventHandler(item_MouseUp);
            item.MouseEnter += new MouseEventHandler(item_MouseEnter);
            item.MouseMove += new MouseEventHandler(item_MouseMove);
            item.MouseLeave += new MouseEventHandler(item_MouseLeave);
            item.MouseDoubleClick += new MouseEventHandler(item_MouseDoubleClick);
            item.Dragged += new EventHandler(Item_Dragged);

            // add item...
            this.itemsTableLayout.Children.Insert(index, item);

            // the selection follows its item
            if (index <= selectedIndex)
                selectedIndex++;
        }

        /// <summary>
		/// Removes the item at the specified index from the list view items collection.
        /// </summary>
        /// <param name="index">Zero-based index of the item to remove.</param>
        /// <param name="invalidate"><b>true</b> to update the size/location of each item; otherwise, false</param>
        private void RemoveChild(int index, bool invalidate)
        {
            if (index >= 0 && index < this.ChildCount)
            {
                this.itemsTableLayout.Children.RemoveAt(index);

                // the selection follows its item, and is cleared with it
                if (index < selectedIndex)
                    selectedIndex--;
                else if (index == selectedIndex)
                    selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;

                if (invalidate)
                {
                    InitializeItemBounds(displayRectangle);
                    Invalidate();
                }
            }
		}

        /// <summary>
		/// Removes the items starting at the specified index from the list view items collection.
        /// </summary>
        /// <param name="index">Zero-based index of the item to start removing at.</param>
        /// <param name="count">Total number of items to be removed</param>
        private void RemoveChildren(int index, int count)
        {
            itemsTableLayout.Children.RemoveRange(index, count);
            if (selectedIndex >= index)
                selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
        }

        /// <summary>
        /// Retrieves the index of the item within the list view at the specified location.
        /// </summary>
        /// <param name="p">The position at which to search for this item.</param>
        /// <returns>Index of the element.</returns>
		private int GetIndexAt(Point p)
		{
            if (this.itemsTableLayout.Contains(p))
            {
                for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
                {
                    // this statement is okay because we can safely assume, regardless of table layout, the
                    // "hit-regions" for items are disjoint...
                    if (this.itemsTableLayout.Children[i].BoundsToOwner.Contains(p))
                        return i;
                }
            }

			return -1;
		}

		/// <summary>
		/// Ensures images from the first group of items not displayed are preloaded.
		/// </summary>
		private void PreloadNextScreenImages()
		{
            // opposed to using a TableLayoutCanva, we just call PreloadImage on all
            // items that are not presently visible on this screen...
            {
                int boundLength = this.itemsTableLayout.MatrixSize.Width * this.itemsTableLayout.MatrixSize.Height;

                bool insideDisplayRectangle = false;
                int groupStart = -1;

                // NOTE: this section of code assumes that the child items are ordered
                // in the same way they appear (left to right, top to bottom).  This should always
                // be the case with this type of list view object...
                for (int i = 0; i < this.itemsTableLayout.Children.Count; i++)
                {
                    CompositeListViewItem item = this.itemsTableLayout.Children[i] as CompositeListViewItem;

                    if (this.DisplayRectangle.IntersectsWith(item.BoundsToOwner)) /* inside visible region */
                    {
                        insideDisplayRectangle = true;
                    }
                    else if (insideDisplayRectangle) /* outside display region, and just left display region */
                    {
                        // we only increment the counters for the "outside" range (visible == false), so...
                        if (groupStart < 0)
                            groupStart = i;

                        // preload image only if within the next visible group
                        if ((i - groupStart) < boundLength)
                            item.PreloadImage();
                    }
                }
            }
		}

        /// <summary>
		/// Inserts a new item at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index at which to insert the item.</param>
        /// <param name="c">Composite object to be inserted into the list view.</param>
		public void InsertChild(int index, Composite c)
		{
            // ensure we are inserting the child at the appropriate position...

            int position = itemsTableLayout.Children.GetIndexOfKey(c.Uid);
            if (position == index)
                return; // item is where it should be...

            // remove the item
            RemoveChild(position, false);
            // moving an item to the end: the removal has shortened the list by one
            index = Math.Min(index, ChildCount);

            // insert new value unless we're above the max length
            if (maxLength <= 0 || index < maxLength)
                InsertChildItem(index, c);

            // ensure we are no longer over the max length
            if (maxLength > 0 && ChildCount > maxLength)
                RemoveChildren(maxLength, ChildCount - maxLength);

            InitializeItemBounds(displayRectangle);
            Invalidate();
		}

        /// <summary>
		/// Removes the item from the list view items collection.
        /// </summary>
        /// <param name="c">Composite object to be removed.</param>
		public void RemoveChild(Composite c)
		{
            int index = this.itemsTableLayout.Children.GetIndexOfKey(c.Uid);
            this.RemoveChild(index, true);
        }

        /// <summary>
        /// Removes all items from the list view items collection.
        /// </summary>
        public void ClearChildren()
        {
            itemsTableLayout.Children.Clear();
            selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
        }

		/// <summary>
		/// Handles the PropertyChanged event for the itemTemplate property.
		/// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
		/// <param name="e">A <see cref=" PropertyChangedEventArgs">PropertyChangedEventArgs</see> containing the data for the event.</param>
		private void itemTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            // ensure list view items are updated in regards to the this "parent" list view
            // normally the "PropertyChanged" event is used for design purposes, but in this case it
            // needed for updating list view including new this device...
			switch (e.PropertyName)
			{
				case "Animation":
					InitializeItemsAnimation();
					break;

				case "Size":
				case "Margin":
					InitializeItemsSizeAndMargin();
					break;
			}
		}

        /// <summary>
        /// Handles the Scroll event for the scrollbar object.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="EventArgs">EventArgs</see> containing the data for the event.</param>
		private void scrollbar_Scroll(object sender, EventArgs e)
		{
			// shift all items by current scroll amount
            this.itemsTableLayout.ContentBounds = this.scrollbar.ContentBounds;

			// ensure images from the first group of items not displayed are preloaded.
			PreloadNextScreenImages();
		}

        /// <summary>
        /// Handles the MouseDown event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseDown(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;

            int index = this.itemsTableLayout.Children.IndexOf(item);
            if (index >= 0)
            {
                // select item...
                SelectedIndex = index;
            }
        }

        /// <summary>
        /// Handles the MouseEnter event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseEnter(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            ShowToolTip(item.ToolTipText, new Point(item.BoundsToOwner.Left, item.BoundsToOwner.Bottom));
            OnItemEnter(args);
        }

        /// <summary>
        /// Handles the MouseLeave event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseLeave(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            HideToolTip();
            OnItemLeave(args);
        }

        /// <summary>
        /// Handles the MouseUp event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseUp(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            // determine message based on mouse button release
            if (e.Button == MouseButtons.Left)
            {
                OnItemClicked(args);
            }
            else if (e.Button == MouseButtons.Right)
            {
                OnMoreMenuRequested(args);
            }
        }

        /// <summary>
        /// Handles the MouseDoubleClick event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            OnItemDoubleClicked(args);
        }

        /// <summary>
        /// Handles the MouseMove event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="MouseEventArgs">MouseEventArgs</see> containing the data for the event.</param>
        private void item_MouseMove(object sender, MouseEventArgs e)
        {
            CompositeListViewItem item = (CompositeListViewItem)sender;
            CompositeEventArgs args = new CompositeEventArgs(item.Composite);

            OnItemMove(args);
        }

        /// <summary>
		/// Handles the Dragged event for the child item.
        /// </summary>
        /// <param name="sender">Object raising the event: should be <see cref="Canva"/> object.</param>
        /// <param name="e">A <see cref="EventArgs">EventArgs</see> containing the data for the event.</param>
        private void Item_Dragged(object sender, EventArgs e)
        {
            CompositeListViewItem item = sender as CompositeListViewItem;
            OnItemDragged(new CompositeEventArgs(item.Composite));
        }
	}
}
