/*
 * The notifications of the member: for whom they are, as the About window reports it.
 */
namespace Ixdario.Workflow
{
    public class NotificationController
    {
        private static readonly NotificationController instance = new NotificationController();

        public static NotificationController Instance
        {
            get { return instance; }
        }

        public override string ToString()
        {
            return string.Format("NotificationController : member {0}",
                MemberController.Instance.Member == null ? "none" : MemberController.Instance.Member.Uid.ToString());
        }
    }
}
