/*
 * Request pairing a transaction with an Identity, answered with a Composite that XmlInclude
 * registers for the serializer.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.AuthenticateObjectInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Ixdario.Business.Composite))]
	public class AuthenticateObjectMethod : ServiceMethod<Composite>
	{
		public Tx Tx;
		public Ixdario.Business.Identity Identity;
	}
}
