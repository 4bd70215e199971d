/*
 * The inverse of MapObjectToRuledParentMethod: takes the object out of the parent that the rule
 * and the relation info name under the grandparent.
 */
using System;

namespace Ixdario.Business.Services.Methods
{
	[Invoker("Ixdario.Business.Server.Services.UnmapFromRuledParentInvoker, Ixdario.Business.Server")]
	public class UnmapFromRuledParentMethod : VoidServiceMethod
	{
		public Guid ObjectUid;
		public Guid GrandparentUid;
		public RuleType ObjectCreationRule;
		public RelationInfo RelationInfo;
	}
}
