/*
 * A service request that carries a session id, is handled by the named invoker, and answers a
 * SessionInfo.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods.Session
{
	[Invoker("Ixdario.Business.Server.Services.Session.LoadSessionInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(SessionInfo))]
	public class LoadSessionMethod : ServiceMethod<SessionInfo>
	{
		public String SessionId;
	}
}
