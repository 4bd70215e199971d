/*
 * Declares a dual COM interface for a messenger window: getters and setters for its position and
 * size, a read-only handle and IsClosed flag, Show and Close methods, and an indexed Property
 * keyed by MWINDOWPROPERTY. Each member is an extern call that the runtime forwards to the native
 * object. Because the interface is ComImport and dual, the order of declaration fixes the vtable
 * slots, so members must not be reordered.
 */
namespace Ixdario.ExternalApi.Wlm
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("74FE476D-BFE8-45C2-9035-D15E330A246D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerWindow
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x805)]
        void Close();
        /// <summary>
        /// The handle comes back as a 32-bit int and there is no setter.
        /// </summary>
        [DispId(0x800)]
        int HWND { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x800)] get; }
        /// <summary>
        /// Left, Top, Width and Height each pair a getter and a setter under one DispId. Every set
        /// is its own COM call, so moving and resizing the window together takes up to four calls.
        /// </summary>
        [DispId(0x801)]
        int Left { [DispId(0x801), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x801), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        [DispId(0x802)]
        int Top { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x802)] get; [DispId(0x802), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        [DispId(0x803)]
        int Width { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x803)] get; [DispId(0x803), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        [DispId(0x804)]
        int Height { [DispId(0x804), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x804), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        [DispId(0x807)]
        bool IsClosed { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x807)] get; }
        [DispId(0x806), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Show();
        /// <summary>
        /// IndexerName exposes this indexer to COM as Property, and its value travels as a VARIANT
        /// in both directions.
        /// </summary>
        [DispId(0x808)]
        [IndexerName("Property")]
        object this[[ComAliasName("Ixdario.ExternalApi.Wlm.MWINDOWPROPERTY"), In] MWINDOWPROPERTY ePropType] { [DispId(0x808), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0x808), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
