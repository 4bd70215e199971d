/*
 * Adds a ServiceMethod variant whose Invoke calls discard the result, and declares three request
 * types that are routed to server-side invokers by type name. ToogleIdentitiesMethod and
 * InviteBuddiesMethod return nothing, while CompleteMemberMethod returns a Member through
 * ServiceMethod<T>.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	using Ixdario.Business;

	/// <summary>
	/// Hides the base Invoke overloads with void versions, so whatever the invoker returns is
	/// dropped.
	/// </summary>
	public abstract class VoidServiceMethod : ServiceMethod
	{
		public new void Invoke(IServiceProxy service)
		{
			base.Invoke(service);
		}

		public new void Invoke(InvokerBase invoker)
		{
			base.Invoke(invoker);
		}

		public new void Invoke()
		{
			base.Invoke();
		}
	}
	[Invoker("Ixdario.Business.Server.Services.ToogleIdentitiesInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Member))]
	public class ToogleIdentitiesMethod : VoidServiceMethod
	{
		public Guid Uid;
		public IdentityList Identities;
	}
	[Invoker("Ixdario.Business.Server.Services.InviteBuddiesInvoker, Ixdario.Business.Server")]
	public class InviteBuddiesMethod : VoidServiceMethod
	{
		public Guid MemberUid;
		public string From;
		public string Message;
		public string[] Recipients;
	}
	[Invoker("Ixdario.Business.Server.Services.CompleteMemberInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Member))]
	public class CompleteMemberMethod : ServiceMethod<Member>
	{
		public Tx Tx;
		public Guid Uid;
		public string Nickname;
		public string Password;
		public string MasterEmail;
		public int CultureId;
	}
}
