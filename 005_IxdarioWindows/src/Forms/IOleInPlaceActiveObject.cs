/*
 * Declares the OLE interface of the active in-place object, through which its container passes
 * accelerators, activation changes and border resizes on to it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [Guid("00000117-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceActiveObject : IOleWindow
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int TranslateAccelerator([In] ref NativeMethods.MSG lpmsg);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnFrameWindowActivate([In] int fActivate);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDocWindowActivate([In] int fActivate);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResizeBorder([In] ref NativeMethods.RECT prcBorder, [In] IOleInPlaceUIWindow pUIWindow, [In] int fFrameWindow);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableModeless([In] int fEnable);
    }
}
