/*
 * Request returning an Identity, given an Identity and the network type to retrieve; XmlInclude
 * registers the result type.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.LoadIdentityInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(Identity))]
    public class LoadIdentityMethod : ServiceMethod<Identity>
    {
        public Identity Identity;
        public NetworkType RetrieveNetworkType;
    }
}
