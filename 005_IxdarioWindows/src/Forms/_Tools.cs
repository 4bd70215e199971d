/*
 * Holds a result record that pairs an object's Guid with a list of parent Guids, and a helper that
 * finds the Form hosting a Canva or a Control.
 */
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    using System;
    using System.Collections.Generic;

    public class UploadResult {

        /// <summary>
        /// The constructor stores the given list as is.
        /// </summary>
        public Guid ObjectUid;
        public List<Guid> ParentUids;

        public UploadResult(Guid objectUid, List<Guid> parentUids) {
            ObjectUid = objectUid;
            ParentUids = parentUids;
        }

    }

    public static class Tools {

        /// <summary>
        /// Acquire the form owner of a canva object sender
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public static Form FindFormOwner(object sender) {
            // Canva is tested before Control. Any other sender, including null, returns null.
            Form senderForm = null;
            if (sender is Canva) {
                senderForm = ((Canva)sender).FindForm();
            }
            else if (sender is Control) {
                senderForm = ((Control)sender).FindForm();
            }
            return senderForm;
        }

    }
}
