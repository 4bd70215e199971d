/*
 * Implements a strip that lines its children up one after another, horizontally or vertically,
 * Interspace pixels apart, and resizes itself to fit them. Adding or removing a child, or a layout
 * pass, runs CalculateChildrenBounds. It places the children, sets the strip's length to the far
 * edge of the last child and, when anchored right or bottom, moves the strip so that edge stays
 * put. Each child's mouse enter and leave show or hide its ToolTipText on the first owner control
 * through the shared ToolTip.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public class ToolStripCanva : Canva
    {
        private int interspace;
        private ToolTip tooltip;
        private Orientation orientation;
        private AnchorStyles anchor;

        public int Interspace
        {
            get { return interspace; }
            set { interspace = value; }
        }

        public AnchorStyles Anchor
        {
            get { return anchor; }
            set { anchor = value; }
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public ToolTip ToolTip
        {
            get { return tooltip; }
            set { tooltip = value; }
        }

        public ToolStripCanva()
        {
            Style = CanvaStyle.RedrawOnBoundsChanged;
        }

        public ToolStripCanva(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }

        protected override void OnChildAdded(CanvaEventArgs e)
        {
            base.OnChildAdded(e);
            Canva child = e.Canva;
            // Each child is stretched across the strip's thickness; its length along the strip is
            // kept.
            if(orientation == Orientation.Horizontal) child.Height = Height;
            else child.Width = Width;
            
            child.MouseEnter += new MouseEventHandler(Child_MouseEnter);
            child.MouseLeave += new MouseEventHandler(Child_MouseLeave);
            CalculateChildrenBounds();
        }

        protected override void OnChildRemoved(CanvaEventArgs e)
        {
            base.OnChildRemoved(e);
            // Fresh delegates still unsubscribe, since delegates compare equal by target and
            // method.
            e.Canva.MouseEnter -= new MouseEventHandler(Child_MouseEnter);
            e.Canva.MouseLeave -= new MouseEventHandler(Child_MouseLeave);
            CalculateChildrenBounds();
        }

        protected override void PerformeLayout()
        {
            // Children are positioned and the strip resized before the base layout runs.
            CalculateChildrenBounds();
            base.PerformeLayout();
        }
        #region Private

        protected void ShowToolTip(string text)
        {
            if (tooltip != null && !string.IsNullOrEmpty(text))
            {
                // Clearing first leaves only this text attached to the owner control.
                tooltip.RemoveAll();
                tooltip.SetToolTip(FindFirstOwner(), text);
            }
        }

        protected void HideToolTip()
        {
            if (tooltip != null)
            {
                tooltip.Hide(FindFirstOwner());
                tooltip.RemoveAll();
            }
        }

        private void CalculateChildrenBounds()
        {
            // Skipped while layout is suspended; nothing is recalculated until a later add, remove
            // or layout pass.
            if(!IsLayoutSuspended)
            {
                Size oldSize = Size, newSize = Size;
                Point oldLocation = Location;
                Point orgIncrement = Point.Empty;
                for (int i = 0; i < Children.Count; i++)
                {
                    Canva child = Children[i];
                    // Example: Interspace 4 and widths 20 and 30 place the children at X 0 and 24
                    // and give the strip width 54.
                    child.Location = orgIncrement;
                    if (orientation == Orientation.Horizontal)
                    {
                        orgIncrement = new Point(child.Right + interspace, 0);
                        newSize = new Size(child.Right, Height);
                    }
                    else
                    {
                        orgIncrement = new Point(0, child.Bottom + interspace);
                        newSize = new Size(Width, child.Bottom);
                    }
                }
                // The length ends at the last child's far edge, without a trailing interspace;
                // with no children newSize stays equal to the current size.
                if (Size != newSize) Size = newSize;

                if ((anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    // Anchored right, growing from width 40 to 54 moves X left by 14 so the right
                    // edge stays fixed.
                    oldLocation.Offset((oldSize.Width - Width), 0);
                }

                if ((anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                {
                    oldLocation.Offset(0, (oldSize.Height - Height));
                }

                if (Location != oldLocation) Location = oldLocation;
            }
        }

        #endregion

        #region Virtual

        #endregion

        #region Events

        private void Child_MouseEnter(object sender, MouseEventArgs e)
        {
            Canva child = sender as Canva;
            // Handlers are attached only to Canva children, so the cast yields the child that
            // raised the event.
            ShowToolTip(child.ToolTipText);
        }

        private void Child_MouseLeave(object sender, MouseEventArgs e)
        {
            HideToolTip();
        }

        private void ToolStripCanva_MouseLeave(object sender, MouseEventArgs e)
        {
            
        }

        #endregion
    }
}
