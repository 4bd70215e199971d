/*
 * Creatable COM class whose GUID is the class ID the runtime uses to create the native object when
 * code constructs it with new.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.ExternalApi.Wlm.ContentInstaller;

[ComImport]
[Guid("F06608C7-1874-4EEA-B3B2-DF99EBB144B8")]
[DefaultMember("InstallContent")]
[ComSourceInterfaces("Ixdario.ExternalApi.Wlm.ContentInstaller.DMessengerContentEvents\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class MessengerContentInstallerClass : IMessengerContent2, MessengerContentInstaller, DMessengerContentEvents_Event {
    /// <summary>
    /// The extern InternalCall methods have no managed body and are forwarded to the native object.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    public virtual extern void InstallContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void InstallIndirectContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);
}
