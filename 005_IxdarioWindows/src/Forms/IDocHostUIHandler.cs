/*
 * Declares the COM interface through which an embedded MSHTML browser asks its host to customise
 * its user interface: context menus, host settings, accelerators, drag and drop, the
 * script-visible external object, URL translation and clipboard data. Members must stay in this
 * declared order, because COM dispatches calls by vtable slot. Every method returns void, so a
 * normal return reports success and a thrown COMException passes its HRESULT back to the browser.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Ixdario.Windows.Forms
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A")]
    public interface IDocHostUIHandler
    {
        /// <summary>
        /// dwID tells which kind of element was right-clicked, and ppt holds the click position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowContextMenu(uint dwID, ref NativeMethods.POINT ppt,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pcmdtReserved,
            [In, MarshalAs(UnmanagedType.IDispatch)] object pdispReserved);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHostInfo([In, Out] ref NativeMethods.DOCHOSTUIINFO pInfo);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowUI([In] uint dwID,
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceActiveObject pActiveObject,
            [In, MarshalAs(UnmanagedType.Interface)] IOleCommandTarget pCommandTarget,
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceFrame pFrame,
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceUIWindow pDoc);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void HideUI();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateUI();

        /// <summary>
        /// The int flag parameters here are Win32 BOOL values: zero means false, and any other
        /// value means true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void EnableModeless([In] int fEnable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDocWindowActivate([In] int fActivate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnFrameWindowActivate([In] int fActivate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResizeBorder([In] ref NativeMethods.RECT prcBorder,
            [In, MarshalAs(UnmanagedType.Interface)] IOleInPlaceUIWindow pUIWindow,
            [In] int fRameWindow);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TranslateAccelerator([In] ref NativeMethods.MSG lpmsg, [In] ref Guid pguidCmdGroup, [In] uint nCmdID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOptionKeyPath([MarshalAs(UnmanagedType.LPWStr)] out string pchKey, [In] uint dw);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDropTarget([In, MarshalAs(UnmanagedType.Interface)] IOleDropTarget pDropTarget,
            [MarshalAs(UnmanagedType.Interface)] out IOleDropTarget ppDropTarget);

        /// <summary>
        /// The object returned here is what page script reaches through window.external.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetExternal([MarshalAs(UnmanagedType.IDispatch)] out object ppDispatch);

        /// <summary>
        /// pchURLIn is bound by reference to the first UTF-16 code unit of the incoming URL, and
        /// ppchURLOut arrives as a raw pointer, so neither is marshalled as a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void TranslateUrl([In] uint dwTranslate, [In] ref ushort pchURLIn, [Out] IntPtr ppchURLOut);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void FilterDataObject([In, MarshalAs(UnmanagedType.Interface)] IDataObject pDO,
            [MarshalAs(UnmanagedType.Interface)] out IDataObject ppDORet);
    }
}
