/*
 * Extends the base installer interface under its own interface ID and adds no new calls.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.ExternalApi.Wlm.ContentInstaller;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
[DefaultMember("InstallContent")]
[Guid("647C4DDA-B572-4EEF-871A-7ED254E680F7")]
public interface IMessengerContent2 : IMessengerContent {
    /// <summary>
    /// COM interop lays out only the members declared in the interface itself, so the base methods
    /// are declared again with new, in their original vtable order.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    new void InstallContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    new void InstallIndirectContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);
}
