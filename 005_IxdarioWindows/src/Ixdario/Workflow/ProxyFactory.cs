/*
 * Makes the proxies of the add-on's web service, on the URL that the ServiceUrl setting names.
 */
using Ixdario.Business.Services;
using Ixdario.Windows.Properties;

namespace Ixdario.Workflow
{
    public static class ProxyFactory
    {
        public static IServiceProxy CreateProxy()
        {
            return new ServiceProxy(Settings.Default.ServiceUrl);
        }
    }
}
