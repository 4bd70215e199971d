/*
 * Lays out a vertical column of tab buttons along the left edge of a composite list view and shows
 * the selected tab's Composite as the control's content. Each tab stores its Composite in its Tag.
 * AddTab creates a MultistateCanva inside the tabRegions canvas, records its index when drops are
 * allowed, and restacks every button through CalculateTabBounds. Clicks go through SetSelectedTab,
 * which raises a cancellable changing event and then updates selectedTabIndex, the z-order and,
 * optionally, the displayed Composite. Dropping a Composite on an allowed tab maps it through
 * CatalogDataSource and selects that tab. PaintBorders leaves the left border open beside the
 * selected tab.
 */
namespace Ixdario.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Ixdario.Business;
    using Ixdario.Windows.Drawing;
    using Ixdario.Workflow;

    using Ixdario.Windows.Properties;

    /// <summary>
    /// The tab column takes tabSize.Width pixels on the left, and the inherited list view draws in
    /// the client area to its right.
    /// </summary>
    [DesignerCategory("code")]
    public class CompositeTabControl : CompositeListView {

        #region Constructor

        public CompositeTabControl()
            : base() {
            // The Default* properties are virtual, so a subclass can change the starting tab size
            // and padding.
            this.tabSize = DefaultTabSize;
            this.tabPadding = DefaultTabPadding;
            // MSCanvaTabButton_Paint draws frame 0 of this map for the selected tab and frame 1
            // for every other tab.
            this.tabImageMap = ImageMapSerializer.Deserialize(Resources.CompositeTabControl_TabMapDefinition, this.GetType().Assembly);
            this.dropAllowedIndices = new List<int>();
            this.AllowDrop = true;
        }

        #endregion

        #region --- Properties ---

        #region Private Properties
        /// <summary>
        /// This is the parent canvas of all tab buttons. Its child order is the tab index used by
        /// selectedTabIndex, dropAllowedIndices and the AddTab return value.
        /// </summary>
        private Canva tabRegions;
        private Composite droppedComposite;
        private Size tabSize;
        private Padding tabPadding;
        /// <summary>
        /// A value of -1 means no tab is selected. SetSelectedTab changes it, and ClearTabs resets
        /// it.
        /// </summary>
        private int selectedTabIndex = -1;
        /// <summary>
        /// These are positions in tabRegions.Children, captured when AddTab runs with allowDrop.
        /// Only ClearTabs empties the list.
        /// </summary>
        private List<int> dropAllowedIndices;
        private ImageMap tabImageMap;

        #endregion

        /// <summary>
        /// The setter only stores the value. Buttons that already exist keep the size AddTab gave
        /// them, but the next CalculateTabBounds uses the new height for spacing.
        /// </summary>
        public Size TabSize {
            get { return this.tabSize; }
            set { this.tabSize = value; }
        }

        public Padding TabPadding {
            get { return this.tabPadding; }
            set { this.tabPadding = value; }
        }

        public int SelectedTabIndex {
            get { return this.selectedTabIndex; }
        }

        /// <summary>
        /// This needs tabRegions, which is created in InitializeCanvas, so it cannot be read before
        /// the canvas is initialised.
        /// </summary>
        public int TabCount {
            get {
                return this.tabRegions.Children.Count;
            }
        }

        protected virtual Size DefaultTabSize {
            get { return new Size(55, 54); }
        }

        protected virtual Padding DefaultTabPadding {
            get { return new Padding(4, 0, 0, 6); }
        }

        protected override Padding DefaultPadding {
            get {
                return new Padding(1);
            }
        }

        protected override Color DefaultBorderColor {
            get {
                return GraphicsUtils.GetColor(0XFFB0E1F4);
            }
        }


        #endregion

        #region Methods

        #region Public Methods
        public void ResetTabPadding() {
            this.tabPadding = this.DefaultTabPadding;
        }

        /// <summary>
        /// The WinForms designer finds ShouldSerializeX and ResetX by name. TabPadding is written
        /// to designer code only when it differs from DefaultTabPadding.
        /// </summary>
        private bool ShouldSerializeTabPadding() {
            return !this.tabPadding.Equals(this.DefaultTabPadding);
        }

        public void ResetTabSize() {
            this.tabSize = this.DefaultTabSize;
        }

        private bool ShouldSerializeTabSize() {
            return !this.tabSize.Equals(this.DefaultTabSize);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The tab canvas is created here rather than in the constructor. Its MouseLeave hides any
        /// tab tooltip when the pointer leaves the whole column.
        /// </summary>
        protected override void InitializeCanvas() {
            base.InitializeCanvas();
            this.tabRegions = new Canva();
            tabRegions.Style = CanvaStyle.RedrawOnBoundsChanged;
            this.tabRegions.MouseLeave += MSCanvaTabButton_MouseLeave;
            this.tabRegions.Owner = this;
        }

        /// <summary>
        /// Moves the content area right by one tab width and down one pixel, so content never
        /// covers the tab column. The tab column itself spans the full control height. For example,
        /// with a tab width of 55, a base rect at X 1 and width 300 becomes X 56 and width 245.
        /// </summary>
        protected override void InitializeClientBounds(ref Rectangle rect) {
            base.InitializeClientBounds(ref rect);
            rect.Y += 1;
            rect.X += this.tabSize.Width;
            rect.Width -= this.tabSize.Width;

            this.tabRegions.Bounds = new Rectangle(0,0, tabSize.Width, this.Height);
        }

        /// <summary>
        /// Tab positions are recomputed whenever the non-client layout is rebuilt, so they follow
        /// changes to tabSize or tabPadding.
        /// </summary>
        protected override void InitializeNonClientBounds(Rectangle rect) {
            base.InitializeNonClientBounds(rect);
            this.CalculateTabBounds();

        }

        /// <summary>
        /// Non-Composite data returns early without setting Effect. The drag point arrives in
        /// screen coordinates, so each allowed tab's owner-relative bounds are converted to screen
        /// before testing. The effect is Move only over an allowed tab.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent) {

            if (!drgevent.Data.GetDataPresent(typeof(Composite))) {
                return;
            }
            foreach (int i in dropAllowedIndices) {
                if (RectangleToScreen(this.tabRegions.Children[i].BoundsToOwner).Contains(drgevent.X, drgevent.Y)) {
                    drgevent.Effect = DragDropEffects.Move;
                    return;
                }
            }
            drgevent.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Effect is Move only when OnDragOver found the cursor over an allowed tab. The tab under
        /// the cursor is looked up again in client coordinates and checked against
        /// dropAllowedIndices before anything is mapped.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e) {

            if (e.Data.GetDataPresent(typeof(Composite)) && e.Effect == DragDropEffects.Move) {

                Canva canvasUnderMouse = this.tabRegions.Children.GetChildAt(
                    PointToClient(new Point(e.X, e.Y)), 0);

                if (canvasUnderMouse == null) {
                    return;
                }

                int indexUnderMouse = this.tabRegions.Children.IndexOf(canvasUnderMouse);

                // We verify if it is a drop allow index
                if (!this.dropAllowedIndices.Contains(indexUnderMouse)) {
                    return;
                }

                Composite droppingComposite = e.Data.GetData(typeof(Composite)) as Composite;
                Composite dropTargetComposite = canvasUnderMouse.Tag as Composite;

                if (droppingComposite != null && dropTargetComposite != null) {
                    // Links the dragged Composite to the tab's Composite, then selects that tab
                    // with its content displayed.
                    CatalogDataSource.Instance.MapObject(droppingComposite, dropTargetComposite);
                    this.SetSelectedTab(dropTargetComposite, true);
                }
            }

        }

        /// <summary>
        /// Draws the top edge as a gradient. When a valid tab is selected, it also draws the left
        /// edge in three parts: A runs from the top to the selected tab's top, B from the selected
        /// tab's bottom to the last tab's bottom, and C fades from the last tab down to the bottom.
        /// With no valid selection, only the top edge is drawn.
        /// </summary>
        protected override void PaintBorders(Graphics graphics) {

            if (BorderColor != Color.Empty) {

                //
                //       1     2            3
                //    A  *-------------------X
                //      /|   */               
                //     / |  *                 
                //    /  | */                 
                //   /   |*                   
                // 4*    *                    
                //   \ B |\                   
                //    \  | * * * * *          
                //     \ |       */U          
                //      \|        /           
                //     C * * * * *            
                //

                // TopLine - still #1

                Point left = new Point(
                    this.DisplayRectangle.Left - 1,
                    this.DisplayRectangle.Top - 1);
                Point right = new Point(this.DisplayRectangle.Right - 1, this.DisplayRectangle.Top - 1);
                // The gradient starts at BorderColor at the left end and blends toward the second
                // colour at the right end.
                using (LinearGradientBrush gradient = new LinearGradientBrush(
                   new Point(left.X - 1, left.Y),
                   new Point(right.X + 1, right.Y),
                   base.BorderColor,
                   GraphicsUtils.GetColor(0X00FFFFFF))) {
                    using (Pen pen = new Pen(gradient)) {
                        graphics.DrawLine(pen, left, right);
                    }
                }

                // Left line - #4
                if (this.tabRegions.Children.Count > 0 && this.selectedTabIndex >= 0 && this.selectedTabIndex < this.tabRegions.Children.Count) {

                    #region --- above ---

                    // No line is drawn between tabSel.Top and tabSel.Bottom, so the selected tab
                    // appears joined to the content area.
                    Rectangle tabSel = this.tabRegions.Children[this.selectedTabIndex].Bounds;

                    // A - from #1 to select tab edge
                    Rectangle tabLast = this.tabRegions.Children.LastChild.Bounds;
                    left = new Point(
                        this.DisplayRectangle.Left - 1,
                        this.DisplayRectangle.Top - 1);
                    right = new Point(
                        this.DisplayRectangle.Left - 1,
                        tabSel.Top);
                    using (Pen penA = new Pen(base.BorderColor)) {
                        graphics.DrawLine(penA, left, right);
                    }

                    #endregion

                    #region --- bellow ---

                    // B
                    left = new Point(
                        this.DisplayRectangle.Left - 1,
                        tabSel.Bottom);
                    right = new Point(
                        this.DisplayRectangle.Left - 1,
                        tabLast.Bottom);
                    using (Pen penB = new Pen(base.BorderColor)) {
                        graphics.DrawLine(penB, left, right);
                    }

                    // C
                    left = new Point(
                        this.DisplayRectangle.Left - 1,
                        tabLast.Bottom);
                    right = new Point(
                        this.DisplayRectangle.Left - 1,
                        this.DisplayRectangle.Bottom);
                    using (LinearGradientBrush gradient2 = new LinearGradientBrush(
                       new Point(left.X, left.Y - 1),
                       new Point(right.X, right.Y + 1),
                       base.BorderColor,
                       GraphicsUtils.GetColor(0X00FFFFFF))) {
                        using (Pen penC = new Pen(gradient2)) {
                            graphics.DrawLine(penC, left, right);
                        }
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Raises MapRequested only when a handler is attached.
        /// </summary>
        protected virtual void OnMapRequested(CompositeMapEventArgs e) {
            if (this.MapRequested != null) {
                this.MapRequested(this, e);
            }
        }

        public event EventHandler SelectedTabIndexChanged;
        protected virtual void OnSelectedTabIndexChanged(EventArgs e) {
            if (SelectedTabIndexChanged != null) {
                SelectedTabIndexChanged(this, e);
            }
        }

        public event EventHandler<SelectedTabEventArgs> SelectedTabIndexChanging;
        protected virtual void OnSelectedTabIndexChanging(SelectedTabEventArgs e) {
            if (SelectedTabIndexChanging != null) {
                SelectedTabIndexChanging(this, e);
            }
        }

        public event EventHandler<CompositeMapEventArgs> MapRequested;

        /// <summary>
        /// Finds the first tab whose Tag Composite has the same Uid as c. If none matches, index
        /// stays -1 and the int overload returns false. Every tab's Tag must be a non-null
        /// Composite, or the cast or Uid read throws.
        /// </summary>
        public bool SetSelectedTab(Composite c, bool displayContent) {

            int index = -1;
            for (int i = 0; i < this.tabRegions.Children.Count; i++) {
                Composite tagComp = (Composite)this.tabRegions.Children[i].Tag;
                if (tagComp.Uid == c.Uid) {
                    index = i;
                    break;
                }
            }
            return SetSelectedTab(index, displayContent);

        }

        /// <summary>
        /// An out-of-range index returns false without raising any event. A
        /// SelectedTabIndexChanging handler can set Cancel, which leaves the selection unchanged
        /// and makes the method return false.
        /// </summary>
        public bool SetSelectedTab(int index, bool displayContent) {
            if (index < 0 || index >= this.tabRegions.Children.Count) {
                return false;
            }
            SelectedTabEventArgs e = new SelectedTabEventArgs(
                this.tabRegions.Children[index].Tag as Composite);
            OnSelectedTabIndexChanging(e);
            if (!e.Cancel) {
                this.selectedTabIndex = index;
                // Brings tabs to the front from last to first, so tab 0 ends on top and each tab
                // overlaps the one below it. The selected tab is then raised above all of them.
                // This matters because CalculateTabBounds makes neighbouring tabs overlap.
                for (int i = this.tabRegions.Children.Count - 1; i >= 0; i--) {
                    this.tabRegions.Children[i].BringToFront();
                }
                Canva selChild = this.tabRegions.Children[index];
                selChild.BringToFront();
                if (displayContent) {
                    // Setting Composite switches the displayed content. With displayContent false,
                    // only the selection and highlight change.
                    Composite = selChild.Tag as Composite;
                }
                OnSelectedTabIndexChanged(EventArgs.Empty);
            }
            return !e.Cancel;
        }

        /// <summary>
        /// Replaces the displayed Composite only when the argument has the same Uid as the current
        /// one, such as a refreshed copy. Otherwise, including when either value is null, nothing
        /// happens.
        /// </summary>
        public void RefreshDisplaying(Composite composite) {
            if (composite != null && Composite != null && 
                composite.Uid == Composite.Uid) {
                Composite = composite;
            }
        }

        public int AddTab(Composite composite, Image image) {
            return AddTab(composite, image, null, false);
        }

        public int AddTab(Composite composite, Image image, bool allowDrop) {
            return AddTab(composite, image, null, allowDrop);
        }

        public int AddTab(Composite composite, Image image, MouseEventHandler overloadMouseUp) {
            return AddTab(composite, image, overloadMouseUp, false);
        }

        /// <summary>
        /// Each tab is a MultistateCanva with the image as its icon, the current tabPadding and
        /// tabSize, and the Composite in its Tag. A non-null overloadMouseUp replaces the default
        /// select-on-click handler, so such a tab is not selected automatically. Returns the tab's
        /// position in tabRegions.Children.
        /// </summary>
        public int AddTab(Composite composite, Image image, MouseEventHandler overloadMouseUp, bool allowDrop) {

            MultistateCanva multistateCanvas = new MultistateCanva();
            multistateCanvas.IconStateImage = image;
            multistateCanvas.MouseUp+= overloadMouseUp ?? MSCanvaTabButton_MouseUp;
            multistateCanvas.Paint += MSCanvaTabButton_Paint;
            multistateCanvas.MouseEnter +=MSCanvaTabButton_MouseEnter;
            multistateCanvas.MouseLeave += MSCanvaTabButton_MouseLeave;

            multistateCanvas.Padding = this.tabPadding;
            multistateCanvas.Size = tabSize;
            multistateCanvas.Tag = composite;

            int index = -1;
            lock (this.tabRegions) {
                this.tabRegions.Children.Add(multistateCanvas);
                index = this.tabRegions.Children.Count - 1;
                if (allowDrop) {
                    this.dropAllowedIndices.Add(index);
                }
            }
            
            // Restacks every tab, including the new one, from the top.
            this.CalculateTabBounds();

            return index;

        }

        /// <summary>
        /// Empties the tabs, the drop list and the selection. The displayed Composite is left as it
        /// is.
        /// </summary>
        public void ClearTabs() {
            tabRegions.Children.Clear();
            this.dropAllowedIndices.Clear();
            this.selectedTabIndex = -1;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Places tabs at X 0 from the top. Each tab starts tabSize.Height - tabPadding.Bottom - 1
        /// below the previous one. With the defaults, 54 - 6 - 1 = 47, so tabs sit at Y 0, 47, 94
        /// and overlap by 7 pixels.
        /// </summary>
        private void CalculateTabBounds() {
            int ypos = 0;
            for (int i = 0; i < this.tabRegions.Children.Count; i++) {
                this.tabRegions.Children[i].Location = new Point(0, ypos);
                ypos += tabSize.Height - this.tabPadding.Bottom - 1;
            }
        }

        /// <summary>
        /// Clicking the tab that is already selected does nothing. Any other tab is selected and
        /// its content displayed.
        /// </summary>
        private void MSCanvaTabButton_MouseUp(object sender, MouseEventArgs e) {

            Canva origin = (Canva)sender;
            int index = this.tabRegions.Children.IndexOf(origin);
            if (this.SelectedTabIndex != index) {
                this.SetSelectedTab(index, true);
            }
        }

        private void MSCanvaTabButton_Paint(object sender, PaintEventArgs e) {
            
            Canva origin = (Canva)sender;
            int index = this.tabRegions.Children.IndexOf(origin);
            // The background covers the whole tab area from its own origin.
            this.tabImageMap.DrawImage(e.Graphics, this.SelectedTabIndex == index ? 0 : 1,
                new Rectangle(0, 0, origin.Width, origin.Height), ImageLayout.None);

        }

        /// <summary>
        /// Shows the Composite's Title as a tooltip, or hides any tooltip when there is no
        /// Composite or the title is empty.
        /// </summary>
        private void MSCanvaTabButton_MouseEnter(object sender, MouseEventArgs e) {
            Canva origin = sender as Canva;

            Composite comp = origin.Tag as Composite;

            if (comp != null && !String.IsNullOrEmpty(comp.Title)) {
                this.ShowToolTip(comp.Title);
            }
            else {
                this.HideToolTip();
            }

        }

        private void MSCanvaTabButton_MouseLeave(object sender, MouseEventArgs e) {
            this.HideToolTip();            
        }

        #endregion

        #endregion
    }
}
