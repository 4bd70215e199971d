using System.Windows.Forms;
using System.Drawing;

namespace Ixdario.Windows.Forms
{
    public class MultistateControlRegion : ControlRegionBase
    {
        const int NORMAL_INDEX = 0;
        const int HIGHLITED_INDEX = 1;
        const int FOCUSED_INDEX = 2;
        const int CHECKED_INDEX = 3;
        const int DISABLED_INDEX = 4;
       
        private Image multiStateImage;
        private Image overlayImage;

        public Image MultiStateImage
        {
            get { return this.multiStateImage; }
            set { this.multiStateImage = value; }
        }

        public Image OverlayImage
        {
            get { return this.overlayImage; }
            set { this.overlayImage = value; }
        }

        public MultistateControlRegion(string key, Control owner)
            : base(key, owner)
        { }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.PaintStateImage(e.Graphics);
            this.PaintOverlayImage(e.Graphics);
        }

        /// <summary>
        /// Paints the current state image, according to the actual state. In case one of these state is not defined; the state image is not drawn.
        /// The method first calculate the image to draw using the following logical
        /// If <see cref="ControlRegionState.Hidden"/> then the StateImage isn't drawn
        /// If <see cref="ControlRegionState.Checked"/> then the checked image is drawn
        /// If <see cref="ControlRegionState.Highligted"/> then the highlited image is drawn
        /// If <see cref="ControlRegionState.Disabled"/> then the disabled image is drawn
        /// If none of the above state is activated, then the normal image is drawn
        /// </summary>
        public virtual void PaintStateImage(Graphics graphics)
        {
            if ((this.State & ControlRegionState.Hidden) == ControlRegionState.Hidden) { return; }
            if (this.multiStateImage == null) { return; }

            Bitmap oneImageOnly = null;
            Graphics oneImageGraphics = null;

            try
            {
                int index = 0;

                if (!this.Owner.Enabled || (this.State & ControlRegionState.Disabled) == ControlRegionState.Disabled)
                {
                    index = DISABLED_INDEX;
                }
                else if ((this.State & ControlRegionState.Checked) == ControlRegionState.Checked
                    || (this.State & ControlRegionState.Checked) == ControlRegionState.Checked)
                {
                    index = CHECKED_INDEX;
                }
                else if ((this.State & ControlRegionState.Highligted) == ControlRegionState.Highligted)
                {
                    index = HIGHLITED_INDEX;
                }

                Size s = new Size(multiStateImage.Width / 5, multiStateImage.Height);
                GraphicsUtils.CenterImage(graphics, multiStateImage, new Rectangle(index * s.Width, 0, s.Width, s.Height), this.Bounds);
            }
            finally
            {
                if (oneImageGraphics != null)
                {
                    oneImageGraphics.Dispose();
                }

                if (oneImageOnly != null)
                {
                    oneImageOnly.Dispose();
                }
            }
        }

        public virtual void PaintOverlayImage(Graphics graphics)
        {
            if ((this.State & ControlRegionState.Hidden) == ControlRegionState.Hidden) { return; }
            if (this.OverlayImage == null) { return; }

            GraphicsUtils.CenterImage(graphics, overlayImage, Bounds);
        }
    }
}
