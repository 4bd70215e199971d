/*
 * The program's adapter over a conversation window that the messenger hands
 * (IMSNMessengerConversationWnd): the registered bar window stands against its right edge, as
 * high as the conversation window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.ExternalApi.Wlm;

namespace Ixdario.Workflow.Adapters
{
    public class MessengerConversationWindow : ConversationWindowBase
    {
        /// <summary>
        /// InterProcessController compares this object by reference, through Is, to match a
        /// destroyed window to its adapter.
        /// </summary>
        private readonly IMSNMessengerConversationWnd window;
        /// <summary>
        /// The form last placed beside the window, or null after a release or when the handle was
        /// not a form.
        /// </summary>
        private Form registered;

        public MessengerConversationWindow(IMSNMessengerConversationWnd window)
        {
            this.window = window;
        }

        public override bool IsTabbed
        {
            get { return false; }
        }

        public override bool IsWindow
        {
            get { return !window.IsClosed; }
        }

        internal bool Is(object messengerWindow)
        {
            return ReferenceEquals(window, messengerWindow);
        }

        public override void RegisterWindow(IntPtr handle, RegisterWindowFlags flags)
        {
            // A release only forgets the form; the form itself is neither moved nor closed.
            if (flags == RegisterWindowFlags.None)
            {
                registered = null;
                return;
            }

            // Control.FromHandle finds only controls of this process, so any other handle leaves
            // nothing registered.
            registered = Control.FromHandle(handle) as Form;
            if (registered == null)
                return;
            // Puts the form's left edge on the conversation window's right edge, with the same top
            // and height, and keeps the form's own width.
            registered.Bounds = new Rectangle(window.Left + window.Width, window.Top, registered.Width, window.Height);
            if ((flags & RegisterWindowFlags.MoveToForeground) == RegisterWindowFlags.MoveToForeground)
                registered.BringToFront();
        }

        public override void Activate()
        {
            window.Show();
        }

        public override string ToString()
        {
            return string.Format("Conversation window {0} at {1},{2}", window.HWND, window.Left, window.Top);
        }
    }
}
