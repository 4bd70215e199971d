/*
 * Request carrying a Member with a transaction, a bag key and option flags; flags marked
 * DefaultValue(false) appear in the XML only when true, and EnforceCreationRule, which starts
 * true, only when false.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.UpsertMemberInvoker, Ixdario.Business.Server")]
	public class UpsertMemberMethod : ServiceMethod<Member>
	{
		public Tx Tx;
		public string BagKey;
		public Member Member;
		[DefaultValue(false)]
		public bool EnforceValidation;
		[DefaultValue(false)]
		public bool LoadIdentites;
		[DefaultValue(true)]
		public bool EnforceCreationRule = true;
	}
}
