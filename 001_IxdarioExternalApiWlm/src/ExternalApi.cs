/*
 * Declares early-bound COM interop views of a native messenger automation object, covering
 * sign-in, contacts, conversations, file and mail actions, and reading or setting the local user's
 * properties. Both interfaces are ComImport and dual, so managed calls go straight through vtable
 * slots whose order must match the native interface, while the DispId values serve late-bound
 * IDispatch callers. The second interface extends the first by redeclaring every base member in
 * the same order and then appending two more. Contacts travel as VARIANTs, and most actions return
 * IDispatch objects typed as object.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixdario.ExternalApi.Wlm
{
	#region Interfaces
	#region IMSNMessenger (Windows Live Messenger classic)

	/// <summary>
	/// The GUID is the interface identifier that QueryInterface must recognise on the native
	/// object; casting a runtime callable wrapper to this type throws InvalidCastException if the
	/// object does not expose it.
	/// </summary>
	[Guid("249E2D41-44DD-4D64-9B6B-D5FD76BD85B1"), ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation)]
	public interface IMSNMessenger
	{
		/// <summary>
		/// Members are listed in vtable order, not DispId order: 1285 comes before 1281 here.
		/// Reordering or inserting a member would shift every later slot and make calls reach the
		/// wrong native method.
		/// </summary>
		[DispId(1285)]
		void ViewProfile([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		/// <summary>
		/// The contact is marshaled as a VARIANT, so any value the native object accepts as a
		/// contact can be passed, and the result arrives as an IDispatch wrapper typed as object.
		/// </summary>
		[DispId(1281)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object StartVoice([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1295)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object InviteApp([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppID);
		[DispId(1298)]
		void SendMail([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1293)]
		void OpenInbox();
		[DispId(1292)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object SendFile([In, MarshalAs(UnmanagedType.Struct)] object vContact, [MarshalAs(UnmanagedType.BStr), In] string bstrFileName);
		[DispId(1291)]
		void Signout();
		[DispId(1297)]
		void Signin([In] int hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrSigninName, [MarshalAs(UnmanagedType.BStr), In] string bstrPassword);
		[DispId(1286)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetContact([MarshalAs(UnmanagedType.BStr), In] string bstrSigninName, [MarshalAs(UnmanagedType.BStr), In] string bstrServiceId);
		[DispId(1287)]
		void OptionsPages([In] int hwndParent, [ComAliasName("Ixdario.ExternalApi.Wlm.MOPTIONPAGE"), In] MOPTIONPAGE MOPTIONPAGE);
		[DispId(1288)]
		void AddContact([In] int hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrEMail);
		/// <summary>
		/// The three trailing VARIANT arguments are marked Optional, so callers may leave the city,
		/// state and country out.
		/// </summary>
		[DispId(1289)]
		void FindContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFirstName, [MarshalAs(UnmanagedType.BStr), In] string bstrLastName, [MarshalAs(UnmanagedType.Struct), In, Optional] object vbstrCity, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vbstrState, [MarshalAs(UnmanagedType.Struct), Optional, In] object vbstrCountry);
		[DispId(1290)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object InstantMessage([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1300)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Phone([In, MarshalAs(UnmanagedType.Struct)] object vContact, [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE ePhoneNumber, [In, MarshalAs(UnmanagedType.BStr)] string bstrNumber);
		[DispId(1301)]
		void MediaWizard([In] int hwndParent);
		[DispId(1302)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object Page([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1299)]
		void AutoSignin();
		/// <summary>
		/// This is declared as a get_ method rather than a C# property because the COM property
		/// takes an MPHONE_TYPE argument, which a C# property cannot express.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1296)]
		string get_MyPhoneNumber([ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE PhoneType);
		/// <summary>
		/// get_MyProperty and set_MyProperty share DispId 1306 because they are the get and put
		/// halves of one dispatch property; for IDispatch callers the invoke flags, not the id,
		/// tell them apart.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1306)]
		object get_MyProperty([ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY"), In] MCONTACTPROPERTY ePropType);
		[DispId(1306)]
		void set_MyProperty([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [MarshalAs(UnmanagedType.Struct), In] object pvPropVal);
	}
	#endregion

	#region IMSNMessenger2 (Windows Live Messenger 8 Beta)
	/// <summary>
	/// Code holding this interface can also call the base members, because the redeclarations fill
	/// the first slots in the same order the base declares them.
	/// </summary>
	[Guid("7F9EE13F-A982-4FEB-B166-AE510E30F501"), ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FOleAutomation)]
	public interface IMSNMessenger2 : IMSNMessenger
	{
		/// <summary>
		/// COM interop does not lay out base members in a derived ComImport interface, so each one
		/// is restated with new. Without these restatements, StartVideo and CreateGroup would land
		/// in the base slots.
		/// </summary>
		[DispId(1285)]
		new void ViewProfile([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1281)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object StartVoice([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1295)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object InviteApp([In, MarshalAs(UnmanagedType.Struct)] object vContact, [In, MarshalAs(UnmanagedType.BStr)] string bstrAppID);
		[DispId(1298)]
		new void SendMail([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1293)]
		new void OpenInbox();
		[DispId(1292)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object SendFile([In, MarshalAs(UnmanagedType.Struct)] object vContact, [MarshalAs(UnmanagedType.BStr), In] string bstrFileName);
		[DispId(1291)]
		new void Signout();
		[DispId(1297)]
		new void Signin([In] int hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrSigninName, [MarshalAs(UnmanagedType.BStr), In] string bstrPassword);
		[DispId(1286)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object GetContact([MarshalAs(UnmanagedType.BStr), In] string bstrSigninName, [MarshalAs(UnmanagedType.BStr), In] string bstrServiceId);
		[DispId(1287)]
		new void OptionsPages([In] int hwndParent, [ComAliasName("Ixdario.ExternalApi.Wlm.MOPTIONPAGE"), In] MOPTIONPAGE MOPTIONPAGE);
		[DispId(1288)]
		new void AddContact([In] int hwndParent, [MarshalAs(UnmanagedType.BStr), In] string bstrEMail);
		[DispId(1289)]
		new void FindContact([In] int hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrFirstName, [MarshalAs(UnmanagedType.BStr), In] string bstrLastName, [MarshalAs(UnmanagedType.Struct), In, Optional] object vbstrCity, [In, Optional, MarshalAs(UnmanagedType.Struct)] object vbstrState, [MarshalAs(UnmanagedType.Struct), Optional, In] object vbstrCountry);
		[DispId(1290)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object InstantMessage([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1300)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object Phone([In, MarshalAs(UnmanagedType.Struct)] object vContact, [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE ePhoneNumber, [In, MarshalAs(UnmanagedType.BStr)] string bstrNumber);
		[DispId(1301)]
		new void MediaWizard([In] int hwndParent);
		[DispId(1302)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		new object Page([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		[DispId(1299)]
		new void AutoSignin();
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1296)]
		new string get_MyPhoneNumber([ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE"), In] MPHONE_TYPE PhoneType);
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1306)]
		new object get_MyProperty([ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY"), In] MCONTACTPROPERTY ePropType);
		[DispId(1306)]
		new void set_MyProperty([In, ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [MarshalAs(UnmanagedType.Struct), In] object pvPropVal);
		/// <summary>
		/// StartVideo and CreateGroup are the only members beyond the base set. They must stay
		/// after every restated slot, and their DispIds 1310 and 1312 are not used by the base.
		/// </summary>
		[DispId(1310)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object StartVideo([In, MarshalAs(UnmanagedType.Struct)] object vContact);
		/// <summary>
		/// Takes the group name as a BSTR and the service as a VARIANT, and returns an IDispatch
		/// object.
		/// </summary>
		[DispId(1312)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateGroup([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vService);
	} 
	#endregion
	#endregion
}
