/*
 * Declares the base dual COM interface for asking a native installer to install content named by a
 * URL string, which is passed as a BSTR, through either ID-based dispatch or the vtable.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.ExternalApi.Wlm.ContentInstaller;

[ComImport]
[Guid("83B2A407-22B9-4842-97C6-DE30EC6DAC3E")]
[DefaultMember("InstallContent")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IMessengerContent {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    void InstallContent(
        [MarshalAs(UnmanagedType.BStr), In]
        string bstrURL);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    void InstallIndirectContent(
        [MarshalAs(UnmanagedType.BStr), In]
        string bstrURL);
}
