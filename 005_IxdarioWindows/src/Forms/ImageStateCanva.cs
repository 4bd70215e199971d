/*
 * A canvas that draws one frame of a five-frame horizontal image strip, picked by ImageState cast
 * to an int and centred in its client area through GraphicsUtils.DrawImage. Setting
 * MultiStateImage repaints at once; setting ImageState does not invalidate, so the caller must
 * trigger the repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Ixdario.Windows.Forms
{
    public class ImageStateCanva : Canva
    {
        private ImageState imageState;
        private Image multiStateImage;

        public ImageState ImageState
        {
            get 
            {
                return imageState;
            }
            set
            {
                imageState = value;
            }
        }

        public Image MultiStateImage
        {
            get { return multiStateImage; }
            set
            {
                multiStateImage = value;
                Invalidate();
            }
        }
        
        public ImageStateCanva() : base()
        {}

        public ImageStateCanva(IContainer container) : this ()
        {
            // Adds the canvas to the given container so the container keeps track of it as a
            // component.
            container.Add(this);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Visible && multiStateImage != null)
            {
                // Frame width is one fifth of the strip. For a 250x50 strip, an ImageState whose
                // value is 2 reads the source rectangle at x = 100, 50 pixels wide.
                Size destRectSize = new Size(multiStateImage.Width / 5, multiStateImage.Height);
                Rectangle destRect = new Rectangle(0, 0, Width, Height);
                GraphicsUtils.DrawImage(e.Graphics, multiStateImage,
                    new Rectangle((int)imageState * destRectSize.Width, 0, destRectSize.Width, destRectSize.Height),
                    destRect, ImageLayout.Center);
            }
        }
    }
}
