/*
 * Draws a vertical scrollbar made of three child canvases: a top button, a bottom button and a
 * draggable thumb in the slide area between them. Two rectangles drive it. contentBounds is the
 * whole scrolled content, whose Y is the scroll offset, and displayBounds is the visible window.
 * InternalScroll clamps the offset so the content keeps covering the window, maps that offset onto
 * the slide area by the ratio slideArea.Height / contentBounds.Height to place the thumb, and
 * raises Scroll. The owner's mouse wheel and Up/Down keys (only while the cursor is over it),
 * button presses with a repeat timer and thumb drags all end in InternalScroll. Every picture is
 * looked up in an ImageMap by a key of the form "Name$$State".
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Ixdario.Windows.Forms;
using System.Threading;
using Timer = System.Threading.Timer;

namespace Ixdario.Windows.Forms
{
    internal class ScrollbarCanva : Canva
    {
        private Canva firstButton;
        private Canva secondButton;
        private MouveableCanva trackBar;

        private ImageMap imageMap;
        private Rectangle contentBounds;
        private Rectangle displayBounds;
        private Rectangle slideArea;
        /// <summary>
        /// Content pixels moved per wheel notch, key press, button press or timer tick; a positive
        /// amount moves the content down and reveals its earlier part.
        /// </summary>
        private int scrollAmount = 41;
        private MouseEventHandler ownerMouseWheelHandler;
        private KeyEventHandler ownerKeyDownHandler;
        /// <summary>
        /// Created stopped (infinite due time and period); StartTimer replaces it with a running
        /// one.
        /// </summary>
        private Timer timer;

        public int ScrollAmount
        {
            get { return scrollAmount; }
            set { scrollAmount = value; }
        }

        public Rectangle ContentBounds
        {
            get { return contentBounds; }
            set
            {
                contentBounds = value;
                // Assigning either rectangle re-clamps the offset, repositions the thumb and
                // raises Scroll.
                InternalScroll(0);
            }
        }

        public Rectangle DisplayBounds
        {
            get { return displayBounds; }
            set
            {
                displayBounds = value;
                InternalScroll(0);
            }
        }

        public ImageMap ImageMap
        {
            get { return imageMap; }
            set
            {
                imageMap = value;
                // Child sizes come from the "$$Normal" images, so the map must hold those keys;
                // the thumb height is later overwritten by SetTrackbar.
                firstButton.Size = imageMap.GetSize("TopButton$$Normal");
                secondButton.Size = imageMap.GetSize("BottomButton$$Normal");
                trackBar.Size = imageMap.GetSize("TrackBarBody$$Normal");
                InternalScroll(0);
            }
        }

        private bool IsMouseOver
        {
            get
            {
                if (Owner != null)
                {
                    // With a parent, the cursor in owner client coordinates is tested against the
                    // parent's bounds.
                    if (this.Parent != null)
                    {
                        Point pt = Owner.PointToClient(Cursor.Position);
                        if (Parent.Contains(pt)) return true;
                    }
                    else
                    {
                        // Without a parent, the client point is shifted by the owner's origin so
                        // it can be compared with Owner.Bounds, which is in the owner's parent
                        // coordinates.
                        Point pt = Owner.PointToClient(Cursor.Position);
                        pt.X += Owner.Bounds.X;
                        pt.Y += Owner.Bounds.Y;
                        if (Owner.Bounds.Contains(pt)) return true;
                    }
                }
                return false;
            }
        }

        public ScrollbarCanva()
        {
            InitializeChildren();
            ownerMouseWheelHandler = new MouseEventHandler(Owner_MouseWheel);
            ownerKeyDownHandler = new KeyEventHandler(Owner_KeyDown);
            timer = new Timer(new TimerCallback(TimerCallback), null, Timeout.Infinite, Timeout.Infinite);
        }

        public ScrollbarCanva(System.ComponentModel.IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// The finalizer passes false, so the image map and timer are released only by an explicit
        /// Dispose.
        /// </summary>
        ~ScrollbarCanva()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The scrollbar disposes the ImageMap assigned to it, so that map is unusable
                // afterwards wherever else it is referenced.
                if (imageMap != null) imageMap.Dispose();
                if (timer != null) timer.Dispose();
            }
        }

        protected override void OnBoundsChanged(EventArgs e)
        {
            base.OnBoundsChanged(e);
            // Top button at the top, bottom button flush with the bottom, and the slide area is
            // the gap between: Height 200 with 17-pixel buttons gives slideArea (0,17,Width,166).
            firstButton.Location = new Point(0, 0);
            secondButton.Location = new Point(0, Height - secondButton.Height);
            slideArea = new Rectangle(0, firstButton.Bottom, Width, secondButton.Top - firstButton.Bottom);
            InternalScroll(0);
        }

        protected override void MapOwnerEvents()
        {
            base.MapOwnerEvents();
            if (Owner != null)
            {
                // Wheel and key input arrive on the owner control, not on this canvas;
                // UnmapOwnerEvents removes the same stored delegates.
                Owner.MouseWheel += ownerMouseWheelHandler;
                Owner.KeyDown += ownerKeyDownHandler;
            }
        }

        protected override void UnmapOwnerEvents()
        {
            base.UnmapOwnerEvents();
            if (Owner != null)
            {
                Owner.MouseWheel -= ownerMouseWheelHandler;
                Owner.KeyDown -= ownerKeyDownHandler;
            }
        }

        public void ResetScroll()
        {
            // Aligns the content top with the display top and raises Scroll without repositioning
            // the thumb.
            contentBounds.Y = displayBounds.Y;
            OnScroll(EventArgs.Empty);
        }

        #region Private

        private void InitializeChildren()
        {
            firstButton = new Canva();
            firstButton.Key = "TopButton";
            firstButton.Style = CanvaStyle.RedrawOnMouseEvents;
            firstButton.MouseDown += new MouseEventHandler(firstButton_MouseDown);
            firstButton.MouseUp += new MouseEventHandler(buttons_MouseUp);
            firstButton.Paint += new PaintEventHandler(firstButton_Paint);
            Children.Add(firstButton);

            secondButton = new Canva();
            secondButton.Key = "BottomButton";
            secondButton.Style = CanvaStyle.RedrawOnMouseEvents;
            secondButton.MouseDown += new MouseEventHandler(secondButton_MouseDown);
            secondButton.MouseUp += new MouseEventHandler(buttons_MouseUp);
            secondButton.Paint += new PaintEventHandler(secondButton_Paint);
            Children.Add(secondButton);

            trackBar = new MouveableCanva();
            trackBar.Key = "TrackBar";
            trackBar.Paint += new PaintEventHandler(trackBar_Paint);
            trackBar.MouseDrag += new EventHandler<MouseDragEventArgs>(trackBar_MouseDrag);
            Children.Add(trackBar);
        }

        private void CheckVisibility()
        {
            // Hides the whole scrollbar whenever the content fits in the display.
            if (contentBounds.Height <= displayBounds.Height)
            {
                Visible = false;
                return;
            }
            Visible = true;
        }

        private void SetTrackbar()
        {
            SetTrackbar(trackBar.Y);
        }

        private void SetTrackbar(int value)
        {
            // Empty or fitting content hides the thumb, disables both buttons and resets the
            // offset; this also keeps ConvertFrom from dividing by a zero height.
            if (contentBounds.Height == 0 || contentBounds.Height <= displayBounds.Height)
            {
                trackBar.Visible = false;
                firstButton.Enabled = false;
                secondButton.Enabled = false;
                contentBounds.Y = displayBounds.Y;
                return;
            }
            trackBar.Visible = true;
            firstButton.Enabled = true;
            secondButton.Enabled = true;
            // Thumb length is the visible share of the slide area: display 100, content 400, slide
            // 166 gives 41.
            trackBar.Height = ConvertFrom(displayBounds.Height);
            int y = value;
            // Keeps the thumb wholly inside the slide area.
            if (y < slideArea.Y)
            {
                y = slideArea.Y;
            }
            else if (y > slideArea.Bottom - trackBar.Height)
            {
                y = slideArea.Bottom - trackBar.Height;
            }
            trackBar.Location = new Point(0, y);
        }

        private void OnScroll(EventArgs e)
        {
            if (Scroll != null) Scroll(this, e);
        }

        private void TimerCallback(object state)
        {
            // The timer ticks on a pool thread; the scroll moves canvases, so it runs on the owner's thread.
            if (Owner != null && Owner.InvokeRequired)
                Owner.BeginInvoke(new Action<int>(InternalScroll), state);
            else
                InternalScroll((int)state);
        }

        private void StartTimer(int amount)
        {
            StopTimer();
            // First repeat after 1000 ms, then every 100 ms, with the amount passed as the
            // callback state.
            timer = new Timer(new TimerCallback(TimerCallback), amount, 1000, 100);
        }

        private void StopTimer()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        private void InternalScroll(int amount)
        {
            int y = contentBounds.Y + amount;
            // Clamps y between displayBounds.Bottom - contentBounds.Height and displayBounds.Top,
            // so no gap shows above or below the content.
            if (contentBounds.Height >= displayBounds.Height)
            {
                if (y > displayBounds.Top)
                {
                    y = displayBounds.Top;
                }
                if (y + contentBounds.Height < displayBounds.Bottom)
                {
                    y = displayBounds.Bottom - contentBounds.Height;
                }
            }
            contentBounds.Y = y;

            // Example: display (0,0,w,100), content height 400, Y 0, amount -41 gives Y -41 and
            // thumb Y 17 + (41 * 166 / 400) = 17 + 17 = 34.
            y = slideArea.Y + ConvertFrom(displayBounds.Y - contentBounds.Y);
            SetTrackbar(y);
            OnScroll(EventArgs.Empty);
        }

        private string GetStateKey(Canva canva)
        {
            return FormatStateKey(canva.State, (string)canva.Key);
        }

        /// <summary>
        /// Priority is Disabled, then Checked, then Highlighted, else Normal; a pressed enabled top
        /// button yields "TopButton$$Checked".
        /// </summary>
        private string FormatStateKey(CanvaState state, string key)
        {
            string suffix = "Normal";
            if ((state & CanvaState.Disabled) == CanvaState.Disabled)
            {
                suffix = "Disabled";
            }
            else if ((state & CanvaState.Checked) == CanvaState.Checked)
            {
                suffix = "Checked";
            }
            else if ((state & CanvaState.Highligted) == CanvaState.Highligted)
            {
                suffix = "Highlighted";
            }
            return string.Format("{0}$${1}", key, suffix);
        }

        /// <summary>
        /// Content pixels to slide-area pixels; the float result is truncated toward zero.
        /// </summary>
        private int ConvertFrom(int value)
        {
            return (int)((float)value * slideArea.Height / contentBounds.Height);
        }

        /// <summary>
        /// Inverse of ConvertFrom, slide-area pixels to content pixels.
        /// </summary>
        private int ConvertTo(int value)
        {
            return (int)((float)value * contentBounds.Height / slideArea.Height);
        }

        #endregion

        #region Events

        private void Owner_MouseWheel(object sender, MouseEventArgs e)
        {
            if (IsMouseOver)
            {
                // Only the sign of Delta counts, so each wheel event moves one scrollAmount
                // regardless of its size.
                int amount = e.Delta > 0 ? scrollAmount : -scrollAmount;
                InternalScroll(amount);
            }
        }

        private void Owner_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsMouseOver)
            {
                // KeyData includes modifiers, so Shift+Up or Ctrl+Down match neither case and do
                // not scroll.
                switch (e.KeyData)
                {
                    case Keys.Up: InternalScroll(scrollAmount); break;
                    case Keys.Down: InternalScroll(-scrollAmount); break;
                }
            }
        }

        private void trackBar_MouseDrag(object sender, MouseDragEventArgs e)
        {
            int oldy = trackBar.Y;
            // Example: a drag 17 pixels down gives ConvertTo(-17) = -17 * 400 / 166, truncated to
            // -40; InternalScroll then places the thumb from the new offset rather than from the
            // drag itself.
            int newy = e.OriginalBounds.Y + e.Offset.Y;
            int amount = ConvertTo(oldy - newy);
            InternalScroll(amount);
        }

        private void firstButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Scroll once at once; the timer then repeats the same amount while the button is
            // held.
            InternalScroll(scrollAmount);
            StartTimer(scrollAmount);
        }

        private void secondButton_MouseDown(object sender, MouseEventArgs e)
        {
            InternalScroll(-scrollAmount);
            StartTimer(-scrollAmount);
        }

        private void buttons_MouseUp(object sender, MouseEventArgs e)
        {
            if (timer != null)
            {
                // Releasing either button stops the repeat.
                timer.Dispose();
            }
        }

        private void buttons_MouseLeave(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }

        private void firstButton_Paint(object sender, PaintEventArgs e)
        {
            string s = GetStateKey(firstButton);
            imageMap.DrawImage(e.Graphics, s, new Point(0,0));
        }

        private void secondButton_Paint(object sender, PaintEventArgs e)
        {
            string s = GetStateKey(secondButton);
            imageMap.DrawImage(e.Graphics, s, new Point(0,0));
        }

        /// <summary>
        /// Three-slice drawing: top cap, body tiled between the caps and bottom cap, then an
        /// overlay centered on the whole thumb. Cap heights always come from the Normal images,
        /// whatever the state.
        /// </summary>
        private void trackBar_Paint(object sender, PaintEventArgs e)
        {
            CanvaState s = trackBar.State;
            int trackBarTopHeight, trackBarBottomHeight;

            Size size = imageMap.GetSize("TrackBarTop$$Normal");
            trackBarTopHeight = size.Height;

            size = imageMap.GetSize("TrackBarBottom$$Normal");
            trackBarBottomHeight = size.Height;

            imageMap.DrawImage(e.Graphics, FormatStateKey(s, "TrackBarTop"), new Point(0, 0));
            imageMap.DrawImage(e.Graphics, FormatStateKey(s, "TrackBarBody"), new Rectangle(0, trackBarTopHeight, trackBar.Width, trackBar.Height - (trackBarTopHeight + trackBarBottomHeight)), ImageLayout.Tile);
            imageMap.DrawImage(e.Graphics, FormatStateKey(s, "TrackBarBottom"), new Point(0, trackBar.Height - trackBarBottomHeight));
            imageMap.DrawImage(e.Graphics, FormatStateKey(s, "TrackBarOverlay"), new Rectangle(0,0,trackBar.Width,trackBar.Height), ImageLayout.Center);
        }

        #endregion

        #region Event accessor Scroll

        /// <summary>
        /// Raised after every InternalScroll and by ResetScroll, once contentBounds.Y holds the new
        /// offset.
        /// </summary>
        public event EventHandler Scroll;

        #endregion
    }

}
