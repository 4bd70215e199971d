/*
 * Implements a button-like canvas made of two stacked child canvases: a background image filling
 * the whole area and an icon image inset by Padding. Mouse events on the icon child are raised
 * again as this canvas's own events, so subscribers attach only to the MultistateCanva. Before
 * painting, one ImageState is chosen from this canvas's enabled flag and the icon child's checked
 * or highlighted state. That state is then pushed to both children, and the base paints them.
 */
namespace Ixdario.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class MultistateCanva : Canva {

        #region Properties

        #region Private Properties
        /// <summary>
        /// The background is added as the first child and the icon as the second, so the icon sits
        /// above the background.
        /// </summary>
        private ImageStateCanva backgroundImageState;

        private ImageStateCanva iconImageState;

        #endregion


        public Image BackgroundStateImage {
            get {
                return this.backgroundImageState.MultiStateImage;
            }
            set {
                // Assigning a different image disposes the previous one, so an image given here
                // belongs to this canvas afterwards. Assigning the same instance again keeps it.
                if (this.backgroundImageState.MultiStateImage != null && this.backgroundImageState.MultiStateImage != value)
                    this.backgroundImageState.MultiStateImage.Dispose();

                this.backgroundImageState.MultiStateImage = value;
            }
        }

        public Image IconStateImage {
            get {
                return this.iconImageState.MultiStateImage;
            }
            set {
                if (this.iconImageState.MultiStateImage != null && this.iconImageState.MultiStateImage != value)
                    this.iconImageState.MultiStateImage.Dispose();

                this.iconImageState.MultiStateImage = value;
            }
        }

        private Padding padding;
        public Padding Padding {
            get {
                return padding;
            }
            set {
                // The icon child is repositioned at once so the new inset applies without waiting
                // for a bounds change.
                this.padding = value;
                this.ResizeIconImageState();
            }
        }

        #endregion

        #region Constructor
        public MultistateCanva() {

            this.backgroundImageState = new ImageStateCanva();
            this.iconImageState = new ImageStateCanva();

            // The icon child covers most of the canvas and receives the mouse input, so its events
            // are passed up to the MultistateCanva's subscribers.
            this.iconImageState.MouseDown += (sender, e) => this.OnMouseDown(e);
            this.iconImageState.MouseUp += (sender, e) => this.OnMouseUp(e);
            this.iconImageState.MouseMove += (sender, e) => this.OnMouseMove(e);
            this.iconImageState.MouseLeave += (sender, e) => this.OnMouseLeave(e);
            this.iconImageState.MouseEnter += (sender, e) => this.OnMouseEnter(e);
            this.iconImageState.MouseDoubleClick += (sender, e) => this.OnMouseDoubleClick(e);

            this.iconImageState.Style = CanvaStyle.RedrawOnMouseEvents;
            this.Style = CanvaStyle.RedrawOnMouseEvents;

            // Lays out the icon with the current size. OnBoundsChanged lays out both children
            // again whenever the bounds change.
            this.ResizeIconImageState();

            this.Children.Add(this.backgroundImageState);
            this.Children.Add(this.iconImageState);
            
        }

        /// <summary>
        /// Registers the canvas in the container so disposing the container also disposes it.
        /// </summary>
        public MultistateCanva(IContainer container)
            : this() {
            container.Add(this);
        }

        #endregion

        #region Methods

        #region Public Methods
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        protected override void OnBoundsChanged(System.EventArgs e) {
            base.OnBoundsChanged(e);
            this.ResizeBackgroundImageState();
            this.ResizeIconImageState();
        }

        /// <summary>
        /// Disabled wins over everything, then Checked beats Highlighted. An enabled canvas whose
        /// icon child is both Checked and Highlighted paints as Checked.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {

            // We determine the state
            ImageState imgState = ImageState.Disabled;
            if (Enabled) {
                imgState = ImageState.None;
                if ((this.iconImageState.State & CanvaState.Checked) == CanvaState.Checked) {
                    imgState = ImageState.Checked;
                }
                else if ((this.iconImageState.State & CanvaState.Highligted) == CanvaState.Highligted) {
                    imgState = ImageState.HighLighted;
                }
            }

            // We give the same order to the children
            this.iconImageState.ImageState = imgState;
            if (this.backgroundImageState != null) {
                this.backgroundImageState.ImageState = imgState;
            }

            // We call the base to perform all children's paint
            base.OnPaint(e);

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The icon fills the area inside the padding. A 55x54 canvas with padding (4,0,0,6) puts
        /// the icon at (4,0) with size 51x48.
        /// </summary>
        private void ResizeIconImageState() {
            if (this.iconImageState != null) {
                this.iconImageState.Location = new Point(this.padding.Left, this.padding.Top);
                this.iconImageState.Width = this.Width - this.padding.Horizontal;
                this.iconImageState.Height = this.Height - this.padding.Vertical;
            }
        }

        /// <summary>
        /// The background always covers the full canvas from its origin.
        /// </summary>
        private void ResizeBackgroundImageState() {
            if (this.backgroundImageState != null) {
                this.backgroundImageState.Location = new Point(0, 0);
                this.backgroundImageState.Width = this.Width;
                this.backgroundImageState.Height = this.Height;
            }
        }

        #endregion

        #endregion
    }
}
