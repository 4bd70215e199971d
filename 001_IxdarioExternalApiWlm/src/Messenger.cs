/*
 * Declares the managed side of a COM automation API for a messenger client. It has a creatable
 * class whose extern methods the runtime forwards to the native object by DispId, two dual
 * interfaces for reading a service and walking the service collection, and enums that type the
 * property, status, phone and option-page arguments. Methods return IDispatch results as plain
 * object values, which callers must cast or late-bind. What crosses the boundary is set by the
 * MarshalAs and ComAliasName attributes, so editing them changes the native contract.
 */
namespace Ixdario.ExternalApi.Wlm
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface over one service entry. Because it is ComImport and dual, the order of
    /// declaration sets the vtable slots, so members must not be reordered or inserted in the
    /// middle. Each string getter returns a BSTR that the marshaler turns into a managed string.
    /// </summary>
    [ComImport, Guid("E67C6BC4-FEA9-480D-85FA-173F1A18D399"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerService
    {
        [DispId(0x882)]
        string ServiceName { [DispId(0x882), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x887)]
        string ServiceId { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x887)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x883)]
        string MyFriendlyName { [DispId(0x883), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The enum getter accepts any 32-bit value the native side returns, including values with
        /// no named member, so a switch over it needs a default branch.
        /// </summary>
        [DispId(0x885), ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")]
        MISTATUS MyStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x885)] [return: ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] get; }
        [DispId(0x888)]
        string MySigninName { [DispId(0x888), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// IndexerName exposes this indexer to COM as Property. Its value is a VARIANT mapped to
        /// object, and the only named key is MSERVICEPROP_INVALID_PROPERTY, so any other key needs
        /// a cast from int.
        /// </summary>
        [IndexerName("Property")]
        [DispId(0x886)]
        object this[[In, ComAliasName("Ixdario.ExternalApi.Wlm.MSERVICEPROPERTY")] MSERVICEPROPERTY ePropType] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x886)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x886)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

    /// <summary>
    /// Service collection. DefaultMember names Item, so late-bound indexing of the object reaches
    /// the DispId 0 method, and inheriting IEnumerable lets foreach walk it.
    /// </summary>
    [ComImport, Guid("AC07C00E-E228-4453-A89C-D95FAB2DB780"), DefaultMember("Item"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerServices : IEnumerable
    {
        /// <summary>
        /// Returns a bare IDispatch wrapped as object, so a caller needs a cast or late binding to
        /// reach its members.
        /// </summary>
        [DispId(0x880)]
        object PrimaryService { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x880)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(0x881)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x881)] get; }

        /// <summary>
        /// There is no managed range check: Index goes to the native object as is, and any error it
        /// reports surfaces from this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In] int Index);

        /// <summary>
        /// DispId -4 is the standard COM new-enumerator id. The custom marshaler wraps the
        /// IEnumVARIANT returned by the object in a managed IEnumerator. The marshaler's
        /// assembly-qualified name must resolve at run time, or enumeration fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Keys for get_MyProperty and set_MyProperty. The value -1 is a named invalid marker, so the
    /// real keys run from 0 to 2.
    /// </summary>
    public enum MCONTACTPROPERTY
    {
        MCONTACTPROP_INVALID_PROPERTY = -1,
        MCONTACTPROP_GROUPS_PROPERTY = 0,
        MCONTACTPROP_EMAIL = 1,
        MCONTACTPROP_USERTILE_PATH = 2
    }

    /// <summary>
    /// The values are not consecutive. Every value from MISTATUS_ONLINE to MISTATUS_OUT_TO_LUNCH
    /// has the 2 bit set (34 &amp; 2 == 2), OFFLINE is 1, and the four LOCAL values are multiples
    /// of 256 with a zero low byte (768 &amp; 0xFF == 0). A test such as status &gt;
    /// MISTATUS_ONLINE would also match all four LOCAL values, because they sort above every other
    /// member.
    /// </summary>
    public enum MISTATUS
    {
        MISTATUS_UNKNOWN = 0,
        MISTATUS_OFFLINE = 1,
        MISTATUS_ONLINE = 2,
        MISTATUS_INVISIBLE = 6,
        MISTATUS_BUSY = 10,
        MISTATUS_BE_RIGHT_BACK = 14,
        MISTATUS_IDLE = 18,
        MISTATUS_AWAY = 34,
        MISTATUS_ON_THE_PHONE = 50,
        MISTATUS_OUT_TO_LUNCH = 66,
        MISTATUS_LOCAL_FINDING_SERVER = 256,
        MISTATUS_LOCAL_CONNECTING_TO_SERVER = 512,
        MISTATUS_LOCAL_SYNCHRONIZING_WITH_SERVER = 768,
        MISTATUS_LOCAL_DISCONNECTING_FROM_SERVER = 1024
    }

    /// <summary>
    /// Keys for get_Property and set_Property.
    /// </summary>
    public enum MMESSENGERPROPERTY
    {
        MMESSENGERPROP_VERSION = 0,
        MMESSENGERPROP_PLCID = 1
    }

    /// <summary>
    /// Selects the page opened by OptionsPages. The values run from 0 to 7 without gaps.
    /// </summary>
    public enum MOPTIONPAGE
    {
        MOPT_GENERAL_PAGE = 0,
        MOPT_PRIVACY_PAGE = 1,
        MOPT_EXCHANGE_PAGE = 2,
        MOPT_ACCOUNTS_PAGE = 3,
        MOPT_CONNECTION_PAGE = 4,
        MOPT_PREFERENCES_PAGE = 5,
        MOPT_SERVICES_PAGE = 6,
        MOPT_PHONE_PAGE = 7
    }

    /// <summary>
    /// Argument type for Phone and get_MyPhoneNumber. The value -1 names all types, while 0 to 3
    /// each name a single type.
    /// </summary>
    public enum MPHONE_TYPE
    {
        MPHONE_TYPE_ALL = -1,
        MPHONE_TYPE_HOME = 0,
        MPHONE_TYPE_WORK = 1,
        MPHONE_TYPE_MOBILE = 2,
        MPHONE_TYPE_CUSTOM = 3
    }

    public enum MSERVICEPROPERTY
    {
        MSERVICEPROP_INVALID_PROPERTY = -1
    }

    public enum MUAFOLDER
    {
        MUAFOLDER_INBOX = 0,
        MUAFOLDER_ALL_OTHER_FOLDERS = 1
    }

    public enum MUASORT
    {
        MUASORT_GROUPS = 0,
        MUASORT_ONOFFLINE = 1,
        MUASORT_SPACESLASTMOD = 2
    }

    public enum MUAVIEW
    {
        MUAVIEW_BASIC = 0,
        MUAVIEW_DETAILED = 1
    }

    /// <summary>
    /// Keys for the IMSNMessengerWindow indexer. The value -1 is the named invalid marker, and 0
    /// and 1 are the two view settings.
    /// </summary>
    public enum MWINDOWPROPERTY
    {
        MWINDOWPROP_INVALID_PROPERTY = -1,
        MWINDOWPROP_VIEW_SIDEBAR = 0,
        MWINDOWPROP_VIEW_TOOLBAR = 1
    }

    /// <summary>
    /// Creatable COM class. The expression new MessengerClass() asks COM for the object registered
    /// under this Guid and throws a COMException if none is registered. With ClassInterface None,
    /// no extra class interface is generated, so all calls go through the listed interfaces.
    /// ComSourceInterfaces connects the event interface to the class's events.
    /// </summary>
    [Guid("F81CD990-910B-4BBF-9CB3-6A77F3D697B3"), ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces(typeof(DMSNMessengerEvents)), TypeLibType(TypeLibTypeFlags.FAppObject | TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FPreDeclId)]
    public class MessengerClass : IMSNMessenger3, Messenger, DMSNMessengerEvents_Event
    {
        /// <summary>
        /// Each extern method has no managed body. The runtime forwards the call to the COM object,
        /// and late-bound callers reach it by its DispId. vContact is a VARIANT, so any object the
        /// marshaler can wrap may be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x505)]
        public virtual extern void ViewProfile([MarshalAs(UnmanagedType.Struct), In] object vContact);
        /// <summary>
        /// The IDispatch result arrives wrapped as object, as with every method here marked
        /// IDispatch on return. A null interface pointer comes back as null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x501)]
        public virtual extern object StartVoice([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x50f)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object InviteApp([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x512)]
        public virtual extern void SendMail([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x50d)]
        public virtual extern void OpenInbox();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x50c)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object SendFile([MarshalAs(UnmanagedType.Struct), In] object vContact, [MarshalAs(UnmanagedType.BStr), In] string bstrFileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x50b)]
        public virtual extern void Signout();
        /// <summary>
        /// hwndParent carries a window handle as a 32-bit int, and both credentials travel as
        /// BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x511)]
        public virtual extern void Signin([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrSigninName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword);
        /// <summary>
        /// DispId 1286 is written in decimal but equals 0x506, which sits between ViewProfile at
        /// 0x505 and OptionsPages at 0x507.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1286)]
        public virtual extern object GetContact([In, MarshalAs(UnmanagedType.BStr)] string bstrSigninName, [MarshalAs(UnmanagedType.BStr), In] string bstrServiceId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x507)]
        public virtual extern void OptionsPages([In] int hwndParent, [ComAliasName("Ixdario.ExternalApi.Wlm.MOPTIONPAGE"), In] MOPTIONPAGE MOPTIONPAGE);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x508)]
        public virtual extern void AddContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrEMail);
        /// <summary>
        /// City, state and country are VARIANT parameters marked Optional, so callers may omit
        /// them. First and last name are required strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x509)]
        public virtual extern void FindContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFirstName, [In, MarshalAs(UnmanagedType.BStr)] string bstrLastName, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vbstrCity, [In, MarshalAs(UnmanagedType.Struct), Optional] object vbstrState, [MarshalAs(UnmanagedType.Struct), In, Optional] object vbstrCountry);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x50a)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object InstantMessage([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x514)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object Phone([In, MarshalAs(UnmanagedType.Struct)] object vContact, [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE ePhoneNumber, [In, MarshalAs(UnmanagedType.BStr)] string bstrNumber);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x515)]
        public virtual extern void MediaWizard([In] int hwndParent);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x516)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object Page([In, MarshalAs(UnmanagedType.Struct)] object vContact);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x513)]
        public virtual extern void AutoSignin();
        /// <summary>
        /// SpecialName marks this method as the accessor of an indexed COM property, so C# callers
        /// invoke it as a method that takes the phone type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x510)]
        public virtual extern string get_MyPhoneNumber([ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE PhoneType);
        /// <summary>
        /// get_MyProperty and set_MyProperty share DispId 0x51a, making them the read and write
        /// halves of one indexed property keyed by MCONTACTPROPERTY. The value travels as a
        /// VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x51a), SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_MyProperty([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType);
        [DispId(0x51a), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_MyProperty([ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY"), In] MCONTACTPROPERTY ePropType, [MarshalAs(UnmanagedType.Struct), In] object pvPropVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x51e)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object StartVideo([MarshalAs(UnmanagedType.Struct), In] object vContact);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x520)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object CreateGroup([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vService);
        /// <summary>
        /// get_Property and set_Property pair the same way under DispId 0x522, keyed by
        /// MMESSENGERPROPERTY.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x522), SpecialName]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_Property([In, ComAliasName("Ixdario.ExternalApi.Wlm.MMESSENGERPROPERTY")] MMESSENGERPROPERTY ePropType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0x522)]
        public virtual extern void set_Property([ComAliasName("Ixdario.ExternalApi.Wlm.MMESSENGERPROPERTY"), In] MMESSENGERPROPERTY ePropType, [MarshalAs(UnmanagedType.Struct), In] object pvPropVal);
    }

    /// <summary>
    /// This enum has the same names and values as MOPTIONPAGE but is a separate type, so converting
    /// between the two needs an explicit cast. The enums that follow likewise mirror MPHONE_TYPE,
    /// MISTATUS, MUAFOLDER, MCONTACTPROPERTY, MMESSENGERPROPERTY, MUASORT, MWINDOWPROPERTY,
    /// MSERVICEPROPERTY and MUAVIEW, in that order.
    /// </summary>
    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0001
    {
        MOPT_GENERAL_PAGE = 0,
        MOPT_PRIVACY_PAGE = 1,
        MOPT_EXCHANGE_PAGE = 2,
        MOPT_ACCOUNTS_PAGE = 3,
        MOPT_CONNECTION_PAGE = 4,
        MOPT_PREFERENCES_PAGE = 5,
        MOPT_SERVICES_PAGE = 6,
        MOPT_PHONE_PAGE = 7
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0002
    {
        MPHONE_TYPE_ALL = -1,
        MPHONE_TYPE_HOME = 0,
        MPHONE_TYPE_WORK = 1,
        MPHONE_TYPE_MOBILE = 2,
        MPHONE_TYPE_CUSTOM = 3
    }

    /// <summary>
    /// The values match MISTATUS, so the bit layout described there holds here too.
    /// </summary>
    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0003
    {
        MISTATUS_UNKNOWN = 0,
        MISTATUS_OFFLINE = 1,
        MISTATUS_ONLINE = 2,
        MISTATUS_INVISIBLE = 6,
        MISTATUS_BUSY = 10,
        MISTATUS_BE_RIGHT_BACK = 14,
        MISTATUS_IDLE = 18,
        MISTATUS_AWAY = 34,
        MISTATUS_ON_THE_PHONE = 50,
        MISTATUS_OUT_TO_LUNCH = 66,
        MISTATUS_LOCAL_FINDING_SERVER = 256,
        MISTATUS_LOCAL_CONNECTING_TO_SERVER = 512,
        MISTATUS_LOCAL_SYNCHRONIZING_WITH_SERVER = 768,
        MISTATUS_LOCAL_DISCONNECTING_FROM_SERVER = 1024
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0004
    {
        MUAFOLDER_INBOX = 0,
        MUAFOLDER_ALL_OTHER_FOLDERS = 1
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0005
    {
        MCONTACTPROP_INVALID_PROPERTY = -1,
        MCONTACTPROP_GROUPS_PROPERTY = 0,
        MCONTACTPROP_EMAIL = 1,
        MCONTACTPROP_USERTILE_PATH = 2
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0006
    {
        MMESSENGERPROP_VERSION = 0,
        MMESSENGERPROP_PLCID = 1
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0007
    {
        MUASORT_GROUPS = 0,
        MUASORT_ONOFFLINE = 1,
        MUASORT_SPACESLASTMOD = 2
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0008
    {
        MWINDOWPROP_INVALID_PROPERTY = -1,
        MWINDOWPROP_VIEW_SIDEBAR = 0,
        MWINDOWPROP_VIEW_TOOLBAR = 1
    }

    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0009
    {
        MSERVICEPROP_INVALID_PROPERTY = -1
    }

    /// <summary>
    /// The last of the mirrored enums, with the same names and values as MUAVIEW.
    /// </summary>
    public enum __MIDL___MIDL_itf_MSNMessengerAPI_0000_0010
    {
        MUAVIEW_BASIC = 0,
        MUAVIEW_DETAILED = 1
    }
}
