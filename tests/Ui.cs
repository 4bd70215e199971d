/*
 * Test helpers that call a control's protected On* handlers through reflection, to feed it events
 * and mouse input and to paint it into a bitmap. Also builds strips of coloured states and pumps
 * messages until a condition holds.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Ixdario.Tests
{
	/// <summary>Raises a control's own events as Windows Forms does, and paints it into a bitmap.</summary>
	public static class Ui
	{
		public static void Raise(Control control, string method, EventArgs e)
		{
			// The lookup matches e's runtime type exactly, so e must be of the type the handler
			// declares.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		public static MouseEventArgs At(int x, int y)
		{
			return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
		}

		public static void Down(Control c, int x, int y) { Raise(c, "OnMouseDown", At(x, y)); }
		public static void Up(Control c, int x, int y) { Raise(c, "OnMouseUp", At(x, y)); }
		public static void Move(Control c, int x, int y) { Raise(c, "OnMouseMove", At(x, y)); }

		public static Bitmap Paint(Control control)
		{
			// A bitmap needs positive sizes, so a control with zero width or height paints into 1
			// pixel.
			Bitmap bitmap = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height));
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				Raise(control, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, bitmap.Size)));
			}
			return bitmap;
		}

		/// <summary>A strip of n plain states side by side, state i in colours[i].</summary>
		public static Bitmap Strip(Size state, params Color[] colours)
		{
			// For a state of 10x5 and three colours the strip is 30x5, and state i fills x from
			// 10i.
			Bitmap bitmap = new Bitmap(state.Width * colours.Length, state.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
				for (int i = 0; i < colours.Length; i++)
					using (Brush b = new SolidBrush(colours[i]))
						g.FillRectangle(b, i * state.Width, 0, state.Width, state.Height);
			return bitmap;
		}

		public static void Pump(Func<bool> until, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!until() && DateTime.Now < end)
			{
				Application.DoEvents();
				// The loop stops when until holds or time runs out; a timeout does not throw, so
				// callers check the condition themselves.
				System.Threading.Thread.Sleep(20);
			}
		}
	}
}
