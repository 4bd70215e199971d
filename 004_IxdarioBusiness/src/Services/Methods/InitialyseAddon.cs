/*
 * Start-up request for the add-on that carries first-load and event flags, a transaction, the
 * add-on id, a bag key and a culture. The reply returns a referer transaction, catalog settings
 * and a member.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[XmlInclude(typeof(InitialyseAddonResult))]
	[Invoker("Ixdario.Business.Server.Services.InitialyseAddonInvoker, Ixdario.Business.Server")]
	public class InitialyseAddonMethod : ServiceMethod<InitialyseAddonResult>
	{
		public bool FirstLoad;
		public Tx Tx;
		public Guid AddonUid;
		public string BagKey;
		public int CultureId;
		public bool DisableEvent;
	}

	public class InitialyseAddonResult
	{
		public Tx InitialReferer;
		public Catalog AddonSettings;
		public Member ExternalRegisteredMember;
	}
}
