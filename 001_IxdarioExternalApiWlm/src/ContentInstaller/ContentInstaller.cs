/*
 * Declares an event interface reached only through IDispatch, with one callback,
 * OnContentInstalled, at DispId 0, and a delegate with the same signature. Because calls go by
 * DispId, the int result reaches handlers whatever the vtable order.
 */
namespace Ixdario.ExternalApi.Wlm.ContentInstaller
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("51A01E38-7505-401B-ABC9-F460E1499728"), DefaultMember("OnContentInstalled"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DMessengerContentEvents
    {
        [DispId(0), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnContentInstalled([In] int lhrResult);
    }

    [ComVisible(false)]
    public delegate void DMessengerContentEvents_OnContentInstalledEventHandler([In] int lhrResult);
}
