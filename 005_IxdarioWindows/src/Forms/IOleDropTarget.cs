/*
 * Declares the OLE drop-target interface that a window implements to accept dragged data. A drag
 * calls DragEnter once, calls DragOver as the pointer moves, and ends with either DragLeave or
 * Drop.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [Guid("00000122-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]

    public interface IOleDropTarget
    {
        /// <summary>
        /// pdwEffect comes in holding the effects the source allows and goes back holding the one
        /// the target picks. grfKeyState carries mouse-button and modifier-key bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DragEnter(
            [MarshalAs(UnmanagedType.Interface)][In]IDataObject pDataObj,
            [In]UInt32 grfKeyState,
            [In]NativeMethods.POINT pt,
            [In, Out]ref UInt32 pdwEffect);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DragOver([In]UInt32 grfKeyState, [In]NativeMethods.POINT pt, [In, Out] ref UInt32 pdwEffect);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DragLeave();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Drop([MarshalAs(UnmanagedType.Interface)][In]IDataObject pDataObj, [In]UInt32 grfKeyState, [In]NativeMethods.POINT pt, [In, Out]ref UInt32 pdwEffect);
    }
}
