/*
 * Request whose public fields carry Tx, Rx, identity, object, conversation and culture values; the
 * server-side invoker named in its attribute handles it, and Invoke returns a SessionInfo.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods.Session
{
	[Invoker("Ixdario.Business.Server.Services.Session.CreateSessionInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(SessionInfo))]
	public class CreateSessionMethod : ServiceMethod<SessionInfo>
	{
		public Tx Tx;
		public string bagKey;
		public Guid RxUid;
		public string ParentSessionId;
		public Guid TxUid;
		public string TxNickname;
		public Guid ObjectUid;
		public Identity TxIdentity;
		public IdentityList RxIdentities;
		public int LCID;
		public Guid ConversationUid;
	}
}
