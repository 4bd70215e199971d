/*
 * The coclass interfaces of MessengerClass and MessengerContentInstallerClass, and the event
 * interfaces they name. The event interfaces hold no members of their own: the coclasses declare
 * no events, and a client subscribes through the event providers, which ComEventInterface names.
 */
namespace Ixdario.ExternalApi.Wlm
{
    using System.Runtime.InteropServices;
    using Ixdario.ExternalApi.Wlm.ContentInstaller;

    [ComImport, Guid("01FE33C6-8FE4-4361-B32F-1F31AEA790E5"), CoClass(typeof(MessengerClass))]
    public interface Messenger : IMSNMessenger3, DMSNMessengerEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(DMSNMessengerEvents), typeof(DMSNMessengerEvents_EventProvider))]
    public interface DMSNMessengerEvents_Event
    {
    }
}

namespace Ixdario.ExternalApi.Wlm.ContentInstaller
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("647C4DDA-B572-4EEF-871A-7ED254E680F7"), CoClass(typeof(MessengerContentInstallerClass))]
    public interface MessengerContentInstaller : IMessengerContent2, DMessengerContentEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(DMessengerContentEvents), typeof(DMessengerContentEvents_EventProvider))]
    public interface DMessengerContentEvents_Event
    {
    }
}
