/*
 * Request loading a Composite by bag key alone, with Composite registered for XML serialization.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.LoadBagInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Ixdario.Business.Composite))]
	public class LoadBagMethod : ServiceMethod<Composite>
	{
		public string Bagkey;
	}
}
