/*
 * Keeps the two URL install calls and adds a version query and installation of mobile content
 * described by an XML string.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.ExternalApi.Wlm.ContentInstaller;

[ComImport]
[DefaultMember("InstallContent")]
[Guid("DE72ACCE-9D1D-4484-8A5E-5C5B517153CC")]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
public interface IMessengerContent3 : IMessengerContent2 {
    /// <summary>
    /// The inherited calls come first and in base order, so the new members take the vtable slots
    /// after them.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(0)]
    new void InstallContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    new void InstallIndirectContent([MarshalAs(UnmanagedType.BStr), In] string bstrURL);

    /// <summary>
    /// The read-only property's getter takes one vtable slot and returns a BSTR as a managed
    /// string.
    /// </summary>
    [DispId(2)]
    string Version {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void InstallMobileContent([MarshalAs(UnmanagedType.BStr), In] string bstrXML);
}
