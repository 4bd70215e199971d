/*
 * Adds a vertical strip of tab buttons along the left edge of a CompositeListViewCanva. Each tab
 * stands for one Composite, whose content can be shown in the area to its right. Tabs are
 * MultistateCanva buttons inside a tabRegions canva; they are stacked with overlap, drawn from an
 * embedded tab image map, and the selected one is raised to the top. SetSelectedTab raises a
 * cancelable SelectedTabIndexChanging, may then replace Composite, and raises
 * SelectedTabIndexChanged. Tabs added with allowDrop get a DragDropCanva overlay that is enabled
 * when an item drag starts and disabled when it ends; dropping a Composite on one raises
 * MapRequested and selects that tab.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using Ixdario.Business;
using Ixdario.Windows.Properties;
using Ixdario.Workflow;
using System.Drawing.Design;
using System.ComponentModel;

namespace Ixdario.Windows.Forms
{
    [DesignerCategory("code")]
    public class CompositeTabCanva : CompositeListViewCanva
    {
        #region Fields

        /// <summary>
        /// Holds only tab buttons, so its child indexes are the tab indexes.
        /// </summary>
        private Canva tabRegions;

        /// <summary>
        /// -1 means no tab is selected. SetSelectedTab sets it and ClearTabs resets it.
        /// </summary>
        private Int32 selectedTabIndex = -1;

        /// <summary>
        /// Read when a tab is added and when tab positions are computed; changing it does not
        /// resize tabs that were already added.
        /// </summary>
        private Size tabSize;

        private Padding tabPadding;

        private List<Int32> dropAllowedIndices;

        private ImageMap tabImageMap;

        /// <summary>
        /// Drop overlays for the tabs added with allowDrop, in order of creation. They are enabled
        /// and disabled together, and ClearTabs disposes them.
        /// </summary>
        private List<DragDropCanva> dragDropCanvas; 

        #endregion

        #region Public Events

        public event EventHandler SelectedTabIndexChanged;

        /// <summary>
        /// Raised before a selection takes effect; a handler that sets Cancel keeps the current
        /// tab.
        /// </summary>
        public event EventHandler<SelectedTabEventArgs> SelectedTabIndexChanging;

        /// <summary>
        /// Raised when a Composite is dropped on a tab. It carries the dragged Composite and the
        /// tab's Composite.
        /// </summary>
        public event EventHandler<CompositeMapEventArgs> MapRequested;

        #endregion

        #region Properties

        public Size TabSize
        {
            get{return tabSize; }
            set {  tabSize = value; }
        }

        public Padding TabPadding
        {
            get { return tabPadding; }
            set { tabPadding = value; }
        }

        public Int32 SelectedTabIndex
        {
            get { return this.selectedTabIndex; }
        }

        public Int32 TabCount
        {
            get { return this.tabRegions.Children.Count; }
        }

        protected virtual Size DefaultTabSize
        {
            get { return new Size(54, 54); }
        }

        protected virtual Padding DefaultTabPadding
        {
            get { return new Padding(4, 0, 0, 6); }
        }

        protected virtual Padding DefaultPadding
        {
            get { return new Padding(1); }
        }

        protected override Color DefaultBorderColor
        {
            get { return GraphicsUtils.GetColor(0xFFB0E1F4L); }
        }

        #endregion

        #region Constructors & Destructor

        public CompositeTabCanva() : base()
        {
            this.dragDropCanvas = new List<DragDropCanva>();
            this.tabSize = this.DefaultTabSize;
            this.tabPadding = this.DefaultTabPadding;
            this.tabImageMap = ImageMapSerializer.Deserialize(Windows.Properties.Resources.CompositeTabControl_TabMapDefinition, this.GetType().Assembly); 
            this.dropAllowedIndices = new List<Int32>();
        }

        public CompositeTabCanva(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }

        #endregion

        #region Public Methods

        public void ResetTabPadding()
        {
            this.tabPadding = this.DefaultTabPadding;
        }

        public void ResetTabSize()
        {
            this.tabSize = this.DefaultTabSize;
        }

        /// <summary>
        /// These follow the WinForms designer naming pattern: the designer persists TabPadding and
        /// TabSize only when these return true, and the Reset methods restore the defaults.
        /// </summary>
        private Boolean ShouldSerializeTabPadding()
        {
            return !tabPadding.Equals(this.DefaultTabPadding);
        }

        private Boolean ShouldSerializeTabSize()
        {
            return !tabSize.Equals(this.DefaultTabSize); 
        }


        #endregion

        #region Protected Architecture

        protected override void InitializeCanvas()
        {
            base.InitializeCanvas();

            // Tab regions
            this.tabRegions = new Canva();
            this.tabRegions.Style = CanvaStyle.RedrawOnBoundsChanged;
            // Leaving the whole strip hides the tooltip that a tab showed on mouse enter.
            this.tabRegions.MouseLeave += new MouseEventHandler(TabButtonRegion_MouseLeave);
            Children.Add(this.tabRegions);
        }

        protected override void InitializeClientBounds(ref Rectangle rect)
        {
            base.InitializeClientBounds(ref rect);
            rect.Y += 1; // Margin top of the canva tab region
            // The client area starts after the tab strip. With the default 54-pixel tab width, a
            // rect at X 0 and 300 wide becomes X 54 and 246 wide. The strip itself spans the
            // canva's full height at the left.
            rect.X += this.tabSize.Width;
            rect.Width -= this.tabSize.Width;
            this.tabRegions.Bounds = new Rectangle(0, 0, this.tabSize.Width, this.Height);
        }

        protected override void InitializeNonClientBounds(Rectangle rect)
        {
            base.InitializeNonClientBounds(rect);
            // Tab positions are recomputed whenever the non-client layout changes.
            CalculateTabBounds();
        }

        protected override void OnPaintBorders(Graphics graphics)
        {
            // Nothing is drawn unless a border color is set.
            if(this.BorderColor != Color.Empty)
            {
                Canva selectedCanva = this.tabRegions.Children[this.selectedTabIndex];
                // If the selected tab lookup gives null, an empty rectangle at the strip's
                // location is used, and the selected-tab edges are skipped.
                Rectangle selectedTabRectSave = selectedCanva != null ? selectedCanva.Bounds : new Rectangle(this.tabRegions.Location, new Size());
                Canva topCanva = this.tabRegions.Children.LastChild;
                Rectangle lastTabRectSave = topCanva != null ? topCanva.Bounds : new Rectangle(this.tabRegions.Location, new Size()); ;
                // The selected tab's right edge is drawn above and below it, but left open between
                // its top and 4 pixels above its bottom, so the tab joins the content area. The
                // lower segment runs down to the bottom of the last tab.
                if(selectedTabRectSave.Size != Size.Empty)
                {
                    // Close border of selected tab
                    Point a = new Point(selectedTabRectSave.Right, this.DisplayRectangle.Top - 1);
                    Point b = new Point(selectedTabRectSave.Right, selectedTabRectSave.Top);
                    Point c = new Point(selectedTabRectSave.Right, selectedCanva.Bottom - 4);// Corner angle
                    Point d = new Point(selectedTabRectSave.Right, lastTabRectSave.Bottom);
                    using(Pen pen = new Pen(this.BorderColor))
                    {
                        graphics.DrawLine(pen, a, b);
                        graphics.DrawLine(pen, c, d);
                    }

                }

                //top border, left - to + right with gradient brush 
                Point e = new Point(this.DisplayRectangle.Left, this.DisplayRectangle.Top - 1);
                // The top border runs across the display area one pixel above it, fading from the
                // border color to transparent toward the right.
                Point f = new Point(this.DisplayRectangle.Right, this.DisplayRectangle.Top - 1);
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(e.X - 1, e.Y), new Point(f.X + 1, f.Y), this.BorderColor, Color.Transparent))
                using (Pen pen = new Pen(brush))
                {
                    graphics.DrawLine(pen, e, f);
                }

                // bottom border, right - to left + with gradient brush
                Point g = new Point(lastTabRectSave.Right, lastTabRectSave.Bottom - 4);// Corner angle
                // This edge is vertical, on the strip's right side. It runs from 4 pixels above
                // the last tab's bottom down to the display bottom, fading out downward.
                Point h = new Point(lastTabRectSave.Right, DisplayRectangle.Bottom);
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(g.X, g.Y - 1), new Point(h.X, h.Y + 1), this.BorderColor, Color.Transparent))
                using (Pen pen = new Pen(brush))
                {
                    graphics.DrawLine(pen, g, h);
                }
            }
        }

        protected override void OnItemDragged(CompositeEventArgs e)
        {
            // All drop overlays are placed over their tabs and enabled before the base raises the
            // drag, so the tabs can receive drops during it.
            foreach (DragDropCanva dragDropCanva in this.dragDropCanvas)
            {
                dragDropCanva.Activate();
            }
            base.OnItemDragged(e);
        }

        protected override void OnDragDropOwnerQueryContinueDrag(Control dragDropOwner, QueryContinueDragEventArgs e)
        {
            // Any action other than Continue, that is a drop or a cancel, ends the drag, so every
            // overlay is disabled again.
            if (e.Action != DragAction.Continue)
            {
                foreach (DragDropCanva dragDropCanva in this.dragDropCanvas)
                {
                    dragDropCanva.DeActivate();
                }
            }
            base.OnDragDropOwnerQueryContinueDrag(dragDropOwner, e);
        }

        protected virtual void OnSelectedTabIndexChanged(EventArgs e)
        {
            if (this.SelectedTabIndexChanged != null) this.SelectedTabIndexChanged(this, e);
        }

        protected virtual void OnMapRequested(CompositeMapEventArgs e)
        {
            if (this.MapRequested != null)
            {
                this.MapRequested(this, e);
            }
        }

        #endregion

        #region Private Architecture

        private void CalculateTabBounds()
        {
            // Despite its name, this running value is a vertical offset. Each tab moves down by
            // the tab height minus the bottom padding minus one, so neighbours overlap. With the
            // defaults, 54 - 6 - 1 = 47, which puts tabs at Y 0, 47 and 94.
            Int32 x = 0;
            for (int i = 0; i < this.tabRegions.Children.Count; i++)
            {
                this.tabRegions.Children[i].Location = new Point(0, x);
                x += tabSize.Height - tabPadding.Bottom - 1;
            }
        }

        #endregion

        #region Tab region management

        public Int32 AddTab(Ixdario.Business.Composite composite, System.Drawing.Image image)
        {
         
            // The shorter overloads all funnel into the four-argument form; by default there is no
            // custom mouse-up handler and no drop overlay.
            return AddTab(composite, image, null, false);
        }

        public Int32 AddTab(Ixdario.Business.Composite composite, System.Drawing.Image image, Boolean allowDrop)
        {

            return AddTab(composite, image, null, allowDrop);
        }

        public Int32 AddTab(Ixdario.Business.Composite composite, System.Drawing.Image image, MouseEventHandler overloadMouseUp)
        {

            return AddTab(composite, image, overloadMouseUp, false);
        }

        public Int32 AddTab(Ixdario.Business.Composite composite, System.Drawing.Image image, MouseEventHandler overloadMouseUp, Boolean allowDrop)
        {

            // Tab button instance
            MultistateCanva buttonCanva = new MultistateCanva();
            buttonCanva.IconStateImage = image;
            // A supplied handler replaces the default one, which selects the tab and shows its
            // content.
            buttonCanva.MouseUp += overloadMouseUp ?? new MouseEventHandler(TabButton_MouseUp);
            buttonCanva.Paint += new PaintEventHandler(TabButton_Paint);
            buttonCanva.MouseEnter += new MouseEventHandler(TabButton_MouseEnter);
            // Padding and size are copied from the current TabPadding and TabSize at this moment.
            buttonCanva.Padding = this.tabPadding;
            buttonCanva.Size = this.tabSize;
            // Selection, tooltips, drops and the Uid search in SetSelectedTab all read the
            // Composite from this Tag.
            buttonCanva.Tag = composite;

            Int32 index = -1;
            // Add to the control collection
            lock (this.tabRegions)
            {
                if (allowDrop)
                {

                    // The overlay is owned by the first owner found from here and targets this
                    // button. Its bounds are taken from the button only when Activate runs.
                    DragDropCanva dragDropCanva = new DragDropCanva(this.Container);
                    dragDropCanva.Owner = this.FindFirstOwner();
                    dragDropCanva.DragOver += new DragEventHandler(TabButtonDropCanva_DragOver);
                    dragDropCanva.DragDrop += new DragEventHandler(TabButtonDropCanva_DragDrop);
                    dragDropCanva.DragLeave += new EventHandler(TabButtonDropCanva_DragLeave);
                    dragDropCanva.Target = buttonCanva;
                    this.dragDropCanvas.Add(dragDropCanva);
                }
                this.tabRegions.Children.Add(buttonCanva);
                // The returned index is the tab's position in the strip, the same index
                // SetSelectedTab takes.
                index = this.tabRegions.Children.Count - 1;
            }


            // Calcul the next tab bounds
            CalculateTabBounds();

            return index;
        }

        public void RefreshDisplaying(Ixdario.Business.Composite composite)
        {
            // Only an object with the same Uid as the displayed Composite replaces it; updates to
            // other composites leave the display alone.
            if (composite != null && this.Composite != null)
            {
                if(composite.Uid == this.Composite.Uid)
                {
                    this.Composite = composite;
                }
            }
        }

        public Boolean SetSelectedTab(Ixdario.Business.Composite c, Boolean displayContent)
        {
            Int32 index = -1;
            // Linear search by Uid over the tab tags. If nothing matches, the index stays -1 and
            // the other overload returns false.
            for (int i = 0; i < this.tabRegions.Children.Count; i++)
            {
                Ixdario.Business.Composite item = (Ixdario.Business.Composite)this.tabRegions.Children[i].Tag;
                if (item.Uid == c.Uid)
                {
                    index = i;
                    break;
                }
            }
            return SetSelectedTab(index, displayContent);
        }

        public Boolean SetSelectedTab(Int32 index, Boolean displayContent)
        {
            // An out-of-range index, including -1, selects nothing and raises no event.
            if (index < 0 || index >= this.tabRegions.Children.Count)
            {
                return false;
            }

            SelectedTabEventArgs e = new SelectedTabEventArgs(this.tabRegions.Children[index].Tag as Ixdario.Business.Composite);
            if (this.SelectedTabIndexChanging != null) this.SelectedTabIndexChanging(this, e);
            if (!e.Cancel)
            {
                this.selectedTabIndex = index;
                // Bringing tabs to front from last to first leaves the first tab on top of the
                // overlapping stack, with each tab over the one below it. The selected tab is then
                // raised above all of them.
                for (int i = this.tabRegions.Children.Count - 1; i >= 0; i--)
                {
                    this.tabRegions.Children[i].BringToFront();
                }
                Canva selectedCanva = this.tabRegions.Children[index];
                selectedCanva.BringToFront();

                // With displayContent false, only the tab changes and the shown Composite stays.
                if (displayContent)
                {
                    this.Composite = selectedCanva.Tag as Ixdario.Business.Composite;
                }

                // Raised even when the index did not change; TabButton_MouseUp checks for that
                // before calling.
                this.OnSelectedTabIndexChanged(EventArgs.Empty);
            }

            // True when the selection was applied, false when a handler cancelled it.
            return !e.Cancel;
        }

        public void ClearTabs()
        {
            // Removes the buttons, disposes every drop overlay and clears the selection index; the
            // displayed Composite is left as it is.
            this.tabRegions.Children.Clear();
            foreach (DragDropCanva dragDropCanva in this.dragDropCanvas)
                dragDropCanva.Dispose();
            this.dragDropCanvas.Clear();
            this.selectedTabIndex = -1;
        }

        private void TabButton_MouseUp(object sender, MouseEventArgs e)
        {
            Canva canva = (Canva)sender;
            Int32 index = this.tabRegions.Children.IndexOf(canva);
            // Clicking the tab that is already selected does nothing.
            if (this.SelectedTabIndex != index)
            {
                SetSelectedTab(index, true);
            }
        }

        private void TabButton_Paint(object sender, PaintEventArgs e)
        {
            MultistateCanva multistateCanva = (MultistateCanva)sender;
            Int32 index = this.tabRegions.Children.IndexOf(multistateCanva);

            Rectangle rect = new Rectangle(1, this.DisplayRectangle.Top - 1, multistateCanva.Width, multistateCanva.Height);
            // Frame 0 of the tab image map draws the selected tab and frame 1 draws every other
            // tab. The index is looked up on each paint, so the drawing follows selection changes.
            // The image sits at X 1, one pixel above the top of the display area.
            this.tabImageMap.DrawImage(e.Graphics, (index == this.SelectedTabIndex) ? 0 : 1, rect, ImageLayout.None);
        }

        #endregion

        #region Events handler

        private void TabButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Canva canva = sender as Canva;
            Ixdario.Business.Composite c = canva.Tag as Ixdario.Business.Composite;
            // Shows the tab's Composite title as a tooltip, or hides the tooltip when there is no
            // title.
            if (c != null && !string.IsNullOrEmpty(c.Title))
            {
                this.ShowToolTip(c.Title);
            }
            else
            {
                this.HideToolTip();
            }
        }



        private void TabButtonRegion_MouseLeave(object sender, MouseEventArgs e)
        {
            this.HideToolTip();
        }

        private void TabButtonDropCanva_DragDrop(object sender, DragEventArgs e)
        {
            DragDropCanva dragDropCanva = sender as DragDropCanva;
            // Only a Composite dropped with the Copy effect, which DragOver sets, is accepted.
            if (e.Data.GetDataPresent(typeof(Ixdario.Business.Composite)) && e.Effect == DragDropEffects.Copy)
            {
                Ixdario.Business.Composite source = (Ixdario.Business.Composite)e.Data.GetData(typeof(Ixdario.Business.Composite));
                Ixdario.Business.Composite target = (Ixdario.Business.Composite)dragDropCanva.Target.Tag;
                if(source != null && target != null)
                {
                    // MapRequested is raised first, so handlers can act on the pair before the
                    // target tab is selected and its content displayed.
                    this.OnMapRequested(new CompositeMapEventArgs(source, target));
                    this.SetSelectedTab(target, true);
                }
            }
        }

        private void TabButtonDropCanva_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Ixdario.Business.Composite)))
            {
                // Setting Copy here is what lets the drop through, because the overlay resets the
                // effect to None before each DragOver.
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void TabButtonDropCanva_DragLeave(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
