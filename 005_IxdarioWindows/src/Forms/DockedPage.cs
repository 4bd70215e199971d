/*
 * A panel page that always fills its parent: the Dock setter ignores the value it is given and
 * stores DockStyle.Fill. MultistateImage is only stored here; ExtendedTabControl reads it when it
 * builds the page's tab.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Ixdario.Windows.Forms
{
    public class DockedPage : NoFlickerPanel
    {
        private Image multistateImage;

        [Browsable(false)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = DockStyle.Fill; }
        }
        
        [DefaultValue(null)]
        public Image MultistateImage
        {
            get { return multistateImage; }
            set { multistateImage = value; }
        }
                
        public DockedPage()
        {
            this.Dock = DockStyle.Fill;
        }
    }
}
