namespace Ixdario.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ImageAnimateCanva : Canva
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ImageAnimateCanva"/> class.
        /// </summary>
        public ImageAnimateCanva()
        {
        }

        public ImageAnimateCanva(IContainer container)
        {
            container.Add(this);
        }

        private bool animate;
        /// <summary>
        /// Gets or sets a boolean value that indicates whether this <see cref="ImageAnimateCanva"/> is enabled for animation.
        /// </summary>
        public bool Animate
        {
            get { return animate; }
            set
            {
                if (animate != value)
                {
                    this.animate = value;
                    this.SetAnimation();
                }
            }
        }

        private Image animateImage;
        /// <summary>
        /// Gets or sets a value that represents the animated image used for animation in this <see cref="ImageAnimateCanva"/> editing.
        /// </summary>
        /// <remarks>Actually only supports animated gifs</remarks>
        public Image AnimateImage
        {
            get { return animateImage; }
            set
            {
                if (animateImage != null)
                {
                    ImageAnimator.StopAnimate(animateImage, OnFrameChanged);
                    animateImage.Dispose();
                }

                animateImage = (value == null) ? null : (Image)value.Clone();
                this.SetAnimation();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
                this.Animate = false;
            if (AnimateImage != null)
                this.AnimateImage.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this.AnimateImage != null)
            {
                ImageAnimator.UpdateFrames(AnimateImage);
                // The graphics already stands at this canva's location.
                GraphicsUtils.ZoomImage(e.Graphics, AnimateImage, new Rectangle(Point.Empty, Size));
            }
        }
        
        private void SetAnimation()
        {
            if (AnimateImage != null)
            {
                if (Animate)
                    ImageAnimator.Animate(AnimateImage, OnFrameChanged);
                else
                    ImageAnimator.StopAnimate(AnimateImage, OnFrameChanged);
            }
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
