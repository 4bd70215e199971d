/*
 * Stacks child canvases as equal-height rows of a vertical list and reports mouse activity on each
 * row as item events. Changing the child height, the margin, ContentBounds or the canva's own
 * bounds reruns PerformeLayout. That call places every child, recomputes the content size, raises
 * ContentBoundsChanged and repaints. Children get mouse handlers when added and lose them when
 * removed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Ixdario.Windows.Forms
{
    public class ListBoxCanva : Canva
    {
        private int childHeight;
        private Rectangle contentBounds;
        private Padding childMargin;

        /// <summary>
        /// Rows span the full width less the left and right margins, so a width of 100 with margin
        /// 1 gives rows 98 wide.
        /// </summary>
        private Size ChildSize { get { return new Size(Width - childMargin.Horizontal, childHeight); } }

        public int ChildHeight { get { return childHeight; } set { childHeight = value; PerformeLayout(); } }

        public Padding ChildMargin
        {
            get { return childMargin; }
            set
            {
                childMargin = value;
                PerformeLayout();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle ContentBounds
        {
            get { return contentBounds; }
            set
            {
                contentBounds = value;
                PerformeLayout();
            }
        }
        
        #region DefaultValue
        protected virtual int DefaultChildHeight{ get { return 10; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeChildHeight() { return !ChildHeight.Equals(DefaultChildHeight); }

        private void ResetChildHeight() { ChildHeight = DefaultChildHeight; }




        protected virtual Padding DefaultChildMargin { get { return new Padding(1); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeChildMargin() { return !ChildMargin.Equals(DefaultChildMargin); }
        private void ResetChildMargin() { ChildMargin = DefaultChildMargin; }
        #endregion

        public ListBoxCanva() 
        {
            Style = CanvaStyle.None;
            // Goes through the property, so setting the default height of 10 also runs a first
            // layout.
            ResetChildHeight();
        }

        public ListBoxCanva(IContainer container):this()
        {
            container.Add(this);
        }

        public event EventHandler ContentBoundsChanged;
        public event MouseEventHandler ItemMouseEnter;
        public event MouseEventHandler ItemMouseLeave;
        public event MouseEventHandler ItemMouseClick;

        protected override void PerformeLayout()
        {
            if (!IsLayoutSuspended)
            {
                Size chs = ChildSize;
                // Converts the content origin into this canva's own coordinates. After a bounds
                // change it equals Location, so the first row starts at the margin, for example
                // (1, 1).
                int x = contentBounds.X - X + childMargin.Left;
                int y = contentBounds.Y - Y + childMargin.Top;
                // The row pitch is the row height plus the top margin. With height 10 and margin
                // 1, rows start at y 1, 12 and 23.
                int dy = chs.Height + childMargin.Top;

                for (int i = 0; i < Children.Count; i++)
                {
                    Children[i].Bounds = new Rectangle(new Point(x, y), chs);
                    y += dy;
                }

                // The height runs from the content top to just past the last row. With three such
                // rows y ends at 34, so the content is 34 high; with no children it is only the
                // top margin.
                contentBounds.Size = new Size(Width, y - (contentBounds.Y - Y));

                OnContentBoundsChanged(new EventArgs());

                Invalidate();
            }
        }

        protected override void OnBoundsChanged(EventArgs e)
        {
            // This runs before the base call and the layout, so rows are placed from the new
            // location and any offset set through ContentBounds is dropped.
            contentBounds.Location = Location;

            base.OnBoundsChanged(e);

            PerformeLayout();
        }

        protected override void OnChildAdded(CanvaEventArgs e)
        {
            base.OnChildAdded(e);

            // Each child's mouse events are rerouted to the item events. OnChildRemoved detaches
            // the same handlers, which works because delegates to the same method and instance
            // compare equal.
            e.Canva.MouseEnter += new MouseEventHandler(child_MouseEnter);
            e.Canva.MouseLeave += new MouseEventHandler(child_MouseLeave);
            e.Canva.MouseUp += new MouseEventHandler(child_MouseUp);
        }

        protected override void OnChildRemoved(CanvaEventArgs e)
        {
            e.Canva.MouseEnter -= new MouseEventHandler(child_MouseEnter);
            e.Canva.MouseLeave -= new MouseEventHandler(child_MouseLeave);
            e.Canva.MouseUp -= new MouseEventHandler(child_MouseUp);
        }

        protected virtual void OnContentBoundsChanged(EventArgs e)
        {
            if (ContentBoundsChanged != null) ContentBoundsChanged(this, e);
        }

        protected virtual void OnItemMouseLeave(Canva canva, MouseEventArgs e)
        {
            if (ItemMouseLeave != null) ItemMouseLeave(canva, e);
        }

        protected virtual void OnItemMouseEnter(Canva canva, MouseEventArgs e)
        {
            if (ItemMouseEnter != null) ItemMouseEnter(canva, e);
        }

        protected virtual void OnItemMouseClick(Canva canva, MouseEventArgs e)
        {
            if (ItemMouseClick != null) ItemMouseClick(canva, e);
        }

        private void child_MouseEnter(object sender, MouseEventArgs e)
        {
            // The child that raised the event is passed on as the sender of the item event. It
            // becomes null if that sender is not a Canva.
            OnItemMouseEnter(sender as Canva, e);
        }

        private void child_MouseLeave(object sender, MouseEventArgs e)
        {
            OnItemMouseLeave(sender as Canva, e);
        }

        private void child_MouseUp(object sender, MouseEventArgs e)
        {
            OnItemMouseClick(sender as Canva, e);
        }
    }
}
