/*
 * Request that sends an external URI and returns a string; XmlInclude registers string as the
 * result type.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods.UrlGrabber
{
    [XmlInclude(typeof(string))]
    [Invoker("Ixdario.Business.Server.Services.UrlGrabber.VideoGrabberInvoker, Ixdario.Business.Server")]
    public class VideoGrabberMethod : ServiceMethod<string>
    {
        public string ExternalUri;
    }
}
