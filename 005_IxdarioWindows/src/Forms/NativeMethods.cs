/*
 * The Win32 structures and calls that the controls and the skins use. None of the user32, gdi32,
 * uxtheme or avicap32 entry points exists under Mono, so each call does what its callers expect
 * with what runs here: regions and brushes are System.Drawing objects behind their handles, the
 * cursor is Cursor.Position, window calls act on the Control behind the handle. The capture calls
 * answer as a Windows machine with no capture driver does: no driver to list or to connect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public static class NativeMethods
    {
        #region Structures

        /// <summary>
        /// Sequential layout keeps the fields in their declared order, as in the native POINT, so
        /// the struct can be nested inside MSG and CAPSTATUS.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// The edges are in the native order left, top, right, bottom.
        /// IOleInPlaceActiveObject.ResizeBorder takes this struct by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// The field order follows the native message that TranslateAccelerator receives by
        /// reference. hwnd, wParam and lParam are IntPtr so they take pointer width in both 32-bit
        /// and 64-bit processes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public POINT pt;
        }

        /// <summary>
        /// This is a class, not a struct, so a parameter of this type is passed by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class OLECMD
        {
            public uint cmdID;
            public uint cmdf;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DOCHOSTUIINFO
        {
            public int cbSize;
            public int dwFlags;
            public int dwDoubleClick;
            public IntPtr dwReserved1;
            public IntPtr dwReserved2;
        }

        /// <summary>
        /// biPlanes and biBitCount are 16-bit, so the fields after them line up with the native
        /// header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public int biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public int biCompression;
            public int biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public int biClrUsed;
            public int biClrImportant;
        }

        /// <summary>
        /// bmiColors gives room for a single 32-bit colour-table entry after the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;
            public int bmiColors;
        }

        /// <summary>
        /// Each bool field marshals by default as a 4-byte Win32 BOOL, which keeps the offsets of
        /// the following fields in line with the native structure. CAPSTATUS depends on the same
        /// rule.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CAPTUREPARMS
        {
            public int dwRequestMicroSecPerFrame;
            public bool fMakeUserHitOKToCapture;
            public uint wPercentDropForError;
            public bool fYield;
            public int dwIndexSize;
            public uint wChunkGranularity;
            public bool fUsingDOSMemory;
            public uint wNumVideoRequested;
            public bool fCaptureAudio;
            public uint wNumAudioRequested;
            public uint vKeyAbort;
            public bool fAbortLeftMouse;
            public bool fAbortRightMouse;
            public bool fLimitEnabled;
            public uint wTimeLimit;
            public bool fMCIControl;
            public bool fStepMCIDevice;
            public int dwMCIStartTime;
            public int dwMCIStopTime;
            public bool fStepCaptureAt2x;
            public uint wStepCaptureAverageFrames;
            public int dwAudioBufferSize;
            public bool fDisableWriteCache;
            public uint AVStreamMaster;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CAPSTATUS
        {
            public uint uiImageWidth;
            public uint uiImageHeight;
            public bool fLiveWindow;
            public bool fOverlayWindow;
            public bool fScale;
            public POINT ptScroll;
            public bool fUsingDefaultPalette;
            public bool fAudioHardware;
            public bool fCapFileExists;
            public int dwCurrentVideoFrame;
            public int dwCurrentVideoFramesDropped;
            public int dwCurrentWaveSamples;
            public int dwCurrentTimeElapsedMS;
            public IntPtr hPalCurrent;
            public bool fCapturingNow;
            public int dwReturn;
            public uint wNumVideoAllocated;
            public uint wNumAudioAllocated;
        }

        /// <summary>
        /// These are window style bits. capCreateCaptureWindow reads only WS_VISIBLE from the style
        /// it is given, so WS_CHILD changes nothing there.
        /// </summary>
        [Flags]
        public enum TOperationFlags
        {
            WS_CHILD = 0x40000000,
            WS_VISIBLE = 0x10000000,
        }

        #endregion

        /// <summary>
        /// SendMessage acts only on this message paired with SC_CLOSE in wParam. Every other
        /// message, or any other command, is ignored.
        /// </summary>
        const uint WM_SYSCOMMAND = 0x112;
        const int SC_CLOSE = 0xF060;
        /// <summary>
        /// ShowWindow hides the control only for this command. Any other value shows it.
        /// </summary>
        const int SW_HIDE = 0;

        // The GDI objects made here, by handle: regions (as their type) and solid-brush colours.
        static readonly Dictionary<IntPtr, object> gdiObjects = new Dictionary<IntPtr, object>();
        /// <summary>
        /// Starts at zero and is decremented before each use, so brushes get the handles -1, -2, -3
        /// and so on, and no two brushes share one.
        /// </summary>
        static int nextBrush;

        #region user32

        /// <summary>
        /// Always succeeds. The point is in screen coordinates, as Cursor.Position gives them.
        /// </summary>
        public static bool GetCursorPos(out Point pt)
        {
            pt = Cursor.Position;
            return true;
        }

        /// <summary>WM_SYSCOMMAND with SC_CLOSE closes the form behind the handle.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form != null && msg == WM_SYSCOMMAND && wParam.ToInt32() == SC_CLOSE)
                form.Close();
            // The answer is zero whether or not a form was closed.
            return IntPtr.Zero;
        }

        /// <summary>Makes the control behind the handle a window of its own when the parent is none.</summary>
        public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            // A handle with no Control behind it changes nothing and answers zero.
            Control child = Control.FromHandle(hWndChild);
            if (child == null)
                return IntPtr.Zero;
            // The answer is the previous parent's handle, or zero if the control had none, as the
            // native call reports the old parent.
            IntPtr previous = child.Parent == null ? IntPtr.Zero : child.Parent.Handle;
            child.Parent = Control.FromHandle(hWndNewParent);
            return previous;
        }

        public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            // The answer is the visibility from before the call, so a second hide of the same
            // control answers false.
            bool wasVisible = control.Visible;
            control.Visible = nCmdShow != SW_HIDE;
            return wasVisible;
        }

        public static bool DestroyWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            // Disposing the control destroys its handle. A handle that is not found answers false.
            control.Dispose();
            return true;
        }

        #endregion

        #region uxtheme

        /// <summary>There are no visual styles to take off a window here.</summary>
        public static int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList)
        {
            // Zero is S_OK, so callers see success.
            return 0;
        }

        #endregion

        #region gdi32

        /// <summary>
        /// The rectangle is traced from four quarter arcs whose box is cx by cy, capped at the
        /// rectangle's size. For (0,0)-(100,40) with cx=cy=20, the arcs sit in 20 by 20 boxes at
        /// (0,0), (80,0), (80,20) and (0,20).
        /// </summary>
        public static IntPtr CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy)
        {
            using (GraphicsPath path = new GraphicsPath())
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                int w = Math.Min(cx, x2 - x1), h = Math.Min(cy, y2 - y1);
                path.AddArc(x1, y1, w, h, 180, 90);
                path.AddArc(x2 - w, y1, w, h, 270, 90);
                path.AddArc(x2 - w, y2 - h, w, h, 0, 90);
                path.AddArc(x1, y2 - h, w, h, 90, 90);
                path.CloseFigure();
                using (Region region = new Region(path))
                {
                    IntPtr handle = region.GetHrgn(graphics);
                    lock (gdiObjects)
                        gdiObjects[handle] = typeof(Region);
                    return handle;
                }
            }
        }

        public static int RGB(int r, int g, int b)
        {
            // Packs the colour as 0x00BBGGRR with each part masked to 8 bits. RGB(255,128,0) gives
            // 0x80FF, and a part of 256 becomes 0.
            return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
        }

        public static IntPtr CreateSolidBrush(int crColor)
        {
            // The lock covers both the counter and the dictionary, so concurrent callers never get
            // the same handle.
            lock (gdiObjects)
            {
                IntPtr handle = new IntPtr(--nextBrush);
                // No native brush is made; only the colour is kept. 0x80FF unpacks to red 255,
                // green 128, blue 0, with full alpha from FromArgb.
                gdiObjects[handle] = Color.FromArgb(crColor & 0xFF, (crColor >> 8) & 0xFF, (crColor >> 16) & 0xFF);
                return handle;
            }
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            object o;
            lock (gdiObjects)
            {
                // A handle that was never made here, or was already deleted, answers false, so the
                // second DeleteObject on a handle fails.
                if (!gdiObjects.TryGetValue(hObject, out o))
                    return false;
                // The entry is removed under the lock, and the native release happens after the
                // lock is left. A brush handle needs nothing beyond forgetting its colour.
                gdiObjects.Remove(hObject);
            }
            // A region handle is a copy that the Region that made it no longer owns.
            if (o == (object)typeof(Region))
                using (Region region = new Region())
                    region.ReleaseHrgn(hObject);
            return true;
        }

        /// <summary>Paints, with the brush, the pixels of the region that lie within w by h of its edge.</summary>
        public static bool FrameRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr, int w, int h)
        {
            object color;
            lock (gdiObjects)
                if (!gdiObjects.TryGetValue(hbr, out color))
                    return false;
            using (Graphics graphics = Graphics.FromHdc(hdc))
            using (Region region = Region.FromHrgn(hrgn))
            using (Region inner = region.Clone())
            using (Brush brush = new SolidBrush((Color)color))
            {
                // inner ends up as the points whose neighbours w away horizontally and h away
                // vertically all lie in the region. Subtracting it leaves the edge band. For a 100
                // by 40 rectangle at the origin with w=h=1, inner is 98 by 38 at (1,1), so a
                // one-pixel frame is filled.
                foreach (Point offset in new[] { new Point(w, 0), new Point(-w, 0), new Point(0, h), new Point(0, -h) })
                {
                    using (Region shifted = region.Clone())
                    {
                        shifted.Translate(offset.X, offset.Y);
                        inner.Intersect(shifted);
                    }
                }
                region.Exclude(inner);
                graphics.FillRegion(brush, region);
            }
            return true;
        }

        #endregion

        #region avicap32 and capture-window messages

        /// <summary>Lists the capture drivers: there is none on this machine.</summary>
        public static bool capGetDriverDescription(short wDriverIndex, sbyte[] lpszName, int cbName, sbyte[] lpszVer, int cbVer)
        {
            // Answers false for every index, so a loop that stops at its first false ends at index
            // 0 with no name filled in.
            return false;
        }

        /// <summary>Makes the capture window, a plain child of the parent; no driver is behind it.</summary>
        public static IntPtr capCreateCaptureWindow(byte[] lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, int nID)
        {
            // The window name is not used, and the control is placed at the given bounds inside
            // the parent's Control.
            Control window = new Control(Control.FromHandle(hWndParent), null, x, y, nWidth, nHeight);
            window.Visible = (dwStyle & (int)TOperationFlags.WS_VISIBLE) != 0;
            // Reading Handle creates the window, so ShowWindow, DestroyWindow and SetParent can
            // find this control again through Control.FromHandle.
            return window.Handle;
        }

        // The capture messages all fail, as they do on a capture window that has no driver connected.
        public static bool SendMessage(IntPtr hWnd, int msg, short wParam, IntPtr lParam) { return false; }

        /// <summary>
        /// This overload and the next differ from the first only in taking a string or a callback
        /// as lParam, and they answer false the same way.
        /// </summary>
        public static bool SendMessage(IntPtr hWnd, int msg, short wParam, string lParam) { return false; }

        public static bool SendMessage(IntPtr hWnd, int msg, short wParam, Delegate lParam) { return false; }

        #endregion
    }
}
