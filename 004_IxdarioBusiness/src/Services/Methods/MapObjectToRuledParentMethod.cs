/*
 * Request carrying an object id, a grandparent id, a rule type and relation info; its result is a
 * nullable Guid, so the reply may hold null.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.MapObjectToRuledParentInvoker, Ixdario.Business.Server")]
	[XmlInclude(typeof(Nullable<Guid>))]
	public class MapObjectToRuledParentMethod : ServiceMethod<Nullable<Guid>>
	{
		public Guid ObjectUid;
		public Guid GrandparentUid;
		public RuleType ObjectCreationRule;
		public RelationInfo RelationInfo;
	}
}
