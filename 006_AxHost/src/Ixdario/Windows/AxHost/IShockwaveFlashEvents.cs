/*
 * Declares the dispatch event interface through which the Flash control calls back into FlashHost,
 * which implements each method explicitly, wraps the arguments in an event-args object and raises
 * the matching event.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Ixdario.Windows.AxHost
{
    /// <summary>
    /// COM binds this interface through IDispatch by dispatch identifier, so each DispId below must
    /// keep its exact value.
    /// </summary>
    [ComImport]
    [Guid("D27CDB6D-AE6D-11CF-96B8-444553540000")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    interface IShockwaveFlashEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(197)]
        void FlashCall([In, MarshalAs(UnmanagedType.BStr)] string request);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(150)]
        void FSCommand([In, MarshalAs(UnmanagedType.BStr)] string command, [In, MarshalAs(UnmanagedType.BStr)] string args);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1958)]
        void OnProgress(int percentDone);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-609)]
        void OnReadyStateChange(int newState);
    }
}
