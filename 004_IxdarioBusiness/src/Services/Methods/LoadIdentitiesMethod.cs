/*
 * A service request that carries identities and a network type, is handled by the named invoker,
 * and answers an IdentityList.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.LoadIdentitiesInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(IdentityList))]
    public class LoadIdentitiesMethod : ServiceMethod<IdentityList>
    {
        public IdentityList Identities;
        public NetworkType RetrieveNetworkType;
    }
}
