/*
 * Request with no result value that logs one text message with its conversation session id, LCID,
 * a network number and value, and an IdentityList of participants.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods.Logger
{
	[Invoker("Ixdario.Business.Server.Services.Logger.TextLoggerInvoker, Ixdario.Business.Server")]
	public class TextLoggerMethod : VoidServiceMethod
	{
		public Guid ConversationSessionid;
		public int LCID;
		public string TextMessage;
		public int TxNetwork;
		public string TxValue;
		public IdentityList Participants;
	}
}
