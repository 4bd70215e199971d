/*
 * The add-on's plug-ins: what the conversation bar shows of each and asks of it. PluginBase is the
 * base of the plug-ins that the catalog describes; the program makes one for each conversation
 * window.
 */
using System;
using System.Drawing;
using Ixdario.Windows.Forms;
using Ixdario.Workflow.Adapters;

namespace Ixdario.Workflow.Plugins
{
    [Flags]
    public enum PluginBehaviour
    {
        None = 0,
        BarNotVisible = 1,
        NoControl = 2,
    }

    public class PluginDisplayInfo
    {
        private string description;
        private Image toolBarButtonImage;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>The toolbar button, a strip of five states side by side.</summary>
        public Image ToolBarButtonImage
        {
            get { return toolBarButtonImage; }
            set { toolBarButtonImage = value; }
        }
    }

    public interface IPlugin
    {
        bool CanInvoke { get; }
        PluginBehaviour Behaviour { get; }
        PluginDisplayInfo DisplayInfo { get; }
        bool Enabled { get; }
        event EventHandler EnabledChanged;
        event EventHandler ControlShowingRequested;
        void Invoke();
        ConversationWindowBase ConversationWindow { get; }
    }

    public abstract class PluginBase : IPlugin
    {
        private PluginDisplayInfo displayInfo;
        private ConversationWindowBase conversationWindow;
        private bool enabled = true;

        public event EventHandler EnabledChanged;
        public event EventHandler ControlShowingRequested;

        public PluginDisplayInfo DisplayInfo
        {
            get { return displayInfo; }
            protected set { displayInfo = value; }
        }

        public ConversationWindowBase ConversationWindow
        {
            get { return conversationWindow; }
            set { conversationWindow = value; }
        }

        public virtual bool CanInvoke
        {
            get { return true; }
        }

        public virtual PluginBehaviour Behaviour
        {
            get { return PluginBehaviour.None; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The control that the plug-in shows, null for a NoControl plug-in.</summary>
        public virtual PluginControl Control
        {
            get { return null; }
        }

        public virtual void Invoke()
        {
        }

        /// <summary>Asks the bar to show this plug-in's control.</summary>
        protected void RequestControlShowing()
        {
            if (ControlShowingRequested != null)
                ControlShowingRequested(this, EventArgs.Empty);
        }
    }
}
