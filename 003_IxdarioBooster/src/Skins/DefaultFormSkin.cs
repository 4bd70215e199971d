/*
 * Gives a rounded borderless form its window shape, title, close button and painted look. During
 * layout it builds the window region, places the close button and sizes and positions the title
 * text. Painting goes through a cached bitmap: FlushBuffer renders the background gradient, a
 * one-pixel border and the form icon once per form size, then copies only the invalidated area to
 * the screen. PaintBorders frames the region that layout sets, so the border appears only after a
 * layout has run. Text changes are passed on to the title, and releasing the mouse on the close
 * button closes the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixdario.Booster.Properties;
using Ixdario.Windows;
using Ixdario.Windows.Forms;

namespace Ixdario.Booster.Skins
{
    public class DefaultFormSkin : SkinBase<ExtendedForm>
    {
        /// <summary>
        /// Cached rendering at the form's current size; null until the first paint or after
        /// ResetBuffer, and rebuilt only when the size changes, so new colours show only after a
        /// resize or a ResetBuffer call.
        /// </summary>
        private Bitmap backgroundBuffer;
        private Color borderColor;
        private Color[] gradientColors;
        private float[] gradientPositions;
        private MultistateCanva closeButton;
        private TextCanva titleCanva;

        public DefaultFormSkin()
        {
            borderColor = GraphicsUtils.GetColor(0xffB0E1F4);
            // A ColorBlend needs one position per colour, starting at 0 and ending at 1, or
            // setting InterpolationColors in PaintBackground throws.
            gradientPositions = new[] { 0, 1F };
            gradientColors = new[]
                {
                    GraphicsUtils.GetColor(0xff01648D),
                    GraphicsUtils.GetColor(0xff008DC3)
                };
            titleCanva = new TextCanva();
            titleCanva.Font = new Font("Verdana", 8.25F, FontStyle.Bold);
            titleCanva.ForeGroundColor = Color.White;
            titleCanva.Format.Alignment = StringAlignment.Near;
            closeButton = new MultistateCanva();
            closeButton.IconStateImage = Resources.CloseButton;
            closeButton.MouseUp += closeButton_MouseUp;
            closeButton.Size = new Size(22, 22);
            closeButton.ToolTipText = Resources.CloseButton_Tooltip;
        }

        public GraphicsPath ControlPath
        {
            get
            {
                GraphicsPath path = new GraphicsPath();

                // Stacked rectangles with insets of 4, 2, 1 and 0 pixels cut stepped corners: on a
                // 100x50 form the top row spans x 4 to 95 and the full-width band spans y 4 to 45.
                path.StartFigure();
                path.AddRectangle(new Rectangle(4, 0, Control.Width - 8, 1));
                path.AddRectangle(new Rectangle(2, 1, Control.Width - 4, 1));           //   ╱▔▔▔▔▔▔▔▔╲
                path.AddRectangle(new Rectangle(1, 2, Control.Width - 2, 2));           //  ╱          ╲
                path.AddRectangle(new Rectangle(0, 4, Control.Width, Control.Height - 8));      //  |          |
                path.AddRectangle(new Rectangle(1, Control.Height - 4, Control.Width - 2, 2));  //  ╲          ╱ 
                path.AddRectangle(new Rectangle(2, Control.Height - 2, Control.Width - 4, 1));  //   ╲▁▁▁▁▁▁▁▁╱
                path.AddRectangle(new Rectangle(4, Control.Height - 1, Control.Width - 8, 1));

                path.CloseFigure();

                return path;
            }
        }

        public Region ControlRegion
        {
            get
            {
                // The +1 on both extents lets the Win32 region, which leaves out its right and
                // bottom edge, cover the whole form; 9 is the size of the ellipse rounding each
                // corner.
                IntPtr rgn = NativeMethods.CreateRoundRectRgn(
                    0,
                    0,
                    Control.Width + 1,
                    Control.Height + 1,
                    9,
                    9);

                Region result = Region.FromHrgn(rgn);
                // The GDI handle is deleted once the managed Region has been built from it, so
                // repeated calls do not leak handles.
                NativeMethods.DeleteObject(rgn);

                return result;
            }
        }

        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }

        public Color[] GradientColors
        {
            get { return this.gradientColors; }
            set { this.gradientColors = value; }
        }

        public float[] GradientPositions
        {
            get { return this.gradientPositions; }
            set { this.gradientPositions = value; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                titleCanva.Dispose();
                closeButton.Dispose();

                if (backgroundBuffer != null)
                {
                    backgroundBuffer.Dispose();
                }
            }
        }

        protected override SkinBase Clone()
        {
            // Only references are copied, so the clone and this skin share the same colour and
            // position arrays.
            var clone = (DefaultFormSkin) base.Clone();

            clone.gradientColors = gradientColors;
            clone.gradientPositions = gradientPositions;
            clone.borderColor = borderColor;

            return clone;
        }

        protected override void OnControlLayout(object sender, LayoutEventArgs e)
        {
            // Rebuilt on every layout so the shape follows resizes.
            Control.Region = ControlRegion;

            if (Control.StateButtons.Size == Size.Empty)
            {
                Control.StateButtons.Size = closeButton.Size;
            }

            // Pins the button strip 5 pixels from the top and right edges: a 300-pixel form with a
            // 22-pixel strip puts it at x 273.
            Control.StateButtons.Location = new Point(
                Control.Width - Control.StateButtons.Width - 5,
                5);

            // The Contains check stops repeated layouts from adding the close button twice, and
            // the button is added only when the CloseEnabled flag is set.
            if (!Control.StateButtons.Children.Contains(closeButton) && ((Control.FormBehaviour & FormBehaviour.CloseEnabled) == FormBehaviour.CloseEnabled))
            {
                closeButton.Location = new Point(0, 0);
                Control.StateButtons.Children.Add(closeButton);
            }

            Rectangle iconBounds = GetFormIconBounds();

            int titleWidth = 0;
            int titleHeight = (int) titleCanva.Font.GetHeight() + titleCanva.Padding.Vertical;

            if (titleHeight < iconBounds.Height)
            {
                titleHeight = iconBounds.Height;
            }

            if (Control.ShowIcon)
            {
                // Width left after the strip, the icon and a 6-pixel gap: 300 - 22 - 16 - 6 = 256
                // for a 300-pixel form with a 16-pixel icon.
                titleWidth = Control.Width - Control.StateButtons.Width - iconBounds.Width - 6;
            }
            else
            {
                titleWidth = Control.Width - Control.StateButtons.Width - 6;
            }

            titleCanva.Owner = Control;
            titleCanva.Size = new Size(titleWidth, titleHeight);

            Point titleLocation;

            if (Control.ShowIcon)
            {
                // With an icon the title starts 6 pixels right of it, centred on the icon's
                // height; without one it starts at x 12, centred on the button strip.
                titleLocation = new Point(iconBounds.Right + 6,
                                          iconBounds.Top +
                                          ((iconBounds.Height - titleCanva.Height) / 2));
            }
            else
            {
                titleLocation = new Point(12, Control.StateButtons.Top +
                                              ((Control.StateButtons.Height - titleCanva.Height) / 2));
            }

            titleCanva.Location = titleLocation;
            Control.Components.Add(titleCanva);
        }

        protected override void OnControlPaintBackground(object sender, PaintEventArgs e)
        {
  
            FlushBuffer(e.Graphics, e.ClipRectangle);
        }

        protected override void OnTextChanged(object sender, EventArgs e)
        {
            titleCanva.Text = Control.Text;
        }

        protected virtual void ResetBuffer()
        {
            if (backgroundBuffer != null)
            {
                backgroundBuffer.Dispose();
                backgroundBuffer = null;
            }
        }
        protected virtual void PaintBackground(Graphics graphics)
        {
            // With fewer than two colours the background is left unpainted.
            if (gradientColors == null)
            {
                return;
            }

            if (gradientColors.Length < 2)
            {
                return;
            }

            Rectangle bounds = new Rectangle(
                0,
                0,
                Control.Width,
                Control.Height);

            Color startColor = gradientColors[0];
            Color endColor = gradientColors[gradientColors.Length - 1];

            // The start and end colours only seed the brush; InterpolationColors then replaces
            // them with the full blend.
            using (LinearGradientBrush brush =
                new LinearGradientBrush(
                bounds,
                startColor,
                endColor,
                LinearGradientMode.Vertical))
            {

                ColorBlend colourBlend = new ColorBlend();
                colourBlend.Colors = gradientColors;
                colourBlend.Positions = gradientPositions;

                brush.InterpolationColors = colourBlend;

                graphics.FillRectangle(brush, bounds);
            }
        }


        protected virtual void PaintBorders(Graphics graphics)
        {
            // Region is null until OnControlLayout has run, leaving nothing to frame.
            if (Control.Region == null)
            {
                return;
            }

            IntPtr brush = NativeMethods.CreateSolidBrush(
                NativeMethods.RGB(borderColor.R, borderColor.G, borderColor.B));
            // The region handle is taken before GetHdc because the Graphics cannot be used while
            // its device context is held; the handles are released in reverse order.
            IntPtr rgnPtr = Control.Region.GetHrgn(graphics);
            IntPtr hdc = graphics.GetHdc();

            NativeMethods.FrameRgn(hdc, rgnPtr, brush, 1, 1);

            graphics.ReleaseHdc();
            Control.Region.ReleaseHrgn(rgnPtr);
            NativeMethods.DeleteObject(brush);
        }

        protected virtual void PaintFormIcon(Graphics graphics)
        {
            if (Control.ShowIcon)
            {
                if (Control.Icon != null)
                {
                    graphics.DrawIcon(Control.Icon, GetFormIconBounds());
                }
            }
        }

        protected Rectangle GetFormIconBounds()
        {
            Point iconLocation;

            // Any alignment other than TopLeft centres the icon horizontally, e.g. (300 - 16) / 2
            // = 142 on a 300-pixel form.
            if (Control.IconAlignment == FormIconAlignment.TopLeft)
            {
                iconLocation = new Point(6, 6);
            }
            else
            {
                iconLocation = new Point((Control.Width - Control.IconSize.Width) / 2,
                                         6);
            }

            return new Rectangle(iconLocation, Control.IconSize);
        }


        private void FlushBuffer(Graphics graphics, Rectangle clipRectangle)
        {

            if (backgroundBuffer == null ||
                backgroundBuffer.Size != Control.Size)
            {
               
                ResetBuffer();
                backgroundBuffer = new Bitmap(
                    Control.Width,
                    Control.Height);

                using (Graphics g =
                        Graphics.FromImage(backgroundBuffer))
                {
                    DrawToGraphics(g);
                }
            }

            // Source and destination match because the bitmap has the form's size and origin.
            graphics.DrawImage(
                backgroundBuffer,
                clipRectangle,
                clipRectangle,
                GraphicsUnit.Pixel);
        }


        private void DrawToGraphics(Graphics graphics)
        {
            // The border and icon come after the background so the gradient does not cover them.
            PaintBackground(graphics);
            PaintBorders(graphics);
            PaintFormIcon(graphics);
        }

        private void closeButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse button released over the close button closes the form.
            Control.Close();
        }
    }
}
