/*
 * Event data that carries one Canva, the child passed to the child added and removed handlers.
 */
using System;

namespace Ixdario.Windows.Forms
{
    public class CanvaEventArgs: EventArgs
    {
        public Canva Canva;
       
        public CanvaEventArgs(Canva c)
        {
            this.Canva = c;
        }
    }
}
