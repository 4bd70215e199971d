/*
 * Replaces the inherited background fill with hard-coded gradient stops drawn by
 * GraphicsUtils.DrawVerticalGradients, so GradientColors and GradientPositions no longer affect
 * this skin's background.
 */
using System.Drawing;
using Ixdario.Windows;

namespace Ixdario.Booster.Skins
{
    class MakeEmoWebcamFormSkin : DefaultFormSkin
    {
        protected override void PaintBackground(Graphics graphics)
        {
            GradientStop[] gradients = new GradientStop[]
                {
                    new GradientStop(0xff0151B4, 0xff3883A3, 0.86F),
                    new GradientStop(0xff01415C, 0xff007EAF, 0.14F)
                };

            GraphicsUtils.DrawVerticalGradients(graphics, gradients, new Rectangle(0, 0, Control.Width, Control.Height));
        }
    }
}
