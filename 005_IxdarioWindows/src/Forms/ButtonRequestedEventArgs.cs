/*
 * Event data that carries the MultistateCanva a button request is about; the canvas can be passed
 * to the constructor or set later through Button.
 */
using System;

namespace Ixdario.Windows.Forms
{
    public class ButtonRequestedEventArgs : EventArgs
    {
        private MultistateCanva button;

        public MultistateCanva Button
        {
            get { return button; }
            set { button = value; }
        }

        public ButtonRequestedEventArgs() : base() { }

        public ButtonRequestedEventArgs(MultistateCanva button) : base() 
        {
            this.button = button;
        }
    }
}
