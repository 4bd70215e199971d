/*
 * Declares the OLE frame-window interface that an in-place active object uses to merge its menus
 * into the frame, show status text, toggle modeless dialogs and pass on keystrokes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000116-0000-0000-C000-000000000046")]
    [ComVisible(true)]

    public interface IOleInPlaceFrame :IOleInPlaceUIWindow,IOleWindow
    {
        // COM puts the inherited methods first in the vtable, which .NET does not: they are
        // declared again here, in their order.
        new void GetWindow([ComAliasName("MsHtmlCustomization.wireHWND"), Out]IntPtr phwnd);
        new void ContextSensitiveHelp([In]int fEnterMode);
        new void GetBorder([Out] out NativeMethods.RECT lprectBorder);
        new void RequestBorderSpace([In]  ref NativeMethods.RECT pborderwidths);
        new void SetBorderSpace([In]  ref NativeMethods.RECT pborderwidths);
        new void SetActiveObject(
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceActiveObject pActiveObject,
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszObjName);
        void InsertMenus([In] IntPtr hmenuShared, [In, Out] object lpMenuWidths);
        void SetMenu([In] IntPtr hmenuShared, [In] IntPtr holemenu, [In] IntPtr hwndActiveObject);
        void RemoveMenus([In] IntPtr hmenuShared);
        void SetStatusText([In, MarshalAs(UnmanagedType.BStr)] string pszStatusText);
        void EnableModeless([In, MarshalAs(UnmanagedType.I4)] int fEnable);

        /// <summary>
        /// Returns the HRESULT as an int instead of throwing; wID is marshalled as an unsigned
        /// 16-bit value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int TranslateAccelerator([In] ref NativeMethods.MSG lpmsg, [In, MarshalAs(UnmanagedType.U2)] short wID);
    }
}
