/*
 * Request without a result that carries a network type and an identity value; XmlInclude registers
 * Member for serialization.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.ForgotPasswordInvoker, Ixdario.Business.Server")]
    [XmlInclude(typeof(Member))]
    public class ForgotPasswordMethod : VoidServiceMethod
    {
        public NetworkType NetworkId;
        public string IdentityValue;
    }
}
