/*
 * Turns a user control into a top-level tool window that stays above other windows, does not take
 * activation, casts a drop shadow and lets mouse input pass through.
 */
using System;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
	public class FloatingForm : UserControl
	{
		const int WS_EX_TOOLWINDOW = 0x00000080;
		const int WS_EX_NOACTIVATE = 0x08000000;
		const int WS_EX_TOPMOST    = 0x00000008;
		const int CS_DROPSHADOW    = 0x00020000;
		const int SW_SHOWNORMAL    = 1;

		public FloatingForm()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		/// <summary>
		/// Creates the handle if needed, then detaches the window from any parent and shows it
		/// through native calls rather than Control.Show.
		/// </summary>
		public void Show()
		{
			if (!IsHandleCreated)
				CreateControl();

			NativeMethods.SetParent(this.Handle, IntPtr.Zero);
			NativeMethods.ShowWindow(this.Handle, SW_SHOWNORMAL);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE | WS_EX_TOPMOST;
				cp.ClassStyle |= CS_DROPSHADOW;
				cp.Parent = IntPtr.Zero;
				return cp;
			}
		}

		private void WmNcHitTest(ref Message m)
		{
			// -1 is HTTRANSPARENT, so the window reports no hit and mouse input goes to the window
			// beneath it.
			m.Result = (IntPtr)(-1);
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_NCHITTEST        = 0x0084;

			switch (m.Msg)
			{
			case WM_NCHITTEST:
				WmNcHitTest(ref m);
				break;

			default:
				base.WndProc(ref m);
				break;
			}
		}
	}
}
