/*
 * STAND-IN for the messenger host program: its windows. The messenger window's button opens a
 * conversation window, a Form that is the messenger's IMSNMessengerConversationWnd; the advised
 * sinks hear OnIMWindowCreated when it opens and OnIMWindowDestroyed when it closes.
 * WindowedStandInMessenger shows the messenger window as soon as it is made, for the program to
 * use (the MessengerType setting names it).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.ExternalApi.Wlm;

namespace Stubs.Messenger
{
    public partial class StandInMessenger
    {
        int conversationCount;

        /// <summary>Opens a conversation window and tells the sinks; its closing ends the conversation.</summary>
        public StandInConversationWindow OpenConversation()
        {
            StandInConversationWindow window = new StandInConversationWindow("Conversation " + (++conversationCount));
            window.FormClosed += (s, e) => RaiseMessengerEvent(sink => sink.OnIMWindowDestroyed(window));
            window.Show();
            RaiseMessengerEvent(sink => sink.OnIMWindowCreated(window));
            return window;
        }
    }

    public class WindowedStandInMessenger : StandInMessenger
    {
        public WindowedStandInMessenger()
        {
            Form window = new Form { Text = "Stand-in messenger", ClientSize = new Size(220, 60), StartPosition = FormStartPosition.Manual, Location = new Point(10, 10) };
            Button open = new Button { Text = "New conversation", Bounds = new Rectangle(20, 15, 180, 30) };
            open.Click += (s, e) => OpenConversation();
            window.Controls.Add(open);
            window.Show();
        }
    }

    public class StandInConversationWindow : Form, IMSNMessengerConversationWnd
    {
        readonly TextBox history;

        public StandInConversationWindow(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.Manual;
            Bounds = new Rectangle(260, 100, 360, 400);
            history = new TextBox { Multiline = true, Dock = DockStyle.Fill, ReadOnly = true };
            Button close = new Button { Text = "Close", Dock = DockStyle.Bottom };
            close.Click += (s, e) => Close();
            Controls.Add(history);
            Controls.Add(close);
        }

        public int HWND { get { return Handle.ToInt32(); } }

        public bool IsClosed { get { return IsDisposed; } }

        public object Contacts { get { return null; } }

        public string History { get { return history.Text; } }

        public void AddContact(object vContact)
        {
            history.AppendText(vContact + " joined." + Environment.NewLine);
        }

        object IMSNMessengerWindow.this[MWINDOWPROPERTY ePropType]
        {
            get { return null; }
            set { }
        }

        object IMSNMessengerConversationWnd.this[MWINDOWPROPERTY ePropType]
        {
            get { return null; }
            set { }
        }
    }
}
