/*
 * Request with no result that carries a single Identity.
 */
namespace Ixdario.Business.Services.Methods
{
    [Invoker("Ixdario.Business.Server.Services.GroupIdentitiesInvoker, Ixdario.Business.Server")]
    public class GroupIdentitiesMethod : VoidServiceMethod
    {
        public Identity Identity;
    }
}
