/*
 * Carries a proposed bounds rectangle that a handler can reject through the inherited Cancel flag.
 */
using System.Drawing;
using System.ComponentModel;

namespace Ixdario.Windows.Forms
{
    public class PreviewBoundsChangedEventArgs : CancelEventArgs
    {
        public Rectangle Bounds;
        
        public PreviewBoundsChangedEventArgs(Rectangle bounds)
        {
            this.Bounds = bounds;
        }
    }
}
