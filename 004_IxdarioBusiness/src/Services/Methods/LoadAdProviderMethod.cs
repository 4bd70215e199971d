/*
 * Request identified by channel id, channel version and LCID, answered with an AdProviderInfo that
 * XmlInclude registers for serialization.
 */
using System;
using System.Xml.Serialization;


namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.LoadAdProviderInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(AdProviderInfo))]
	public class LoadAdProviderMethod : ServiceMethod<AdProviderInfo>
	{
		public Guid ChannelUid;
		public string ChannelVersion;
		public int LCID;
	}
}
