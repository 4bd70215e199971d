/*
 * Canva that reports drags. OnMouseDown records the press point and the control's bounds at that
 * moment. While the Checked state is set, each mouse move raises MouseDrag with those saved bounds
 * and the pointer's offset from the press point, and skips the base move handling. OnMouseUp
 * clears the press point.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public class MouveableCanva : Canva
    {
        #region Events
        public event EventHandler<MouseDragEventArgs> MouseDrag;
        #endregion

        #region Ctor

        public MouveableCanva()
        {
            this.Style = CanvaStyle.RedrawOnBoundsChanged | CanvaStyle.RedrawOnMouseEvents;
        }

        #endregion

        #region Overrides
        protected override void OnMouseDown(MouseEventArgs e)
        {            
            this.mouseDownLocation = e.Location;
            this.mouseDownBounds = this.Bounds;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.mouseDownLocation = Point.Empty;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Test(CanvaState.Checked))
            {
                // The offset is measured from the press point. A press at (10, 5) followed by a
                // move to (25, 8) gives (15, 3).
                Point newLocation = new Point(
                e.X - this.mouseDownLocation.X,
               e.Y - this.mouseDownLocation.Y);

                OnMouseDrag(new MouseDragEventArgs(this.mouseDownBounds, newLocation));
            }
            else { base.OnMouseMove(e); }
        }
        #endregion

        protected virtual void OnMouseDrag(MouseDragEventArgs e)
        {
            if (this.MouseDrag != null) this.MouseDrag(this, e);
        }

        #region Privates
        private Point mouseDownLocation;
        private Rectangle mouseDownBounds;
        #endregion
    }
}
