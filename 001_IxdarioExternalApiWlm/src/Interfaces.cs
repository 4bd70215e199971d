/*
 * Declares managed views of a COM automation object model for a messenger client: the main
 * messenger object, single contacts, contact and group collections, conversation windows and
 * groups. The runtime supplies no code for these interfaces. Each one is bound by its Guid to an
 * existing COM object, and calls reach that object either through the vtable or, for late-bound
 * callers, through the DispId on each member. Many results come back as untyped IDispatch objects,
 * and casting one to an interface here makes the runtime query the COM object for that interface.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;

namespace Ixdario.ExternalApi.Wlm
{
    /// <summary>
    /// Dual interface, so early-bound calls use vtable slots in member declaration order.
    /// Reordering, inserting or removing a member shifts every later slot, and calls then reach the
    /// wrong method. The DispIds are not in ascending order here and matter only for late binding.
    /// </summary>
    [ComImport, Guid("01FE33C6-8FE4-4361-B32F-1F31AEA790E5"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessenger3 : IMSNMessenger2
    {
        /// <summary>
        /// UnmanagedType.Struct marshals the object argument as a VARIANT, so vContact carries
        /// whatever contact value the COM side accepts in that VARIANT.
        /// </summary>
        [DispId(0x505)]
        void ViewProfile([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x501)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object StartVoice([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x50f)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object InviteApp([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppID);
        [DispId(0x512)]
        void SendMail([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x50d)]
        void OpenInbox();
        [DispId(0x50c)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object SendFile([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);
        [DispId(0x50b)]
        void Signout();
        /// <summary>
        /// The parent window handle is passed as a 32-bit int rather than IntPtr, matching the
        /// declared COM signature.
        /// </summary>
        [DispId(0x511)]
        void Signin([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrSigninName, [In, MarshalAs(UnmanagedType.BStr)] string bstrPassword);
        [DispId(0x506)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetContact([In, MarshalAs(UnmanagedType.BStr)] string bstrSigninName, [In, MarshalAs(UnmanagedType.BStr)] string bstrServiceId);
        [DispId(0x507)]
        void OptionsPages([In] int hwndParent, [In, ComAliasName("Ixdario.ExternalApi.Wlm.MOPTIONPAGE")] MOPTIONPAGE MOPTIONPAGE);
        [DispId(0x508)]
        void AddContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrEMail);
        /// <summary>
        /// City, state and country are optional VARIANTs, so a caller may omit them and pass only
        /// the first and last name.
        /// </summary>
        [DispId(0x509)]
        void FindContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFirstName, [In, MarshalAs(UnmanagedType.BStr)] string bstrLastName, [Optional, In, MarshalAs(UnmanagedType.Struct)] object vbstrCity, [Optional, In, MarshalAs(UnmanagedType.Struct)] object vbstrState, [Optional, In, MarshalAs(UnmanagedType.Struct)] object vbstrCountry);
        [DispId(0x50a)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object InstantMessage([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x514)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Phone([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE ePhoneNumber, [In, MarshalAs(UnmanagedType.BStr)] string bstrNumber);
        [DispId(0x515)]
        void MediaWizard([In] int hwndParent);
        [DispId(0x516)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Page([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x513)]
        void AutoSignin();
        /// <summary>
        /// Getter of a parameterized property, written as a plain method because C# cannot declare
        /// a named property that takes an argument.
        /// </summary>
        [DispId(0x510)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_MyPhoneNumber([In, ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType);
        /// <summary>
        /// This getter and set_MyProperty below share DispId 0x51a. A late-bound caller therefore
        /// sees one property keyed by MCONTACTPROPERTY, and the value travels as a VARIANT in both
        /// directions.
        /// </summary>
        [DispId(0x51a)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_MyProperty([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType);
        [DispId(0x51a)]
        void set_MyProperty([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In, MarshalAs(UnmanagedType.Struct)] object pvPropVal);
        [DispId(0x51e)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object StartVideo([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x520)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateGroup([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vService);
        /// <summary>
        /// Same pattern as MyProperty: get_Property and set_Property share DispId 0x522 and form
        /// one property keyed by MMESSENGERPROPERTY.
        /// </summary>
        [DispId(0x522)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Property([In, ComAliasName("Ixdario.ExternalApi.Wlm.MMESSENGERPROPERTY")] MMESSENGERPROPERTY ePropType);
        [DispId(0x522)]
        void set_Property([In, ComAliasName("Ixdario.ExternalApi.Wlm.MMESSENGERPROPERTY")] MMESSENGERPROPERTY ePropType, [In, MarshalAs(UnmanagedType.Struct)] object pvPropVal);
    }
    /// <summary>
    /// Contact view. Its properties are read-only except Blocked, which also has a setter; per-type
    /// values go through the PhoneNumber indexer and get_Property/set_Property.
    /// </summary>
    [ComImport, Guid("9B7B6E54-9417-4CF1-9B6A-A469EFC20A56"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerContact
    {
        [DispId(0x600)]
        string FriendlyName { [DispId(0x600)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x601), ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")]
        MISTATUS Status { [DispId(0x601)][return: ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] get; }
        [DispId(0x602)]
        string SigninName { [DispId(0x602)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x603)]
        string ServiceName { [DispId(0x603)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x604)]
        bool Blocked { [DispId(0x604)] get; [DispId(0x604)][param: In] set; }
        [DispId(0x607)]
        bool CanPage { get; }
        /// <summary>
        /// IndexerName gives the indexer the COM-visible name PhoneNumber, while C# callers write
        /// contact[phoneType].
        /// </summary>
        [DispId(0x608), IndexerName("PhoneNumber")]
        string this[[In, ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType] { [DispId(0x608)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x605)]
        bool IsSelf { get; }
        [DispId(0x606)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Property([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType);
        [DispId(0x606)]
        void set_Property([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In, MarshalAs(UnmanagedType.Struct)] object pvPropVal);
        [DispId(0x609)]
        string ServiceId { [DispId(0x609)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
    /// <summary>
    /// DefaultMember("Item") together with DispId 0 on Item makes Item the default member, so
    /// late-bound callers can index the collection without naming Item.
    /// </summary>
    [ComImport, Guid("03DFA498-BD30-467B-9E41-B69F8DD252AF"), DefaultMember("Item"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerContacts : IEnumerable
    {
        [DispId(0x700)]
        int Count { get; }
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In] int Index);
        /// <summary>
        /// Remove takes the contact as an IDispatch interface pointer, not as the VARIANT form used
        /// by the messenger methods.
        /// </summary>
        [DispId(0x701)]
        void Remove([MarshalAs(UnmanagedType.IDispatch), In] object pMContact);
        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler wraps the returned COM
        /// enumerator as an IEnumerator so foreach works, and new hides IEnumerable.GetEnumerator
        /// so this marshalled version is the one called. FRestricted hides it from type browsers.
        /// </summary>
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
    /// <summary>
    /// Conversation window view. Left, Top, Width and Height each have their own DispId for both
    /// get and set, and Property is indexed by MWINDOWPROPERTY.
    /// </summary>
    [ComImport, Guid("AE8354E5-C007-48E3-96ED-BDC1FDC72456"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerConversationWnd : IMSNMessengerWindow
    {
        [DispId(0x805)]
        void Close();
        /// <summary>
        /// The window handle is returned as a 32-bit int.
        /// </summary>
        [DispId(0x800)]
        int HWND { get; }
        [DispId(0x801)]
        int Left { [DispId(0x801)] get; [DispId(0x801)][param: In] set; }
        [DispId(0x802)]
        int Top { [DispId(0x802)] get; [DispId(0x802)][param: In] set; }
        [DispId(0x803)]
        int Width { [DispId(0x803)] get; [DispId(0x803)][param: In] set; }
        [DispId(0x804)]
        int Height { [DispId(0x804)] get; [DispId(0x804)][param: In] set; }
        [DispId(0x807)]
        bool IsClosed { get; }
        [DispId(0x806)]
        void Show();
        /// <summary>
        /// Read-write indexer named Property for COM, with VARIANT values in both directions and
        /// DispId 0x808 on both accessors.
        /// </summary>
        [DispId(0x808), IndexerName("Property")]
        object this[[In, ComAliasName("Ixdario.ExternalApi.Wlm.MWINDOWPROPERTY")] MWINDOWPROPERTY ePropType] { [DispId(0x808)][return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0x808)][param: MarshalAs(UnmanagedType.Struct), In] set; }
        /// <summary>
        /// Returned as a bare IDispatch object; callers cast it to the interface they need.
        /// </summary>
        [DispId(0x809)]
        object Contacts { [DispId(0x809)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(0x80a)]
        string History { [DispId(0x80a)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x80b)]
        void AddContact([In, MarshalAs(UnmanagedType.Struct)] object vContact);
    }
    /// <summary>
    /// Group view. Contacts and Service return untyped IDispatch objects, Name is read-write, and
    /// membership changes go through AddContact and RemoveContact with VARIANT contact arguments.
    /// </summary>
    [ComImport, Guid("8E2C9115-7BCE-4D46-8CCE-654907BF190D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerGroup
    {
        [DispId(0x683)]
        object Contacts { [DispId(0x683)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(0x684)]
        string Name { [DispId(0x684)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x684)][param: MarshalAs(UnmanagedType.BStr), In] set; }
        [DispId(0x685)]
        void AddContact([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x686)]
        void RemoveContact([In, MarshalAs(UnmanagedType.Struct)] object vContact);
        [DispId(0x687)]
        object Service { [DispId(0x687)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
    /// <summary>
    /// Group collection, following the same Count, default Item and enumerator pattern as
    /// IMSNMessengerContacts, though members are declared in a different order.
    /// </summary>
    [ComImport, Guid("DDF95979-1A97-4CEE-92B1-93040E8E08C0"), DefaultMember("Item"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMSNMessengerGroups : IEnumerable
    {
        [DispId(0x681)]
        void Remove([MarshalAs(UnmanagedType.IDispatch), In] object pGroup);
        [DispId(0x682)]
        int Count { get; }
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In] int Index);
        /// <summary>
        /// Same new-enum declaration as on the contacts collection: the marshaler turns the COM
        /// enumerator into an IEnumerator for foreach.
        /// </summary>
        [DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
