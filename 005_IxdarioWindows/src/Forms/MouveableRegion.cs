/*
 * Adds dragging to a state-image region. Mouse down records the pointer location and the region
 * bounds. While the region is in Checked state, mouse moves raise MouseDrag with those bounds and
 * the distance moved since mouse down, instead of reaching the base handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public class MouveableRegion : ControlRegion
    {
        private Point mouseDownLocation;
        private Rectangle mouseDownBounds;

        public event EventHandler<MouseDragEventArgs> MouseDrag;

        public MouveableRegion(string key, Control owner) : base(key, owner) { }

        ~MouveableRegion()
        {
            Dispose(false);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            this.mouseDownLocation = e.Location;
            this.mouseDownBounds = this.Bounds;

            base.OnMouseDown(e);
        }


        public override void OnMouseUp(MouseEventArgs e)
        {
            this.mouseDownLocation = Point.Empty;

            base.OnMouseUp(e);
        }

        public override void OnMouseMouve(MouseEventArgs e)
        {
            if ((this.State & ControlRegionState.Checked) == ControlRegionState.Checked)
            {
                // With mouse down at (10, 10) and the pointer now at (25, 14), the offset is (15,
                // 4), measured against the bounds captured at mouse down.
                Point offset = new Point(e.X - this.mouseDownLocation.X, e.Y - this.mouseDownLocation.Y);
                this.OnMouseDrag(new MouseDragEventArgs(this.mouseDownBounds, offset));
            }
            else
            {
                base.OnMouseMouve(e);
            }
        }

        public virtual void OnMouseDrag(MouseDragEventArgs e)
        {
            if (MouseDrag != null)
            {
                this.MouseDrag(this, e);
            }
        }
    }
}
