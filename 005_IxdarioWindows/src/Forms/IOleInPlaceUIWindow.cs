/*
 * Declares the OLE interface through which an in-place object negotiates toolbar border space with
 * a document or frame window and announces which object is active.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [Guid("00000115-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceUIWindow : IOleWindow
    {
        // IOleWindow's methods come first in the vtable, so they are declared again here.
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetWindow([ComAliasName("MsHtmlCustomization.wireHWND"), Out]IntPtr phwnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ContextSensitiveHelp([In]int fEnterMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBorder([Out] out NativeMethods.RECT lprectBorder);
        /// <summary>
        /// RequestBorderSpace only asks whether the widths fit; SetBorderSpace then claims them, so
        /// it follows a granted request.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RequestBorderSpace([In]  ref NativeMethods.RECT pborderwidths);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBorderSpace([In]  ref NativeMethods.RECT pborderwidths);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetActiveObject(
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceActiveObject pActiveObject,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszObjName);
    }
}
