/*
 * Request carrying a session id, a transaction id and an object id; XmlInclude registers
 * SessionInfo so the serializer can handle the reply type.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods.Session
{
	[XmlInclude(typeof(SessionInfo))]
	[Invoker("Ixdario.Business.Server.Services.Session.CreateSessionFromInvoker, Ixdario.Business.Server")]
	public class CreateSessionFromMethod : ServiceMethod<SessionInfo>
	{
		public String SessionId;
		public Guid TxUid;
		public Guid ObjectUid;

		public CreateSessionFromMethod() { }
	}
}
