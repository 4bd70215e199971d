/*
 * STAND-IN plug-ins: no plug-in is in these files, the catalog only describes them (PluginInfo
 * composites whose Type property names these classes). ContentPlugin shows a PluginControl that
 * lists the member's content; ActionPlugin has no control and counts the times
 * it is invoked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.Plugins;

namespace Stubs.Plugins
{
    public class ContentPlugin : PluginBase
    {
        PluginControl control;

        public ContentPlugin()
        {
            DisplayInfo = new PluginDisplayInfo { Description = "My content", ToolBarButtonImage = Strip(Color.SeaGreen) };
        }

        public override PluginControl Control
        {
            get
            {
                if (control == null || control.IsDisposed)
                {
                    control = new PluginControl { Plugin = this, Size = new Size(240, 200), Text = DisplayInfo.Description };
                    ListBox list = new ListBox { Dock = DockStyle.Fill };
                    control.Controls.Add(list);
                    if (MemberController.Instance.Member != null)
                        foreach (Composite set in MemberController.Instance.Member.Children)
                            foreach (Composite item in set.Children)
                                list.Items.Add(set.Title + ": " + item.Title);
                }
                return control;
            }
        }

        /// <summary>A toolbar button strip of five states, lighter when highlighted, grey when disabled.</summary>
        internal static Bitmap Strip(Color colour)
        {
            Color[] states = { colour, ControlPaint.Light(colour), colour, ControlPaint.Dark(colour), Color.Gray };
            Bitmap bitmap = new Bitmap(24 * states.Length, 24);
            using (Graphics g = Graphics.FromImage(bitmap))
                for (int i = 0; i < states.Length; i++)
                    using (Brush b = new SolidBrush(states[i]))
                        g.FillEllipse(b, i * 24 + 2, 2, 20, 20);
            return bitmap;
        }
    }

    public class ActionPlugin : PluginBase
    {
        int invocations;

        public ActionPlugin()
        {
            DisplayInfo = new PluginDisplayInfo { Description = "Nudge", ToolBarButtonImage = ContentPlugin.Strip(Color.DarkOrange) };
        }

        public override PluginBehaviour Behaviour
        {
            get { return PluginBehaviour.NoControl; }
        }

        public int Invocations
        {
            get { return invocations; }
        }

        public override void Invoke()
        {
            invocations++;
            Ixdario.IxdarioContext.TraceInfo("{0} invoked for {1}", DisplayInfo.Description, ConversationWindow);
        }
    }
}
