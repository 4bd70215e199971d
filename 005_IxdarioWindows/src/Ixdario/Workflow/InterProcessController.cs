/*
 * Joins the program to the messenger: makes the messenger object that the MessengerType setting
 * names, receives its conversation windows' openings and closings through the event provider,
 * keeps an adapter with its plug-ins for each open conversation, and tells the program.
 */
using System;
using System.Collections.Generic;
using Ixdario.ExternalApi.Wlm;
using Ixdario.Windows.Properties;
using Ixdario.Workflow.Adapters;
using Ixdario.Workflow.Plugins;

namespace Ixdario.Workflow
{
    public class ConversationEventArgs : EventArgs
    {
        private readonly ConversationWindowBase conversationWindow;

        public ConversationEventArgs(ConversationWindowBase conversationWindow)
        {
            this.conversationWindow = conversationWindow;
        }

        public ConversationWindowBase ConversationWindow
        {
            get { return conversationWindow; }
        }
    }

    public class InterProcessController
    {
        private static readonly InterProcessController instance = new InterProcessController();

        /// <summary>
        /// The adapters of the open conversation windows, in order of opening.
        /// </summary>
        private readonly List<ConversationWindowBase> conversations = new List<ConversationWindowBase>();
        private object messenger;
        private DMSNMessengerEvents_EventProvider events;

        public static InterProcessController Instance
        {
            get { return instance; }
        }

        public event EventHandler<ConversationEventArgs> ConversationOpened;
        public event EventHandler<ConversationEventArgs> ConversationClosed;

        public IList<ConversationWindowBase> Conversations
        {
            // AsReadOnly wraps the list rather than copying it. Callers cannot add or remove
            // adapters, but they do see later openings and closings.
            get { return conversations.AsReadOnly(); }
        }

        /// <summary>Makes the messenger and subscribes to its conversation windows, once; false when it can't be had.</summary>
        public bool Connect()
        {
            // Only the first successful call makes a messenger. Later calls return true at once.
            if (messenger != null)
                return true;
            try
            {
                // Passing true makes Type.GetType throw on an unknown name. The catch returns
                // false and messenger stays null, so a later call tries again.
                object created = Activator.CreateInstance(Type.GetType(Settings.Default.MessengerType, true));
                events = new DMSNMessengerEvents_EventProvider(created);
                events.OnIMWindowCreated += OnIMWindowCreated;
                events.OnIMWindowDestroyed += OnIMWindowDestroyed;
                // The messenger is assigned last so that any failure above leaves it null and
                // allows a retry.
                messenger = created;
                return true;
            }
            catch (Exception ex)
            {
                IxdarioContext.TraceError(ex, "Unexpected exception while connecting to the messenger.");
                return false;
            }
        }

        /// <summary>
        /// Objects that are not a conversation window are ignored.
        /// </summary>
        private void OnIMWindowCreated(object pIMWindow)
        {
            IMSNMessengerConversationWnd window = pIMWindow as IMSNMessengerConversationWnd;
            if (window == null)
                return;

            MessengerConversationWindow conversation = new MessengerConversationWindow(window);
            // Each conversation window gets its own new instance of every plug-in type, linked
            // back to the adapter.
            foreach (Type type in IxdarioContext.Instance.PluginTypes)
            {
                PluginBase plugin = (PluginBase)Activator.CreateInstance(type);
                plugin.ConversationWindow = conversation;
                conversation.Plugins.Add(plugin);
            }
            // The adapter is listed before ConversationOpened is raised, so handlers already find
            // it in Conversations.
            conversations.Add(conversation);

            if (ConversationOpened != null)
                ConversationOpened(this, new ConversationEventArgs(conversation));
        }

        private void OnIMWindowDestroyed(object pIMWindow)
        {
            // The match is by reference against the messenger's window object. A window never seen
            // at creation is ignored.
            MessengerConversationWindow conversation = conversations.Find(c => ((MessengerConversationWindow)c).Is(pIMWindow)) as MessengerConversationWindow;
            if (conversation == null)
                return;

            // The adapter is removed and ConversationClosed is raised before Dispose, so handlers
            // still see its plug-ins. Dispose then disposes the plug-ins and empties the list.
            conversations.Remove(conversation);
            if (ConversationClosed != null)
                ConversationClosed(this, new ConversationEventArgs(conversation));
            conversation.Dispose();
        }

        public override string ToString()
        {
            return string.Format("InterProcessController : messenger {0}, {1} conversation(s)",
                messenger == null ? "not connected" : messenger.GetType().FullName, conversations.Count);
        }
    }
}
