/*
 * Request to load a conversation session by Uid, for an optional member and a culture.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using Ixdario.Business;
using Ixdario.Business.Conversation;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.LoadConversationInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(ConversationSession))]
	public class LoadConversationMethod : ServiceMethod<ConversationSession>
	{
		public Tx Tx;
		public Guid? MemberUid;
		public int CultureId;
		public Guid Uid;
		/// <summary>
		/// This is false by default and left out of the XML while false, unlike LoadObjectMethod,
		/// where privacy checking starts on.
		/// </summary>
		[DefaultValue(false)]
		public bool CheckPrivacy;
	}
}
