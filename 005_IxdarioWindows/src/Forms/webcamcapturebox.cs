/*
 * Hosts a Video for Windows capture window as a child of this control, previews a chosen capture
 * driver in it and records a sequence to a file. The constructor lists installed driver names.
 * CreateCapture creates the capture window once, registers status and error callbacks, connects
 * the driver and starts scaled preview. StartCapture then writes capture parameters and begins
 * recording. The status callback sets Capturing and raises CaptureStarted or CaptureStopped, while
 * the error callback stores Error and raises CaptureError. Each event is marshalled to the
 * parent's thread when needed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace Ixdario.Windows.Forms {

	public class WebcamCaptureBox : Control {
		#region Constants

		public const int WM_CAP_SET_CALLBACK_ERROR      = (0x400 +   2);
		public const int WM_CAP_SET_CALLBACK_STATUS     = (0x400 +   3);
		public const int WM_CAP_SET_CALLBACK_FRAME      = (0x400 +   5);
		public const int WM_CAP_SET_CALLBACK_VIDEOSTREAM= (0x400 +   6);
		public const int WM_CAP_SET_CALLBACK_WAVESTREAM = (0x400 +   7);
		public const int WM_CAP_DRIVER_CONNECT          = (0x400 +  10);
		public const int WM_CAP_DRIVER_DISCONNECT       = (0x400 +  11);
		public const int WM_CAP_FILE_SET_CAPTURE_FILE   = (0x400 +  20);  
		public const int WM_CAP_FILE_SAVEAS             = (0x400 +  23);  
		public const int WM_CAP_FILE_ALLOC              = (0x400 +  30);  
		public const int WM_CAP_DLG_VIDEOFORMAT         = (0x400 +  41);  
		public const int WM_CAP_DLG_VIDEOSOURCE         = (0x400 +  42);  
		public const int WM_CAP_DLG_VIDEODISPLAY        = (0x400 +  43);  
		public const int WM_CAP_SET_VIDEOFORMAT         = (0x400 +  45);  
		public const int WM_CAP_SET_PREVIEW             = (0x400 +  50);  
		public const int WM_CAP_SET_PREVIEWRATE         = (0x400 +  52);  
		public const int WM_CAP_SET_SCALE               = (0x400 +  53);  
		public const int WM_CAP_GET_STATUS              = (0x400 +  54);
		public const int WM_CAP_SEQUENCE                = (0x400 +  62);  
		public const int WM_CAP_SEQUENCE_NOFILE         = (0x400 +  63);  
		public const int WM_CAP_SET_SEQUENCE_SETUP      = (0x400 +  64);  
		public const int WM_CAP_GET_SEQUENCE_SETUP      = (0x400 +  65);  
		public const int WM_CAP_STOP                    = (0x400 +  68);
		public const int WM_CAP_ABORT                   = (0x400 +  69);

		//
		// messages (strings)
		//
		public const int IDS_CAP_BEGIN              = 300;
		public const int IDS_CAP_END                = 301;

		public const int IDS_CAP_STAT_LIVE_MODE     = 500;
		public const int IDS_CAP_STAT_OVERLAY_MODE  = 501;
		public const int IDS_CAP_STAT_CAP_INIT      = 502;
		public const int IDS_CAP_STAT_CAP_FINI      = 503;
		public const int IDS_CAP_STAT_PALETTE_BUILD = 504;
		public const int IDS_CAP_STAT_OPTPAL_BUILD  = 505;
		public const int IDS_CAP_STAT_I_FRAMES      = 506;
		public const int IDS_CAP_STAT_L_FRAMES      = 507;
		public const int IDS_CAP_STAT_CAP_L_FRAMES  = 508;
		public const int IDS_CAP_STAT_CAP_AUDIO     = 509;
		public const int IDS_CAP_STAT_VIDEOCURRENT  = 510;
		public const int IDS_CAP_STAT_VIDEOAUDIO    = 511;
		public const int IDS_CAP_STAT_VIDEOONLY     = 512;
		public const int IDS_CAP_STAT_FRAMESDROPPED = 513;

		public const int IDS_CAP_WAVE_OPEN_ERROR    = 419;
		#endregion //Constants

		#region Variables
		/// <summary>
		/// Handle of the native capture window. It is zero until CreateCapture first runs, and zero
		/// again after Dispose.
		/// </summary>
		private IntPtr   cHwd;
		private string[] driverDescriptions;

		/// <summary>
		/// Kept in fields so the delegates handed to native code stay reachable for as long as the
		/// control lives.
		/// </summary>
		private capCallback  callbackOnStatus=null; // variable for the Status Callback Method
		private capCallback  callbackOnError=null;  // variable for the Error Callback Method

		private uint timeLimit;
		private Size captureSize;
		private bool captureAudio;
		private bool capturing;
		private string fileName;
		private int error;
		#endregion //Variables

		#region Native

		/// <summary>
		/// Any exception from the native call is traced and reported as a failed connection.
		/// </summary>
		private static bool capDriverConnect(IntPtr lwnd, short i) {
			try {
				return NativeMethods.SendMessage(lwnd, WM_CAP_DRIVER_CONNECT, i, IntPtr.Zero);
			}
			catch(Exception e) {
				IxdarioContext.TraceError( e, "Unexpected exception while connecting to capture driver." );
				return false;
			}
		}

		private static bool capDriverDisconnect(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_DRIVER_DISCONNECT, (short)0, IntPtr.Zero);
		}

		/// <summary>
		/// The structure is copied into unmanaged memory for the message, and that memory is freed
		/// in finally whether or not the send succeeds.
		/// </summary>
		private static bool capSetVideoFormat(IntPtr hCapWnd, NativeMethods.BITMAPINFO bmpFormat) {
			short sizeFormat = (short)Marshal.SizeOf(bmpFormat);
			IntPtr memBmpFormat = IntPtr.Zero;

			try {
				memBmpFormat = Marshal.AllocHGlobal(sizeFormat);
				Marshal.StructureToPtr(bmpFormat, memBmpFormat, true);

				return NativeMethods.SendMessage(hCapWnd, WM_CAP_SET_VIDEOFORMAT, sizeFormat, memBmpFormat);
			} 
			finally {
				if (memBmpFormat != IntPtr.Zero)
					Marshal.FreeHGlobal(memBmpFormat);
			}
		}

		private static bool capPreview(IntPtr lwnd, bool f) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SET_PREVIEW, (short)(f ? 1 : 0), IntPtr.Zero);
		}

		private static bool capPreviewScale(IntPtr lwnd, bool f) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SET_SCALE, (short)(f ? 1 : 0), IntPtr.Zero);
		}

		/// <summary>
		/// psCapParms is overwritten only when the message succeeds; otherwise the caller's value
		/// is left as it was and false is returned.
		/// </summary>
		private static bool capCaptureGetSetup(IntPtr lwnd, ref NativeMethods.CAPTUREPARMS psCapParms) {
			short sizeOfParams = (short)Marshal.SizeOf(psCapParms);
			IntPtr memCapParams = IntPtr.Zero;
			bool success=false;

			try {
				memCapParams = Marshal.AllocHGlobal(sizeOfParams);
				if (NativeMethods.SendMessage(lwnd, WM_CAP_GET_SEQUENCE_SETUP, sizeOfParams, memCapParams)) {
					psCapParms = (NativeMethods.CAPTUREPARMS) Marshal.PtrToStructure(memCapParams, typeof(NativeMethods.CAPTUREPARMS));
					success = true;
				}
			}
			finally {
				if (memCapParams != IntPtr.Zero)
					Marshal.FreeHGlobal(memCapParams);
			}
			return success;
		}

		/// <summary>
		/// Copies the parameters to unmanaged memory, sends them, then frees that memory before
		/// returning the send result.
		/// </summary>
		private static bool capCaptureSetSetup(IntPtr lwnd, NativeMethods.CAPTUREPARMS psCapParms) {
			short sizeOfParams = (short)Marshal.SizeOf(psCapParms);
			IntPtr memCapParams = Marshal.AllocHGlobal(sizeOfParams);
			bool  success;

			Marshal.StructureToPtr(psCapParms, memCapParams, true);

			success = NativeMethods.SendMessage(lwnd, WM_CAP_SET_SEQUENCE_SETUP, sizeOfParams, memCapParams);

			Marshal.FreeHGlobal(memCapParams);

			return success;
		}

		private static bool capPreviewRate(IntPtr lwnd, short wMS) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SET_PREVIEWRATE, wMS, IntPtr.Zero);
		}

		private static bool capCaptureSequence(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SEQUENCE, (short)0, IntPtr.Zero);
		}

		private static bool capCaptureSequenceNoFile(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SEQUENCE_NOFILE, (short)0, IntPtr.Zero);
		}

		private static bool capCaptureStop(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_STOP, (short)0, IntPtr.Zero);
		}

		private static bool capFileSaveAs(IntPtr lwnd, string filename) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_FILE_SAVEAS, (short)0, filename);
		}

		private static bool capDlgVideoDisplay(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_DLG_VIDEODISPLAY, (short)0, IntPtr.Zero);
		}
		private static bool capDlgVideoFormat(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_DLG_VIDEOFORMAT, (short)0, IntPtr.Zero);
		}
		private static bool capDlgVideoSource(IntPtr lwnd) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_DLG_VIDEOSOURCE, (short)0, IntPtr.Zero);
		}

		private static bool capGetStatus(IntPtr lwnd, ref NativeMethods.CAPSTATUS s) {
			short sizeOfParams = (short)Marshal.SizeOf(s);
			IntPtr memStatus = IntPtr.Zero;
			bool success = false;

			try {
				memStatus = Marshal.AllocHGlobal(sizeOfParams);
				if (NativeMethods.SendMessage(lwnd, WM_CAP_GET_STATUS, sizeOfParams, memStatus)) {
					s = (NativeMethods.CAPSTATUS) Marshal.PtrToStructure(memStatus, typeof(NativeMethods.CAPSTATUS));
					success = true;
				}
			}
			finally {
				if (memStatus != IntPtr.Zero)
					Marshal.FreeHGlobal(memStatus);
			}
			return success;
		}

		private static bool capFileSetCaptureFile(IntPtr lwnd, string szName) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_FILE_SET_CAPTURE_FILE, (short)0, szName);
		}

		private static bool capSetCallbackOnStatus(IntPtr lwnd, capCallback fdProc) {
			// The delegate is marshalled as a function pointer that the capture window calls back.
			// Passing null, as DestroyCapture does, unregisters it.
			return NativeMethods.SendMessage(lwnd, WM_CAP_SET_CALLBACK_STATUS, (short)0, (Delegate)fdProc);
		}

		private static bool capSetCallbackOnError(IntPtr lwnd, capCallback fdProc) {
			return NativeMethods.SendMessage(lwnd, WM_CAP_SET_CALLBACK_ERROR, (short)0, (Delegate)fdProc);
		}
		#endregion //Native

		#region Event
		public event EventHandler CaptureStarted;
		public event EventHandler CaptureStopped;
		public event EventHandler CaptureError;
		#endregion //Event

		#region Properties
		public int Error {
			get { return error; }
		}
		
		/// <summary>
		/// True only while a driver is connected; connectedDriver holds -1 otherwise.
		/// </summary>
		public bool CaptureCreated {
			get {
				return connectedDriver>=0;
			}
		}
		public string[] DriverDescriptions {
			get { return driverDescriptions; }
		}

		[DefaultValue(0)]
		public uint TimeLimit {
			get { return timeLimit; }
			set { timeLimit = value; }
		}

		[DefaultValue(typeof(Size), "0; 0")]
		public Size CaptureSize {
			get { return captureSize; }
			set { captureSize = value; }
		}

		[DefaultValue(true)]
		public bool CaptureAudio {
			get { return captureAudio; }
			set { captureAudio = value; }
		}

		public bool Capturing {
			get { return capturing; }
		}

		public string FileName {
			get { return fileName; }
		}
		#endregion //Properties

		/// <summary>
		/// Index of the connected driver, or -1 when none is connected. CreateCapture compares
		/// against it to skip reconnecting the same driver.
		/// </summary>
		short connectedDriver = -1;

		public WebcamCaptureBox() : base() {
			InitializeDriverList();
			BackColor = Color.Black;
			captureAudio = true;

			callbackOnStatus = new capCallback( CapStatusCallback ) ;
			callbackOnError = new capCallback( CapErrorCallback ) ;
		}

		/// <summary>
		/// Asks for driver descriptions at indexes 0 through 9 and stops at the first index that
		/// fails. Later slots of the 10-entry array stay null.
		/// </summary>
		unsafe void InitializeDriverList() {
			short driver=0;
			sbyte[] name = new sbyte[100];
			sbyte[] version = new sbyte[100];

			driverDescriptions = new string[10];
			while (driver<10) {
				if (!NativeMethods.capGetDriverDescription(driver, name, 100, version, 100)) 
					break;

				fixed( sbyte* q = name ) {
					// Reads the 100-byte name buffer up to its terminating zero as a string.
					driverDescriptions[driver] = new string( q );
				}

				driver++;
			}
		}
		/// <summary>
		/// Capture is torn down before the window that hosts it is destroyed.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				DestroyCapture();
				NativeMethods.DestroyWindow( cHwd );
				cHwd = IntPtr.Zero;
			}

			base.Dispose (disposing);
		}


		#region Capture Subroutines
	
		public bool CreateCapture(short driver) {
			byte[]  title = ASCIIEncoding.ASCII.GetBytes("IxdarioCaptureControl");
			// By default the capture window fills the whole control.
			Rectangle coords = new Rectangle(0, 0, Width, Height);

			// A set CaptureSize centres the window: a 320x240 control with a 160x120 size gives x
			// 80 and y 60.
			if (captureSize != Size.Empty)
				coords = new Rectangle( (Width-captureSize.Width)/2, (Height-captureSize.Height)/2, captureSize.Width, captureSize.Height);

			// The window and callbacks are set up only once. Later calls reuse them and only
			// switch drivers.
			if (cHwd == IntPtr.Zero) {
				cHwd = NativeMethods.capCreateCaptureWindow(title, (int) NativeMethods.TOperationFlags.WS_CHILD | (int) NativeMethods.TOperationFlags.WS_VISIBLE, coords.X, coords.Y, coords.Width, coords.Height, Handle, 0);

				WebcamCaptureBox.capSetCallbackOnStatus( cHwd, callbackOnStatus );

				WebcamCaptureBox.capSetCallbackOnError( cHwd, callbackOnError );
			}
			// If the same driver is already connected, nothing is done and the method returns true
			// below.
			if (connectedDriver!=driver) {
				NativeMethods.BITMAPINFO dispinfo = new NativeMethods.BITMAPINFO ();

				// Requests a 24-bit, single-plane frame matching the window size. biSize is set to
				// the header's own size, as the structure requires.
				dispinfo.bmiHeader					= new NativeMethods.BITMAPINFOHEADER ();
				dispinfo.bmiHeader.biSize			= Marshal.SizeOf(dispinfo.bmiHeader);
				dispinfo.bmiHeader.biWidth			= coords.Width;
				dispinfo.bmiHeader.biHeight			= coords.Height;
				dispinfo.bmiHeader.biPlanes 		= 1; 
				dispinfo.bmiHeader.biBitCount 		= 24;

				// Preview is turned off before connecting, and turned back on only after the
				// format, rate and scaling are set.
				capPreview(cHwd, false);

				if (capDriverConnect(cHwd, (short)driver)) {
					connectedDriver = driver;
					capSetVideoFormat(cHwd, dispinfo);            
					// The preview rate is in milliseconds, so 66 gives roughly 15 frames a second.
					capPreviewRate(cHwd, 66);                       
					capPreviewScale(cHwd, true);
					capPreview(cHwd, true);

					return true;
				}
				else {
					// A failed connect leaves no driver connected, so CaptureCreated reads false.
					connectedDriver = -1;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Stops recording and preview, disconnects the driver and unregisters both callbacks. cHwd
		/// itself stays valid for a later CreateCapture.
		/// </summary>
		public void DestroyCapture() {
			capCaptureStop(cHwd);
			capPreview(cHwd, false);
			capDriverDisconnect(cHwd);
			WebcamCaptureBox.capSetCallbackOnStatus( cHwd, null ) ;
			WebcamCaptureBox.capSetCallbackOnError( cHwd, null ) ;
			connectedDriver = -1;
		}

		public bool StartCapture() {
			// GetTempFileName creates a new empty file with a unique name, and the capture then
			// writes to it.
			string filename = System.IO.Path.GetTempFileName();
			return StartCapture(filename);
		}

		public bool StartCapture(string filename) {
			// FileName is updated before any step, so it holds this name even if a later step
			// fails.
			this.fileName = filename;

			NativeMethods.CAPTUREPARMS p = new NativeMethods.CAPTUREPARMS();
			// The current parameters are read first, so only the fields set below change and the
			// rest keep the driver's values.
			if (!WebcamCaptureBox.capCaptureGetSetup(cHwd, ref p)) {
				return false;
			}
            
			p.fYield = true; // Capture in background

			// A TimeLimit of 0 means no limit; any other value turns the limit on with that value.
			if (timeLimit!=0) {
				p.fLimitEnabled = true;
				p.wTimeLimit = timeLimit;
			}
			else {
				p.fLimitEnabled = false;
				p.wTimeLimit = 0;
			}
			// Mouse clicks do not abort recording; it ends through StopCapture or the time limit.
			p.fAbortLeftMouse = false;
			p.fAbortRightMouse = false;
			p.fCaptureAudio = this.captureAudio; 
            
			if (!capCaptureSetSetup(cHwd, p)) {
				return false;
			}
            
			// Set the name of the output file
			if (!WebcamCaptureBox.capFileSetCaptureFile(cHwd, fileName)) {
				return false;
			}

			// Capture the frames to the file
			if (!WebcamCaptureBox.capCaptureSequence(cHwd)) {
				return false;
			}

			return true;
		}


		void CapStatusCallback( IntPtr lwnd, int nID, IntPtr lpsz ) {
			// Status messages from any other capture window are ignored.
			if (lwnd!=this.cHwd) return;
			string t="";

			// The text arrives as a zero-terminated byte string, and each byte becomes one char.
			int pos=0;
			byte c;
			// A cleared status comes with id 0 and no text.
			while ( lpsz != IntPtr.Zero && (c = Marshal.ReadByte(lpsz, pos++) )!=0 ) 
				t+=(char) c;

			IxdarioContext.TraceInfo( "Capture status callback: {0} ({1})", nID, t);
			// Only the begin and end statuses change state; all other ids are just traced.
			switch (nID) {
				case IDS_CAP_BEGIN:
					this.capturing = true;
					OnCaptureStarted( EventArgs.Empty );
					break;

				case IDS_CAP_END:
					this.capturing = false;
					OnCaptureStopped( EventArgs.Empty );
					break;
			}
		}

		void CapErrorCallback( IntPtr lwnd, int nID, IntPtr lpsz ) {
			// Error is stored on every call, including calls from another window and cleared
			// errors, before the filter below.
			this.error = nID;

			// A cleared error comes with id 0 and no text.
			if (lwnd == this.cHwd && nID != 0)
				OnCaptureError( EventArgs.Empty );

			string t="";

			int pos=0;
			byte c;
			while ( lpsz != IntPtr.Zero && (c = Marshal.ReadByte(lpsz, pos++) )!=0 ) 
				t+=(char) c;

			IxdarioContext.TraceInfo( "Error callback: {0} ({1})", nID, t);
		}

		public void StopCapture() {
			WebcamCaptureBox.capCaptureStop(cHwd);
		}

		public void SaveCapture(string filename) {
			WebcamCaptureBox.capFileSaveAs(cHwd, filename);
		}

		public void ShowVideoSourceDialog() {
			WebcamCaptureBox.capDlgVideoSource(cHwd);
		}

		protected virtual void OnCaptureStopped( EventArgs e ) {
			if (CaptureStopped != null) {
				// When the callback arrives off the parent's thread, the handlers run on that
				// thread through Invoke, which waits for them to finish. With no parent, they run
				// directly on the calling thread.
				if (Parent!=null && Parent.InvokeRequired)
					Parent.Invoke(CaptureStopped, new object[] { this, e } );
				else CaptureStopped( this, e );
			}
		}
		protected virtual void OnCaptureStarted( EventArgs e ) {
			if (CaptureStarted != null) {
				if (Parent!=null && Parent.InvokeRequired)
					Parent.Invoke(CaptureStarted, new object[] { this, e } );
				else CaptureStarted( this, e );
			}
		}
		protected virtual void OnCaptureError( EventArgs e ) {
			if (CaptureError != null) {
				if (Parent!=null && Parent.InvokeRequired)
					Parent.Invoke(CaptureError, new object[] { this, e } );
				else CaptureError( this, e );
			}
		}
		#endregion //Capture Subroutines

		/// <summary>
		/// Signature of the native status and error callbacks: the window handle, the message id
		/// and a pointer to the text.
		/// </summary>
		delegate void capCallback( IntPtr hWnd, int nID, IntPtr lpsz);
	}
}
