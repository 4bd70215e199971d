/*
 * Declares the base OLE window interface. GetWindow asks for the window handle, and
 * ContextSensitiveHelp switches help mode, entering it when fEnterMode is nonzero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss]
    [Guid("00000114-0000-0000-C000-000000000046")]
    public interface IOleWindow
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetWindow([ComAliasName("MsHtmlCustomization.wireHWND"), Out]IntPtr phwnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ContextSensitiveHelp([In]int fEnterMode);
    }
}
