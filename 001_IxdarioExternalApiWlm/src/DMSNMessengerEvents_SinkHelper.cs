/*
 * Receives messenger callbacks through the DMSNMessengerEvents interface and forwards each one to
 * a matching public delegate field, so subscribers can attach handlers without implementing the
 * whole interface. Each interface method reads its own delegate field. When that field is null,
 * the callback returns without effect; otherwise the arguments pass through unchanged and in the
 * same order. The attributes hide the class in type libraries and stop COM from generating a class
 * interface, so COM clients see it only through DMSNMessengerEvents. The m_dwCookie field is
 * shared state that starts at zero and is never read by this class.
 */
using System;
using System.Runtime.InteropServices; 

namespace Ixdario.ExternalApi.Wlm
{
	/// <summary>
	/// This is the helper class for the event sink.  It implements the DMSNMessengerEvents interface, and
	/// supports additional functionality allowing event subscription through delegates.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class DMSNMessengerEvents_SinkHelper : DMSNMessengerEvents
	{
		/// <summary>
		/// Holds a cookie value as an Int32; the constructor sets it to zero and no method here
		/// reads or changes it, so any other value it carries is assigned from outside this class.
		/// </summary>
		public Int32 m_dwCookie;
		/// <summary>
		/// One delegate field per interface callback; a field left null makes its callback a no-op,
		/// and because delegates are multicast, combining several handlers into one field makes
		/// every combined handler run, in order, on each call.
		/// </summary>
		public DMSNMessengerEvents_OnGroupAddedEventHandler m_OnGroupAddedDelegate;
		public DMSNMessengerEvents_OnGroupRemovedEventHandler m_OnGroupRemovedDelegate;
		public DMSNMessengerEvents_OnGroupNameChangedEventHandler m_OnGroupNameChangedDelegate;
		public DMSNMessengerEvents_OnContactAddedToGroupEventHandler m_OnContactAddedToGroupDelegate;
		public DMSNMessengerEvents_OnContactRemovedFromGroupEventHandler m_OnContactRemovedFromGroupDelegate;
		public DMSNMessengerEvents_OnIMWindowCreatedEventHandler m_OnIMWindowCreatedDelegate;
		public DMSNMessengerEvents_OnIMWindowDestroyedEventHandler m_OnIMWindowDestroyedDelegate;
		public DMSNMessengerEvents_OnIMWindowContactAddedEventHandler m_OnIMWindowContactAddedDelegate;
		public DMSNMessengerEvents_OnIMWindowContactRemovedEventHandler m_OnIMWindowContactRemovedDelegate;
		public DMSNMessengerEvents_OnAppShutdownEventHandler m_OnAppShutdownDelegate;
		public DMSNMessengerEvents_OnSigninEventHandler m_OnSigninDelegate;
		public DMSNMessengerEvents_OnSignoutEventHandler m_OnSignoutDelegate;
		public DMSNMessengerEvents_OnContactListAddEventHandler m_OnContactListAddDelegate;
		public DMSNMessengerEvents_OnContactListRemoveEventHandler m_OnContactListRemoveDelegate;
		public DMSNMessengerEvents_OnMyFriendlyNameChangeEventHandler m_OnMyFriendlyNameChangeDelegate;
		public DMSNMessengerEvents_OnMyStatusChangeEventHandler m_OnMyStatusChangeDelegate;
		public DMSNMessengerEvents_OnMyPhoneChangeEventHandler m_OnMyPhoneChangeDelegate;
		public DMSNMessengerEvents_OnMyPropertyChangeEventHandler m_OnMyPropertyChangeDelegate;
		public DMSNMessengerEvents_OnContactFriendlyNameChangeEventHandler m_OnContactFriendlyNameChangeDelegate;
		public DMSNMessengerEvents_OnContactStatusChangeEventHandler m_OnContactStatusChangeDelegate;
		public DMSNMessengerEvents_OnContactPropertyChangeEventHandler m_OnContactPropertyChangeDelegate;
		public DMSNMessengerEvents_OnContactBlockChangeEventHandler m_OnContactBlockChangeDelegate;
		public DMSNMessengerEvents_OnContactPagerChangeEventHandler m_OnContactPagerChangeDelegate;
		public DMSNMessengerEvents_OnContactPhoneChangeEventHandler m_OnContactPhoneChangeDelegate;
		public DMSNMessengerEvents_OnUnreadEmailChangeEventHandler m_OnUnreadEmailChangeDelegate;
		public DMSNMessengerEvents_OnEmoticonListChangeEventHandler m_OnEmoticonListChangeDelegate;

		/// <summary>
		/// Internal, so instances can only be created from within this assembly; it starts with no
		/// delegates assigned, so every callback does nothing until a field is set.
		/// </summary>
		internal DMSNMessengerEvents_SinkHelper()
		{
			// Sets the cookie to zero, which is also the Int32 default, so a freshly built helper
			// always reports a zero cookie.
			m_dwCookie = 0;
		}

		// Interface Methods
		public void OnGroupAdded(Int32 param0, object param1)
		{
			// Each forwarding method follows this pattern: check the field for null, then call it
			// with the same arguments, so an event with no subscriber is dropped silently instead
			// of raising a NullReferenceException.
			if (m_OnGroupAddedDelegate != null)
				m_OnGroupAddedDelegate(param0, param1);
		}
		public void OnGroupRemoved(Int32 param0, object param1)
		{
			if (m_OnGroupRemovedDelegate != null)
				m_OnGroupRemovedDelegate(param0, param1);
		}
		public void OnGroupNameChanged(Int32 param0, object param1)
		{
			if (m_OnGroupNameChangedDelegate != null)
				m_OnGroupNameChangedDelegate(param0, param1);
		}
		/// <summary>
		/// Three-argument callbacks pass the int first and both objects after it, in the order
		/// received.
		/// </summary>
		public void OnContactAddedToGroup(Int32 param0, object param1, object param2)
		{
			if (m_OnContactAddedToGroupDelegate != null)
				m_OnContactAddedToGroupDelegate(param0, param1, param2);
		}
		public void OnContactRemovedFromGroup(Int32 param0, object param1, object param2)
		{
			if (m_OnContactRemovedFromGroupDelegate != null)
				m_OnContactRemovedFromGroupDelegate(param0, param1, param2);
		}
		public void OnIMWindowCreated(object param0)
		{
			if (m_OnIMWindowCreatedDelegate != null)
				m_OnIMWindowCreatedDelegate(param0);
		}
		public void OnIMWindowDestroyed(object param0)
		{
			if (m_OnIMWindowDestroyedDelegate != null)
				m_OnIMWindowDestroyedDelegate(param0);
		}
		public void OnIMWindowContactAdded(object param0, object param1)
		{
			if (m_OnIMWindowContactAddedDelegate != null)
				m_OnIMWindowContactAddedDelegate(param0, param1);
		}
		public void OnIMWindowContactRemoved(object param0, object param1)
		{
			if (m_OnIMWindowContactRemovedDelegate != null)
				m_OnIMWindowContactRemovedDelegate(param0, param1);
		}
		/// <summary>
		/// Parameterless callbacks like this one only signal that the event happened; the delegate
		/// receives no data.
		/// </summary>
		public void OnAppShutdown()
		{
			if (m_OnAppShutdownDelegate != null)
				m_OnAppShutdownDelegate();
		}
		public void OnSignin(Int32 param0)
		{
			if (m_OnSigninDelegate != null)
				m_OnSigninDelegate(param0);
		}
		public void OnSignout()
		{
			if (m_OnSignoutDelegate != null)
				m_OnSignoutDelegate();
		}
		public void OnContactListAdd(Int32 param0, object param1)
		{
			if (m_OnContactListAddDelegate != null)
				m_OnContactListAddDelegate(param0, param1);
		}
		public void OnContactListRemove(Int32 param0, object param1)
		{
			if (m_OnContactListRemoveDelegate != null)
				m_OnContactListRemoveDelegate(param0, param1);
		}
		public void OnMyFriendlyNameChange(Int32 param0, string param1)
		{
			if (m_OnMyFriendlyNameChangeDelegate != null)
				m_OnMyFriendlyNameChangeDelegate(param0, param1);
		}
		/// <summary>
		/// The MISTATUS value is handed on as is with no range check, so handlers must cope with
		/// any value the caller sends.
		/// </summary>
		public void OnMyStatusChange(Int32 param0, MISTATUS param1)
		{
			if (m_OnMyStatusChangeDelegate != null)
				m_OnMyStatusChangeDelegate(param0, param1);
		}
		public void OnMyPhoneChange(MPHONE_TYPE param0, string param1)
		{
			if (m_OnMyPhoneChangeDelegate != null)
				m_OnMyPhoneChangeDelegate(param0, param1);
		}
		public void OnMyPropertyChange(Int32 param0, MCONTACTPROPERTY param1, object param2)
		{
			if (m_OnMyPropertyChangeDelegate != null)
				m_OnMyPropertyChangeDelegate(param0, param1, param2);
		}
		public void OnContactFriendlyNameChange(Int32 param0, object param1, string param2)
		{
			if (m_OnContactFriendlyNameChangeDelegate != null)
				m_OnContactFriendlyNameChangeDelegate(param0, param1, param2);
		}
		public void OnContactStatusChange(object param0, MISTATUS param1)
		{
			if (m_OnContactStatusChangeDelegate != null)
				m_OnContactStatusChangeDelegate(param0, param1);
		}
		public void OnContactPropertyChange(Int32 param0, object param1, MCONTACTPROPERTY param2, object param3)
		{
			if (m_OnContactPropertyChangeDelegate != null)
				m_OnContactPropertyChangeDelegate(param0, param1, param2, param3);
		}
		public void OnContactBlockChange(Int32 param0, object param1, bool param2)
		{
			if (m_OnContactBlockChangeDelegate != null)
				m_OnContactBlockChangeDelegate(param0, param1, param2);
		}
		public void OnContactPagerChange(Int32 param0, object param1, bool param2)
		{
			if (m_OnContactPagerChangeDelegate != null)
				m_OnContactPagerChangeDelegate(param0, param1, param2);
		}
		public void OnContactPhoneChange(Int32 param0, object param1, MPHONE_TYPE param2, string param3)
		{
			if (m_OnContactPhoneChangeDelegate != null)
				m_OnContactPhoneChangeDelegate(param0, param1, param2, param3);
		}
		/// <summary>
		/// The bool is passed by reference so a handler can change it and the change flows back to
		/// the caller of OnUnreadEmailChange; if no delegate is set, param2 keeps the value it came
		/// in with.
		/// </summary>
		public void OnUnreadEmailChange(MUAFOLDER param0, Int32 param1, ref bool param2)
		{
			// With several handlers combined in this field, each sees the value left by the one
			// before it, and the caller gets the last handler's value.
			if (m_OnUnreadEmailChangeDelegate != null)
				m_OnUnreadEmailChangeDelegate(param0, param1, ref param2);
		}
		/// <summary>
		/// Carries no arguments, so the delegate learns only that the event occurred.
		/// </summary>
		public void OnEmoticonListChange()
		{
			if (m_OnEmoticonListChangeDelegate != null)
				m_OnEmoticonListChangeDelegate();
		}
	}
}
