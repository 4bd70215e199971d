/*
 * Implements a lightweight rectangular region that is drawn and hit-tested on the surface of an
 * owning WinForms control, without being a window of its own. Location and size change only
 * through ChangeBounds. It raises a cancellable preview event, commits the new values, raises
 * BoundsChanged and, when the style asks for it, repaints the union of the old and new rectangles
 * on the owner. Enabled, Visible and the mouse feedback are all bits of one ControlRegionState
 * value. The public On* mouse methods let the owning code forward its own mouse input; they update
 * those bits, raise the matching event and optionally repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public abstract class ControlRegionBase
    {
        /// <summary>
        /// Control whose surface holds this region; may be null, in which case every invalidation
        /// call does nothing.
        /// </summary>
        private readonly Control owner;
        /// <summary>
        /// Identifier fixed at construction; there is no setter.
        /// </summary>
        private readonly object key;
        private Point location;
        private Size size;
        /// <summary>
        /// Flag set shared by Enabled, Visible, State and the mouse handlers, each of which reads
        /// or writes single bits here.
        /// </summary>
        private ControlRegionState state;
        private ControlRegionStyle style;
        private object tag;
        private bool designMode = false;

        #region Events

        public event EventHandler ControlAdded;
        public event PaintEventHandler Paint;
        /// <summary>
        /// Occurs when the mouse pointer enter the control
        /// </summary>
        public event MouseEventHandler MouseEnter;
        /// <summary>
        /// Occurs when the mouse pointer leaves the control
        /// </summary>
        public event EventHandler MouseLeave;
        /// <summary>
        /// Occurs when the mouse pointer is press down
        /// </summary>
        public event MouseEventHandler MouseDown;
        /// <summary>
        /// Occurs when the moues pointer is released
        /// </summary>
        public event MouseEventHandler MouseUp;
        /// <summary>
        /// Occurs when the mouses pointer is moving over the control
        /// </summary>
        public event MouseEventHandler MouseMouve;
        /// <summary>
        /// Occurs when the size or the position is about to change
        /// </summary>
        public event EventHandler<PreviewBoundsChangedEventArgs> PreviewBoundsChanged;
        public event EventHandler BoundsChanged;
        /// <summary>
        /// Occurs when the visible or hidden state has changed
        /// </summary>
        public event EventHandler VisibleChanged;

        #endregion

        #region Accessors

        public ControlRegionStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public bool DesignMode
        {
            get { return designMode; }
            internal set { designMode = value; }
        }

        public bool Enabled
        {
            // True unless the Disabled bit is set.
            get { return (state & ControlRegionState.Disabled) != ControlRegionState.Disabled; }
            set
            {
                // The new flags are built on a copy so the comparison below detects a real change;
                // assigning the current value again neither repaints nor does anything else.
                ControlRegionState oldstate = state;
                // The XOR runs only when the bit is already set, so here it clears it.
                if (value && (oldstate & ControlRegionState.Disabled) == ControlRegionState.Disabled) oldstate ^= ControlRegionState.Disabled;
                else if(!value) oldstate |= ControlRegionState.Disabled;
                if (oldstate != state)
                {
                    state = oldstate;
                    Invalidate();
                }
            }
        }

        public bool Visible
        {
            get { return (state & ControlRegionState.Hidden) != ControlRegionState.Hidden; }
            set
            {
                ControlRegionState oldstate = state;
                if (value && (oldstate & ControlRegionState.Hidden) == ControlRegionState.Hidden) oldstate ^= ControlRegionState.Hidden;
                else if (!value) oldstate |= ControlRegionState.Hidden;
                if (oldstate != state)
                {
                    state = oldstate;
                    // Unlike Enabled, a visibility change also raises VisibleChanged, after the
                    // repaint request.
                    Invalidate();
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        public Rectangle Bounds
        {
            // Built fresh on each read from the separate location and size fields.
            get { return new Rectangle(location, size); }
            set { ChangeBounds(value.X, value.Y, value.Width, value.Height); }
        }

        public Point Location
        {
            get { return location; }
            // Every positional setter funnels through ChangeBounds, so even a one-coordinate
            // change goes through the preview event and can be vetoed.
            set { ChangeBounds(value.X, value.Y, Width, Height); }
        }

        public Size Size
        {
            get { return size; }
            set { ChangeBounds(X, Y, value.Width, value.Height); }
        }

        public int X
        {
            get { return location.X; }
            set { ChangeBounds(value, Y, Width, Height); }
        }

        public int Y
        {
            get { return location.Y; }
            set { ChangeBounds(X, value, Width, Height); }
        }

        public int Width
        {
            get { return size.Width; }
            set { ChangeBounds(X, Y, value, Height); }
        }

        public int Height
        {
            get { return size.Height; }
            set { ChangeBounds(X, Y, Width, value); }
        }

        public int Left
        {
            get { return X; }
        }

        public int Right
        {
            // Exclusive edge like Rectangle.Right: X = 10 and Width = 5 give 15.
            get { return X + Width; }
        }

        public int Top
        {
            get { return Y; }
        }

        public int Bottom
        {
            get { return Y + Height; }
        }

        protected Control Owner
        {
            get { return owner; }
        }

        public object Key
        {
            get { return key; }
        }

        public ControlRegionState State
        {
            get { return state; }
            // Replaces the whole flag set at once and repaints, but raises no VisibleChanged even
            // if the Hidden bit flips.
            set
            {
                if (value != state)
                {
                    state = value;
                    Invalidate();
                }
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        #endregion

        public ControlRegionBase(object key, Control owner)
        {
            this.key = key;
            this.owner = owner;
            // New regions repaint on both bounds changes and mouse events until Style is
            // reassigned.
            this.style = ControlRegionStyle.RedrawOnBoundsChanged | ControlRegionStyle.RedrawOnMouseEvents;
        }

        /// <summary>
        /// True only when every bit of the argument is set in Style; the parameter shadows the
        /// field, so Style is read through the property.
        /// </summary>
        protected bool Test(ControlRegionStyle style)
        {
            return (style & Style) == style;
        }

        /// <summary>
        /// Same all-bits test against State; passing several flags requires all of them.
        /// </summary>
        protected bool Test(ControlRegionState state)
        {
            return (state & State) == state;
        }


        private void ChangeBounds(int x, int y, int width, int height)
        {
            Point newLocation = new Point(x, y);
            Size newSize = new Size(width, height);
            // No-op when neither location nor size differs, so no events fire.
            if (newLocation != location || newSize != size)
            {
                Rectangle oldBounds = Bounds;
                Rectangle newBounds = new Rectangle(newLocation, newSize);
                PreviewBoundsChangedEventArgs e = new PreviewBoundsChangedEventArgs(newBounds);
                // Handlers see the proposed rectangle and may set Cancel; a cancelled change
                // leaves location and size untouched and repaints nothing.
                OnPreviewBoundsChanged(e);
                if (!e.Cancel)
                {
                    location = newLocation;
                    size = newSize;
                    OnBoundsChanged(EventArgs.Empty);
                    if (Test(ControlRegionStyle.RedrawOnBoundsChanged))
                    {
                        // The union covers both the vacated and the newly occupied area: moving
                        // (0,0,10,10) to (20,0,10,10) invalidates (0,0,30,10).
                        Rectangle clip = Rectangle.Union(oldBounds, newBounds);
                        Invalidate(clip);
                    }
                }
            }
        }

        public bool Contains(Point pt)
        {
            return Bounds.Contains(pt);
        }

        public bool IntersectsWith(Rectangle rect)
        {
            return Bounds.IntersectsWith(rect);
        }

        public void Invalidate()
        {
            Invalidate(Bounds);
        }

        public void Invalidate(Rectangle clip)
        {
            // The clip is passed unchanged, so region bounds are taken as owner client
            // coordinates.
            if (owner != null) owner.Invalidate(clip);
        }

        protected void OwnerFullInvalidate()
        {
            // Repaints the whole owner rather than just this region.
            if (owner != null) owner.Invalidate();
        }


        public virtual void OnMouseDown(MouseEventArgs e)
        {
            // A disabled region ignores the press entirely: no state change, no event, no repaint.
            if ((state & ControlRegionState.Disabled) == ControlRegionState.Disabled) return;
            // Checked stays set for the duration of the press.
            state |= ControlRegionState.Checked;
            if (MouseDown != null) MouseDown(this, e);
            if (Test(ControlRegionStyle.RedrawOnMouseEvents)) Invalidate();
        }

        public virtual void OnMouseEnter(MouseEventArgs e)
        {
            // Enter and move set Highligted without checking Disabled, so these events reach
            // handlers even on a disabled region.
            state |= ControlRegionState.Highligted;
            if (MouseEnter != null) MouseEnter(this, e);
            if (Test(ControlRegionStyle.RedrawOnMouseEvents)) Invalidate();
        }

        public virtual void OnMouseLeave(EventArgs e)
        {
            // XOR flips the Highligted bit, which clears it when a prior enter or move has set it.
            state = state ^ ControlRegionState.Highligted;
            if (MouseLeave != null) MouseLeave(this, e);
            if (Test(ControlRegionStyle.RedrawOnMouseEvents)) Invalidate();
        }

        public virtual void OnMouseMouve(MouseEventArgs e)
        {
            state |= ControlRegionState.Highligted;
            if (MouseMouve != null) MouseMouve(this, e);
            if (Test(ControlRegionStyle.RedrawOnMouseEvents)) Invalidate();
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if ((state & ControlRegionState.Disabled) == ControlRegionState.Disabled) return;
            // Flips Checked with XOR, clearing the bit that the matching OnMouseDown set.
            state = state ^ ControlRegionState.Checked;
            if (MouseUp != null) MouseUp(this, e);
            if (Test(ControlRegionStyle.RedrawOnMouseEvents)) Invalidate();
        }

        /// <summary>
        /// Entry point for the owning code's paint pass: with Paint handlers attached they are
        /// called directly, otherwise the virtual OnPaint runs so a subclass can draw.
        /// </summary>
        internal void InvokePaint(PaintEventArgs e)
        {
            if (Paint != null) Paint(this, e);
            else OnPaint(e);
        }

        protected virtual void OnPaint(PaintEventArgs e)
        {
            if (Paint != null) Paint(this, e);
        }

        public virtual void OnControlAdded(EventArgs e)
        {
            if (ControlAdded != null) ControlAdded(this, e);
        }

        protected virtual void OnPreviewBoundsChanged(PreviewBoundsChangedEventArgs e)
        {
            // Handlers run before the bounds are committed; the Cancel flag on e is read back by
            // ChangeBounds.
            if (PreviewBoundsChanged != null) PreviewBoundsChanged(this, e);
        }

        protected virtual void OnBoundsChanged(EventArgs e)
        {
            if (BoundsChanged != null) BoundsChanged(this, e);
        }

        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null) VisibleChanged(this, e);
        }

        public virtual void Hide()
        {
            // Going through Visible keeps the change detection, repaint and VisibleChanged event.
            Visible = false;
        }

        public virtual void Show()
        {
            Visible = true;
        }
    }
}
