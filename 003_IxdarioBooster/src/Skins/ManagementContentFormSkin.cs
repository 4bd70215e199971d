/*
 * Paints the window background in two bands: the caption strip is filled with the first of
 * GradientColors, and the rest of the window is filled with vertical gradients.
 */
using System.Drawing;
using Ixdario.Windows;

namespace Ixdario.Booster.Skins
{
	internal class ManagementContentFormSkin : DefaultFormSkin
	{
		private const int UPPER_RECT_HEIGHT = 80;

		protected override void PaintBackground(Graphics graphics)
		{
			Rectangle upperRect = new Rectangle(0, 0, Control.Width, Control.CaptionHeight);

			using (SolidBrush solidBrush = new SolidBrush(GradientColors[0]))
			{
				graphics.FillRectangle(solidBrush, upperRect);
			}

			// Example: a 300×200 window with CaptionHeight 30 gives a lower band that starts at y
			// 30 and is 300 wide and 170 high.
			Rectangle lowerRect = new Rectangle(0, upperRect.Height, Control.Width, Control.Height - upperRect.Height);

			GradientStop[] gradients = new GradientStop[]
                        {
                                new GradientStop(0xFF575757, 0xFF999999, 0.02f),
                                new GradientStop(0xFF999999, 0xFF666666, 0.98f)
                        };

			GraphicsUtils.DrawVerticalGradients(graphics, gradients, lowerRect);
		}

	}
}
