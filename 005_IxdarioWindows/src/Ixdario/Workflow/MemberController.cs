/*
 * Holds the member that the service answered for this installation, and its identities.
 */
using Ixdario.Business;

namespace Ixdario.Workflow
{
    public partial class MemberController
    {
        private static readonly MemberController instance = new MemberController();
        private Member member;

        public static MemberController Instance
        {
            get { return instance; }
        }

        public Member Member
        {
            get { return member; }
            internal set { member = value; }
        }

        /// <summary>The identities of the member, on every network.</summary>
        public IdentityList LivingIdentities
        {
            get { return member == null ? new IdentityList() : member.Identities; }
        }
    }
}
