/*
 * Request whose public fields carry the query parameters; the Invoker attribute names the
 * server-side handler, and the typed Invoke returns a Composite.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Services.Methods
{
	[XmlInclude(typeof(Composite))]
	[Invoker("Ixdario.Business.Server.Services.DrillDownRuledParentObjectInvoker, Ixdario.Business.Server")]
	public class DrillDownRuledParentObjectMethod : ServiceMethod<Composite>
	{
		public Nullable<Guid> MemberUid;
		public Nullable<int> CultureId;
		public Guid GrandparentUid;
		public RuleType Rule;
		public ObjectType ObjectTypeField;
		public int Depth;
	}
}
