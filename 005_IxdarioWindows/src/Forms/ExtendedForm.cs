/*
 * Provides a borderless form that paints its own frame and supplies resizing, caption dragging,
 * hot-key notification and optional blocking of user-initiated closing through window-message
 * handling. The constructor turns on user painting, builds the components container with a tooltip
 * and a state-button strip, and loads a skin chosen by SkinAttribute. It also registers the
 * state-button strip as a caption area that must stay clickable. WndProc sends hit-test,
 * non-client button-up, non-client double-click and hot-key messages to dedicated handlers and
 * passes everything else to the base. WmNcHitTest reads the FormBehaviour flags on each call to
 * turn client hits near the edges into sizing codes and hits in the caption band into HTCAPTION.
 */
namespace Ixdario.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Security.Permissions;
    using System.Windows.Forms;

    #region --- Event Args ---

    /// <summary>
    /// Carries the WParam of a WM_HOTKEY message, which is the identifier the hot key was
    /// registered with.
    /// </summary>
    public class HotKeyEventArgs : EventArgs {

        #region Fields

        #region Public Fields

        public int HotKey;
        
        #endregion

        #endregion

        #region Constructors

        public HotKeyEventArgs(int hotKey) {
            this.HotKey = hotKey;
        }

        #endregion

    }

    #endregion

    #region --- Main Class (ExtendedForm) ---

    /// <summary>
    /// Regular form with custom border, title and support for skinner
    /// </summary>
    [DesignerCategory("code")]
    public class ExtendedForm : Form, ISkinnable {

        #region Constructors

        #region Protected Constructors

        /// <summary>
        /// Initialize a new instance of the ExtendedForm class
        /// </summary>
        protected ExtendedForm() {
            // ResizeRedraw repaints the whole surface on resize, which the self-drawn frame
            // depends on. Double buffering avoids flicker while it redraws.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();

            // With no system frame, sizing and moving come only from the codes WmNcHitTest
            // returns.
            FormBorderStyle = FormBorderStyle.None;

            this.iconSize = new Size(16, 16);
            this.iconAlignment = HorizontalAlignment.Left;
            this.titleDirection = Direction.Horizontal;
            this.registrationWnd = null;
            
            // Adding the skin to components means Dispose(true) disposes it together with the
            // tooltip and the state strip.
            InitializeSkin(ref this.skin);
            if (this.skin != null) {
                this.components.Add(this.skin);
            }

            this.captionCanvasAuthorized = new System.Collections.Generic.List<Canva>();
            // Keeps clicks on the state buttons from being turned into window drags when they sit
            // in the caption band.
            this.captionCanvasAuthorized.Add(this.StateButtons);
        }

        #endregion

        #endregion

        #region Destructor

        ~ExtendedForm() {
            Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Static key objects give each event a single key shared by all instances for the Events
        /// handler list.
        /// </summary>
        private static readonly object EventPaintBackground = new object();
        public event PaintEventHandler PaintBackground {
            add { Events.AddHandler(EventPaintBackground, value); }
            remove { Events.RemoveHandler(EventPaintBackground, value); }
        }

        private static readonly object EventHotKeyPressed = new object();
        public event EventHandler<HotKeyEventArgs> HotKeyPressed {
            add { Events.AddHandler(EventHotKeyPressed, value); }
            remove { Events.RemoveHandler(EventHotKeyPressed, value); }
        }

        #endregion

        #region Properties

        #region Private Properties

        private IWin32Window registrationWnd;
        private SkinBase skin;
        private System.ComponentModel.IContainer components;
        private FormBehaviour formBehaviour;
        private HorizontalAlignment iconAlignment;
        private Direction titleDirection;
        private Size iconSize;
        /// <summary>
        /// When true, OnFormClosing cancels closes whose reason is UserClosing.
        /// </summary>
        private bool disableUserClosing = false;
        private ToolTip stateButtonsToolTip;
        private ToolStripCanva stateButtonsToolStrip;
        #endregion

        #region Public Properties

        public System.ComponentModel.IContainer Components {
            get { return this.components; }
        }

        public ToolStripCanva StateButtons {
            get { return this.stateButtonsToolStrip; }
        }

        public bool DisableUserClosing {
            get { return this.disableUserClosing; }
            set { this.disableUserClosing = value; }
        }

        public override string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public Direction TitleDirection {
            get { return this.titleDirection; }
            set { this.titleDirection = value; }
        }

        public HorizontalAlignment IconAlignment {
            get { return this.iconAlignment; }
            set {
                // Left and Center are accepted, and Right throws. A valid value triggers a
                // repaint.
                if (value == HorizontalAlignment.Right)
                    throw new ArgumentOutOfRangeException("IconAlignment can't be Right");
                this.iconAlignment = value;
                Invalidate();
            }
        }

        public Size IconSize {
            get { return this.iconSize; }
            set {
                this.iconSize = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the height of the band at the top where WmNcHitTest reports HTCAPTION, which lets
        /// the user drag the form.
        /// </summary>
        private int captionHeight = 38;
        [System.ComponentModel.DefaultValue(38)]
        public int CaptionHeight {
            get { return this.captionHeight; }
            set {
                this.captionHeight = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The Sizeable and Moveable flags are read on every hit test, so changes take effect
        /// immediately.
        /// </summary>
        public virtual FormBehaviour FormBehaviour {
            get { return this.formBehaviour; }
            set { this.formBehaviour = value; }
        }

        protected override CreateParams CreateParams {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get {
                return base.CreateParams;
            }
        }

        /// <summary>
        /// Lists canvases in the caption band that keep normal mouse input instead of dragging the
        /// window. Callers add their own caption controls here.
        /// </summary>
        private System.Collections.Generic.IList<Canva> captionCanvasAuthorized;
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Collections.Generic.IList<Canva> CaptionCanvaAuthorized {
            get { return this.captionCanvasAuthorized; }
        }

        #endregion

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Disable userClosing before calling Close method
        /// </summary>
        public void Close() {
            // Clears the flag first so OnFormClosing does not cancel this close.
            this.disableUserClosing = false; //Let's close
            base.Close();
        }

        #endregion

        #region Protected Methods

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                case 0x84:	//WM_NCHITTEST
                    WmNcHitTest(ref m);
                    break;
                case 0xa2:	//WM_NCLBUTTONUP
                    this.WmNcLButtonUp(ref m);
                    break;
                case 0xa3:	//WM_NCLBUTTONDBLCLK
                    // The message is swallowed with a zero result and not passed to the base, so
                    // double-clicking the caption does not maximize or restore the form.
                    m.Result = IntPtr.Zero;
                    break;
                case 0x312:	//WM_HOTKEY:
                    this.WmHotKey(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Runs default processing first. A button release over the HTCLOSE area then posts
        /// SC_CLOSE to the form itself, so closing goes through the normal closing path and
        /// OnFormClosing.
        /// </summary>
        protected virtual void WmNcLButtonUp(ref Message m) {
            base.WndProc(ref m);
            if (m.WParam == (IntPtr)20 /*HTCLOSE*/) {
                NativeMethods.SendMessage(this.Handle, 0x112u /*WM_SYSCOMMAND*/, new IntPtr(0xF060) /*SC_CLOSE*/, m.LParam);
            }
        }

        /// <summary>
        /// Only results the base reports as HTCLIENT are replaced, and sizing codes are chosen
        /// before caption codes. A 5-pixel band on each edge maps to sizing, with corners checked
        /// first. On a 400x300 form, (2, 150) gives HTLEFT and (398, 298) gives HTBOTTOMRIGHT.
        /// </summary>
        protected virtual void WmNcHitTest(ref Message m) {

            #region --- Sizing ---

            // LParam packs the screen point. The Point(int) constructor takes X from the low 16
            // bits and Y from the high 16 bits.
            Point p = this.PointToClient(new Point((int)m.LParam));

            bool sizeEnabled = (this.formBehaviour & FormBehaviour.Sizeable) == FormBehaviour.Sizeable;
            bool moveEnabled = (this.formBehaviour & FormBehaviour.Moveable) == FormBehaviour.Moveable;
            
            base.WndProc(ref m);

            if (sizeEnabled && (int)m.Result == 1 /*HTCLIENT*/) {
                if (p.X < 5) {
                    if (p.Y < 5)
                        m.Result = new IntPtr(13); //HTTOPLEFT
                    else if (p.Y > this.Height - 5)
                        m.Result = new IntPtr(16); //HTBOTTOMLEFT
                    else
                        m.Result = new IntPtr(10); //HTLEFT
                }
                else if (p.X > this.Width - 5) {
                    if (p.Y < 5)
                        m.Result = new IntPtr(14); //HTTOPRIGHT
                    else if (p.Y > this.Height - 5)
                        m.Result = new IntPtr(17); //HTBOTTOMRIGHT
                    else
                        m.Result = new IntPtr(11); //HTRIGHT
                }
                else if (p.Y < 5)
                    m.Result = new IntPtr(12); //HTTOP
                else if (p.Y > this.Height - 5)
                    m.Result = new IntPtr(15); //HTBOTTOM
            }

            #endregion

            #region --- Moving ---

            // Points still marked HTCLIENT between Y 5 and captionHeight become HTCAPTION unless
            // an authorized canvas contains them. With the default 38, a point at Y 20 over no
            // listed canvas lets the user drag the form.
            if (moveEnabled && (int)m.Result == 1 /*HTCLIENT*/ && p.Y > 5 && p.Y < this.captionHeight) {
                bool captionNotTouched = true;
                foreach (Canva canva in this.captionCanvasAuthorized) {
                    if (canva.Contains(p)) {
                        captionNotTouched = false;
                        break;
                    }
                }
                if (captionNotTouched) {
                    m.Result = new IntPtr(2); //HTCAPTION
                }
            }

            #endregion
        }

        private void WmHotKey(ref Message m) {
            // The hot-key identifier is forwarded unchanged to HotKeyPressed subscribers.
            int hotKey = m.WParam.ToInt32();
            this.OnHotKeyPressed(new HotKeyEventArgs(hotKey));
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing) {
            // The components container, which also holds the skin, is disposed only on an explicit
            // dispose, never from the finalizer.
            base.Dispose(disposing);
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// A PaintBackground subscriber replaces the default background painting completely. The
        /// base is called only when there is no subscriber.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            PaintEventHandler handler = (PaintEventHandler)Events[EventPaintBackground];
            if (handler != null) {
                handler(this, e);
            }
            else {
                base.OnPaintBackground(e);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            base.OnFormClosing(e);
            // Only closes with the UserClosing reason are blocked. Other reasons, and Close after
            // it clears the flag, go through.
            if (e.CloseReason == CloseReason.UserClosing && this.disableUserClosing) {
                e.Cancel = true;
            }
        }

        protected override void OnHandleCreated(EventArgs e) {
            // Empty theme names turn off visual styles for this window before the base handling
            // runs.
            NativeMethods.SetWindowTheme(this.Handle, "", "");
            base.OnHandleCreated(e);
        }

        protected virtual void OnHotKeyPressed(HotKeyEventArgs e) {
            EventHandler<HotKeyEventArgs> handler = (EventHandler<HotKeyEventArgs>)Events[EventHotKeyPressed];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// The first SkinAttribute found on the type or its ancestors chooses the skin by key.
        /// Without one, SkinBase.Get picks the skin for this form.
        /// </summary>
        protected virtual void InitializeSkin(ref SkinBase skin) {
            if (this.skin != null) {
                this.skin.Dispose();
            }
            Type t = this.GetType();
            foreach (object obj in t.GetCustomAttributes(typeof(SkinAttribute), true)) {
                SkinAttribute sa = (SkinAttribute)obj;
                skin = SkinBase.Get(this, sa.Key);
                return;
            }
            skin = SkinBase.Get(this);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the tooltip and state strip inside the components container so they are disposed
        /// with it. KeyPreview lets the form see key events before its child controls.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.stateButtonsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.stateButtonsToolStrip = new ToolStripCanva(this.components);
            this.SuspendLayout();
            // 
            // tooltip
            // 
            this.stateButtonsToolTip.AutoPopDelay = 5000;
            this.stateButtonsToolTip.InitialDelay = 500;
            this.stateButtonsToolTip.ReshowDelay = 0;
            this.stateButtonsToolTip.UseAnimation = false;
            // 
            // stateButtonsToolStrip
            // 
            this.stateButtonsToolStrip.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.stateButtonsToolStrip.Checked = false;
            this.stateButtonsToolStrip.Enabled = true;
            this.stateButtonsToolStrip.Interspace = 0;
            this.stateButtonsToolStrip.Key = null;
            this.stateButtonsToolStrip.Location = new System.Drawing.Point(200, 0);
            this.stateButtonsToolStrip.Orientation = Orientation.Horizontal;
            this.stateButtonsToolStrip.Owner = this;
            this.stateButtonsToolStrip.Size = new System.Drawing.Size(20, 20);
            this.stateButtonsToolStrip.Tag = null;
            this.stateButtonsToolStrip.ToolTip = this.stateButtonsToolTip;
            this.stateButtonsToolStrip.ToolTipText = null;
            this.stateButtonsToolStrip.Visible = true;
            // 
            // Form
            // 
            this.ClientSize = new System.Drawing.Size(363, 327);
            KeyPreview = true;
            this.Name = "ExtendedForm";
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region ISkinnable Members

        /// <summary>
        /// The ISkinnable events forward to the form's own events, so a skin can subscribe without
        /// knowing the concrete form type.
        /// </summary>
        event PaintEventHandler ISkinnable.Paint {
            add { this.Paint += value; }
            remove { this.Paint -= value; }
        }

        event EventHandler ISkinnable.Resize {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }

        event LayoutEventHandler ISkinnable.Layout {
            add { this.Layout += value; }
            remove { this.Layout -= value; }
        }

        event EventHandler ISkinnable.TextChanged {
            add { this.TextChanged += value; }
            remove { this.TextChanged -= value; }
        }

        #endregion

    }

    #endregion
}
