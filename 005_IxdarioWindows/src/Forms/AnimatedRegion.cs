/*
 * Plays a sprite-strip animation inside a region of an owner control, with the frames laid side by
 * side in one image. OnPaint works out the frame count from the image and region widths, starts
 * the timer once when AutoStart is set, and draws the current slice. Each timer tick moves the
 * frame index according to LoopMode. It then either ends the run with AnimationEnd, or raises
 * FrameChanged and invalidates the region.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace Ixdario.Windows.Forms
{
    public class AnimatedRegion : ControlRegionBase, IDisposable
    {
        /// <summary>
        /// Frame strip owned by the region, which disposes it. Frame i is the slice starting at i *
        /// Width, so a 400-pixel image in a 100-pixel region gives 4 frames.
        /// </summary>
        private Image image;

        /// <summary>
        /// Number of miliseconds that will separate two frame.
        /// </summary>
        private int period;
        private System.Threading.Timer timer;
        private int frameCount;
        private int currentFrame;
        /// <summary>
        /// Set on the first Start that actually animates and never cleared, so AutoStart in OnPaint
        /// fires only once and repainting does not undo a later Stop.
        /// </summary>
        private bool launched;
        private bool animating;
        private LoopMode loopMode;

        private bool autoStart;

        public event EventHandler AnimationEnd;
        public event EventHandler FrameChanged;

        public bool AutoStart
        {
            get { return this.autoStart; }
            set { this.autoStart = value; }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }
        
        public int Period
        {
            get { return this.period; }
            set { this.period = value; }
        }

        public LoopMode LoopMode
        {
            get { return this.loopMode; }
            set { this.loopMode = value; }
        }

        /// <summary>
        /// Step applied on each tick; it stays +1 except in UTurn mode, where it flips at either
        /// end of the strip.
        /// </summary>
        private int amount = 1;

        public AnimatedRegion(string key, Control owner)
            : base(key, owner)
        {
            // Due time and period of -1 keep the timer dormant until Animate switches it on.
            this.timer = new System.Threading.Timer(OnTimerCallback, null, -1, -1);
            this.frameCount = 0;
            // -1 means before the first frame: the first tick raises it to 0, and OnPaint clamps
            // it to 0 when drawing.
            this.currentFrame = -1;
            this.autoStart = true;
        }

        private void Animate(bool animate)
        {
            if (animate != animating)
            {
                if (animate)
                {
                    this.launched = true;
                    this.animating = animate;
                    // Due time 0 fires the first tick at once, then every Period milliseconds.
                    this.timer.Change(0, period);
                }
                else
                {
                    this.animating = animate;
                    this.timer.Change(-1, -1);
                }
            }
        }

        public void Start()
        {
            // If any condition fails this passes false, which stops a running animation.
            this.Animate(!this.DesignMode && this.Visible && this.Enabled && this.Owner != null && this.Owner.Visible);
        }

        public void Stop()
        {
            this.Animate(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Stop();
                if (this.image != null) { this.image.Dispose(); }
                if (this.timer != null) { this.timer.Dispose(); }
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.image == null) { return; }

            if (this.Width <= 0) { return; }

            // Recomputed on every paint, so the timer callback only sees a real frame count after
            // the region has been painted with a non-zero width.
            this.frameCount = this.image.Width / this.Width;

            if (this.frameCount <= 0) { return; }

            if (this.autoStart && !this.launched)
            {
                this.Start();
            }

            int currentIndex = Math.Max(0, currentFrame);

            e.Graphics.DrawImage(this.image, this.Bounds, new Rectangle(currentIndex * this.Width, 0, this.Width, this.Height), GraphicsUnit.Pixel);
        }

        private void OnTimerCallback(object state)
        {
            this.currentFrame += (this.amount);

            // In Single mode, reaching frameCount ends the run: the index returns to -1 so OnPaint
            // shows frame 0, and no FrameChanged is raised for that tick.
            if (this.LoopMode == LoopMode.Single && this.currentFrame == this.frameCount)
            {
                this.currentFrame = -1;
                this.Stop();
                this.OnAnimationEnd(EventArgs.Empty);
            }
            else
            {
                if(this.LoopMode == LoopMode.Loop && this.currentFrame == this.frameCount)
                {
                    this.currentFrame = 0;
                }
                else if(this.LoopMode == LoopMode.UTurn)
                {
                    // With 4 frames the index runs 0, 1, 2, 3; then 4 folds back to 2 with the
                    // step reversed, going down through 1 and 0; then -1 folds to 0 with the step
                    // forward again.
                    if(this.currentFrame < 0)
                    {
                        this.currentFrame = 0;
                        this.amount = 1;
                    }
                    else if(this.currentFrame >= this.frameCount)
                    {
                        this.currentFrame = this.frameCount - 2;
                        this.amount = -1;
                    }
                }

                this.OnFrameChanged(EventArgs.Empty);
                this.Invalidate();
            }

            System.Windows.Forms.Application.DoEvents();
        }

        protected virtual void OnAnimationEnd(EventArgs e)
        {
            // Ticks arrive on a thread-pool thread, so when the owner requires it the handler is
            // run on the owner's thread through Invoke.
            if (Owner.InvokeRequired && this.AnimationEnd != null)
            {
                this.Owner.Invoke(this.AnimationEnd, this, e);
            }
            else if (this.AnimationEnd != null)
            {
                this.AnimationEnd(this, e);
            }
        }

        protected virtual void OnFrameChanged(EventArgs e)
        {
            if (Owner.InvokeRequired && this.FrameChanged != null)
            {
                this.Owner.Invoke(this.FrameChanged, this, e);
            }
            else if (this.FrameChanged != null)
            {
                this.FrameChanged(this, e);
            }
        }
    }
}
