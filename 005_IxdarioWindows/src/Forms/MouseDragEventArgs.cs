using System;
using System.Drawing;

namespace Ixdario.Windows.Forms
{
    public class MouseDragEventArgs : EventArgs
    {
        /// <summary>
        /// The bounds of the dragged control when mousedown occurred.
        /// </summary>
        public Rectangle OriginalBounds;

        /// <summary>
        /// The distance between the mousedown location on the control and the current mouse location.
        /// </summary>
        public Point Offset;

        public MouseDragEventArgs(Rectangle bounds, Point offset)
        {
            this.OriginalBounds = bounds;
            this.Offset = offset;
        }
    }
}
