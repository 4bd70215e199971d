/*
 * Defines what a conversation toolbar exposes: its retracted or expanded state, a Toogle event
 * that carries the new state and the window, its option menu and a way to close it.
 */
using System.Windows.Forms;
using System;
using Ixdario.Workflow.Adapters;

namespace Ixdario.Booster
{
	[Flags]
	public enum ToolBarBehaviour : int
	{
		Retracted   = 0x0001,
		Expanded   = 0x0002,
	}

	public class ToogleEventArgs : EventArgs
	{
		public ToolBarBehaviour Behaviour;
		public ConversationWindowBase ConversationWindow;
		public ToogleEventArgs(ToolBarBehaviour behaviour, ConversationWindowBase conversationWindow)
		{
			Behaviour = behaviour;
			ConversationWindow = conversationWindow;
		}
	}

	internal interface IToolBarInterface
	{
		ToolBarBehaviour Behaviour { get; }
		event EventHandler<ToogleEventArgs> Toogle;
		ContextMenuStrip OptionMenuStrip { get; set; }
		void Close();
		ConversationWindowBase ConversationWindow { get; }
	}
}
