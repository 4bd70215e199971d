/*
 * Declares the OLE client-site interface through which an embedded object reaches its container.
 * Members must keep their order, because COM dispatches calls by vtable slot.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000118-0000-0000-C000-000000000046")]
    public interface IOleClientSite
    {
        void SaveObject();
        void GetMoniker(uint dwAssign, uint dwWhichMoniker, [Out] out object ppmk);
        void GetContainer([Out] out object ppContainer);
        void ShowObject();
        void OnShowWindow(bool fShow);
        void RequestNewObjectLayout();
    }
}
