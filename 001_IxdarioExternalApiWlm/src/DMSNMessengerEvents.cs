/*
 * Declares a dispatch-only COM event interface, DMSNMessengerEvents, whose members are bound by
 * DispId, and one delegate type for each of its methods. Each delegate copies the parameter list
 * and marshaling attributes of the method with the same name suffix, so a sink can pass arguments
 * straight on to a handler. Interface methods have no managed body: InternalCall with
 * MethodCodeType.Runtime leaves the runtime to supply the call. PreserveSig keeps each void
 * signature as declared rather than adding a hidden HRESULT return. The delegates are marked
 * ComVisible(false), so they stay on the managed side and are not exposed to COM.
 */
namespace Ixdario.ExternalApi.Wlm {
    using System.Runtime.InteropServices;
    using Ixdario.ExternalApi.Wlm;
    using System.Runtime.CompilerServices;


    /// <summary>
    /// With InterfaceIsIDispatch, calls are matched by DispId and not by vtable slot, so the
    /// methods can appear out of numeric order. No two members share a DispId. The Guid must match
    /// the IID the event source uses for this interface, or a sink built on it cannot be connected.
    /// </summary>
    [ComImport()]
    [Guid("3824755B-F0AB-409A-A30D-14B8107DE0EA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface DMSNMessengerEvents {
        /// <summary>
        /// The group methods, DispIds 1045 to 1047, share one shape: the int hr first, then the
        /// group as an IDispatch object, which arrives as a late-bound object.
        /// </summary>
        [DispId(1045)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnGroupAdded([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1046)]
        void OnGroupRemoved([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
        [DispId(1047)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnGroupNameChanged([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
        /// <summary>
        /// Dispatch arguments bind by position, so the group-then-contact order here and in the
        /// delegate must stay as it is; swapping them would hand each object to the wrong
        /// parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1048)]
        void OnContactAddedToGroup([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1049)]
        void OnContactRemovedFromGroup([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
        /// <summary>
        /// The IM window methods, DispIds 1041 to 1044, take no hr parameter, unlike the group
        /// methods above.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1041)]
        void OnIMWindowCreated([In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1042)]
        void OnIMWindowDestroyed([In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
        /// <summary>
        /// Contact comes before window here, the reverse of the group methods, where the group
        /// comes first.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1043)]
        void OnIMWindowContactAdded([In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1044)]
        void OnIMWindowContactRemoved([In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
        /// <summary>
        /// Takes no arguments, so a handler learns only that the event fired.
        /// </summary>
        [DispId(1032)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnAppShutdown();
        /// <summary>
        /// Carries only the int hr; the OnSignout member below has no parameters at all.
        /// </summary>
        [DispId(1024)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnSignin([In()] int hr);
        [DispId(1025)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnSignout();
        /// <summary>
        /// The add and remove list methods, 1026 and 1027, take the hr and the contact as an
        /// IDispatch object.
        /// </summary>
        [DispId(1026)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnContactListAdd([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1027)]
        void OnContactListRemove([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
        /// <summary>
        /// The BStr marshaling delivers the text as a managed string.
        /// </summary>
        [DispId(1029)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnMyFriendlyNameChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrPrevFriendlyName);
        /// <summary>
        /// ComAliasName records the type-library alias of the enum parameter; the value crosses as
        /// the enum's underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1031)]
        void OnMyStatusChange([In()] int hr, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] MISTATUS mMyStatus);
        /// <summary>
        /// One of the few "My" methods without an hr; it takes the phone type and the number as a
        /// BStr string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1038)]
        void OnMyPhoneChange([In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrNumber);
        /// <summary>
        /// UnmanagedType.Struct marshals vPropVal as a VARIANT, so the handler gets a boxed value
        /// whose runtime type depends on what the sender put in it and must be checked before use.
        /// </summary>
        [DispId(1033)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnMyPropertyChange([In()] int hr, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In()] [MarshalAs(UnmanagedType.Struct)] object vPropVal);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1028)]
        void OnContactFriendlyNameChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrPrevFriendlyName);
        /// <summary>
        /// Unlike the other contact methods, it takes no hr and puts the contact before the status
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1030)]
        void OnContactStatusChange([In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] MISTATUS mStatus);
        /// <summary>
        /// Same VARIANT handling of vPropVal as OnMyPropertyChange, with the contact object added
        /// after hr.
        /// </summary>
        [DispId(1034)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnContactPropertyChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In()] [MarshalAs(UnmanagedType.Struct)] object vPropVal);
        /// <summary>
        /// The block and pager methods share the hr-contact-bool shape and differ only in DispId,
        /// 1035 against 1036.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1035)]
        void OnContactBlockChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] bool pBoolBlock);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1036)]
        void OnContactPagerChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] bool pBoolPage);
        /// <summary>
        /// The contact's counterpart of OnMyPhoneChange, with hr and the contact placed in front of
        /// the phone type and number.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1037)]
        void OnContactPhoneChange([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrNumber);
        /// <summary>
        /// pBoolfEnableDefault is the interface's only by-reference parameter; with In and Out, a
        /// value the sink writes back is returned to the event source.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1039)]
        void OnUnreadEmailChange([In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MUAFOLDER")] MUAFOLDER mFolder, [In()] int cUnreadEmail, [In()] [Out()] ref bool pBoolfEnableDefault);
        /// <summary>
        /// Has no parameters and the highest DispId in the interface, 1050.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1050)]
        void OnEmoticonListChange();
    }
    
    /// <summary>
    /// ComVisible(false) keeps this delegate, and each one below, on the managed side; its
    /// parameters mirror OnGroupAdded, marshaling attributes included.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnGroupAddedEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnGroupRemovedEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnGroupNameChangedEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup);
    
    /// <summary>
    /// Group then contact, in the same order as OnContactAddedToGroup, so arguments can be passed
    /// on unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactAddedToGroupEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactRemovedFromGroupEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMGroup, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnIMWindowCreatedEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnIMWindowDestroyedEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
    
    /// <summary>
    /// Contact then window, the same order as the interface method, and the reverse of the group
    /// delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnIMWindowContactAddedEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnIMWindowContactRemovedEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pIMWindow);
    
    /// <summary>
    /// Parameterless, like the OnSignout and OnEmoticonListChange delegates below.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnAppShutdownEventHandler();
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnSigninEventHandler([In()] int hr);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnSignoutEventHandler();
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactListAddEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactListRemoveEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnMyFriendlyNameChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrPrevFriendlyName);
    
    /// <summary>
    /// The MISTATUS value reaches the handler as the enum type, not as a raw integer.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnMyStatusChangeEventHandler([In()] int hr, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] MISTATUS mMyStatus);

    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnMyPhoneChangeEventHandler([In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrNumber);
    
    /// <summary>
    /// vPropVal is a plain object holding whatever the VARIANT carried, so the handler has to test
    /// its type.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnMyPropertyChangeEventHandler([In()] int hr, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In()] [MarshalAs(UnmanagedType.Struct)] object vPropVal);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactFriendlyNameChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrPrevFriendlyName);
    
    /// <summary>
    /// No hr parameter, matching OnContactStatusChange, with the contact first and the status after
    /// it.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactStatusChangeEventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pMContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MISTATUS")] MISTATUS mStatus);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactPropertyChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MCONTACTPROPERTY")] MCONTACTPROPERTY ePropType, [In()] [MarshalAs(UnmanagedType.Struct)] object vPropVal);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactBlockChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] bool pBoolBlock);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactPagerChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] bool pBoolPage);
    
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnContactPhoneChangeEventHandler([In()] int hr, [In()] [MarshalAs(UnmanagedType.IDispatch)] object pContact, [In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MPHONE_TYPE")] MPHONE_TYPE PhoneType, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrNumber);
    
    /// <summary>
    /// The ref bool lets a handler set pBoolfEnableDefault; the change reaches the event source
    /// only if the sink passes the same variable by reference.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnUnreadEmailChangeEventHandler([In()] [ComAliasName("Ixdario.ExternalApi.Wlm.MUAFOLDER")] MUAFOLDER mFolder, [In()] int cUnreadEmail, [In()] [Out()] ref bool pBoolfEnableDefault);
    
    /// <summary>
    /// Last delegate, mirroring the parameterless OnEmoticonListChange.
    /// </summary>
    [ComVisible(false)]
    public delegate void DMSNMessengerEvents_OnEmoticonListChangeEventHandler();
}
