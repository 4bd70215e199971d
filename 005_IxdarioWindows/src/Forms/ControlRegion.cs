using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public class ControlRegion : ControlRegionBase, IDisposable
    {
        const int NORMAL_INDEX = 0;
        const int HIGHLITED_INDEX = 1;
        const int CHECKED_INDEX = 2;
        const int FOCUSED_INDEX = 3;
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

        public ControlRegion(string key, Control owner)
            : base(key, owner)
        { }

        ~ControlRegion()
        {
            this.Dispose(false);
        }
        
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
                int index = -1;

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
                else
                {
                    index = NORMAL_INDEX;
                }

                oneImageOnly = new Bitmap(multiStateImage.Width / 5, multiStateImage.Height);
                oneImageGraphics = Graphics.FromImage(oneImageOnly);
                oneImageGraphics.DrawImage(multiStateImage, new Rectangle(0, 0, oneImageOnly.Width, oneImageOnly.Height), new Rectangle(index * oneImageOnly.Width, 0, oneImageOnly.Width, oneImageOnly.Height), GraphicsUnit.Pixel);

                graphics.DrawImage(oneImageOnly, Bounds.X + (Bounds.Width - oneImageOnly.Width) / 2, Bounds.Y + (Bounds.Height - oneImageOnly.Height) / 2);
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

            graphics.DrawImage(overlayImage, Left + (Width - overlayImage.Width) / 2, Top + (Height - overlayImage.Height) / 2);
        }

		#region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.multiStateImage != null)
                {
                    this.multiStateImage.Dispose();
                }

                if (this.overlayImage != null)
                {
                    this.overlayImage.Dispose();
                }
            }        
        }
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		#endregion
    }
}
