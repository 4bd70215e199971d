/*
 * A member of the service: a composite with the member's identities on each network and its
 * buddies. Buddies are kept in memory only; the identities travel in the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	[XmlType("Member")]
	public class Member : Composite
	{
		private IdentityList identities;
		private Dictionary<Identity, Member> buddies;

		public IdentityList Identities
		{
			get { return identities; }
			set { identities = value; }
		}

		[XmlIgnore]
		public Dictionary<Identity, Member> Buddies
		{
			get { return buddies; }
		}

		public Member()
			: base(ObjectType.Member)
		{
			identities = new IdentityList();
			buddies = new Dictionary<Identity, Member>();
		}

		public override void Merge(Composite composite)
		{
			base.Merge(composite);
			Member m = composite as Member;
			if (m == null)
				return;

			identities.Merge(m.identities);
			foreach (KeyValuePair<Identity, Member> buddy in m.buddies)
				buddies[buddy.Key] = buddy.Value;
		}
	}
}
