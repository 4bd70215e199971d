/*
 * Stores a conversation session of the add-on: the session with its events, within a transaction.
 */
using System.Xml.Serialization;
using Ixdario.Business.Conversation;

namespace Ixdario.Business.Services.Methods.Addon
{
	[Invoker("Ixdario.Business.Server.Services.Addon.UpsertConversationSessionInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(ConversationSession))]
	public class UpsertConversationSessionMethod : VoidServiceMethod
	{
		public Tx Tx;
		public ConversationSession ConversationSession;
	}
}
