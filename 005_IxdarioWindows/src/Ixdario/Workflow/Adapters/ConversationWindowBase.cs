/*
 * A conversation window of the messenger as the program sees it: the plug-ins made for it, the
 * bar window registered beside it, and what the program may ask of the window.
 */
using System;
using System.Collections.Generic;
using Ixdario.Workflow.Plugins;

namespace Ixdario.Workflow.Adapters
{
    [Flags]
    public enum RegisterWindowFlags
    {
        None = 0,
        InviteFile = 1,
        Plugins = 2,
        MoveToForeground = 4,
    }

    public abstract class ConversationWindowBase : IDisposable
    {
        private readonly List<IPlugin> plugins = new List<IPlugin>();
        private object userData;

        public object UserData
        {
            get { return userData; }
            set { userData = value; }
        }

        public IList<IPlugin> Plugins
        {
            get { return plugins; }
        }

        public abstract bool IsTabbed { get; }

        /// <summary>False once the conversation window is gone.</summary>
        public abstract bool IsWindow { get; }

        /// <summary>Places the window of that handle beside the conversation window; None releases it.</summary>
        public abstract void RegisterWindow(IntPtr handle, RegisterWindowFlags flags);

        public abstract void Activate();

        public virtual void Dispose()
        {
            foreach (IPlugin plugin in plugins)
            {
                IDisposable disposable = plugin as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            plugins.Clear();
        }
    }
}
