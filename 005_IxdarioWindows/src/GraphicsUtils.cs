/*
 * Drawing helpers of the controls and the skins: colours from ARGB numbers, a part of an image
 * drawn by an ImageLayout, an image centred or zoomed into a rectangle, and vertical gradient
 * bands stacked by their ratios.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Ixdario.Windows
{
    /// <summary>One band of a vertical gradient: from the start colour to the end colour, over that share of the height.</summary>
    public struct GradientStop
    {
        public readonly Color Start;
        public readonly Color End;
        /// <summary>
        /// DrawVerticalGradients multiplies this share by the rectangle's height. The ratios are
        /// neither checked nor normalised, so ratios summing to less than 1 leave the bottom of the
        /// rectangle unpainted.
        /// </summary>
        public readonly float Ratio;

        /// <summary>
        /// Each packed ARGB number goes through GetColor, so 0xFF0000FF becomes opaque blue and
        /// 0x800000FF half-transparent blue.
        /// </summary>
        public GradientStop(uint start, uint end, float ratio)
        {
            Start = GraphicsUtils.GetColor(start);
            End = GraphicsUtils.GetColor(end);
            Ratio = ratio;
        }
    }

    public static class GraphicsUtils
    {
        public static Color GetColor(long argb)
        {
            // The unchecked cast keeps only the low 32 bits. A value above int.MaxValue, such as
            // 0xFF000000, becomes the negative int -16777216, and FromArgb reads its bits as alpha
            // 255 with red, green and blue 0, which is opaque black.
            return Color.FromArgb(unchecked((int)argb));
        }

        public static void DrawImage(Graphics graphics, Image image, Rectangle src, Rectangle dst, ImageLayout layout)
        {
            DrawImage(graphics, image, src, dst, layout, null);
        }

        /// <summary>Draws the src part of the image into dst: at its size from the corner (None), tiled, centred, stretched or zoomed.</summary>
        public static void DrawImage(Graphics graphics, Image image, Rectangle src, Rectangle dst, ImageLayout layout, ImageAttributes attributes)
        {
            // Empty or negative sizes draw nothing. This guard also keeps the Tile loops from
            // stepping by zero and keeps Fit from dividing by a zero size.
            if (image == null || src.Width <= 0 || src.Height <= 0 || dst.Width <= 0 || dst.Height <= 0)
                return;

            switch (layout)
            {
                case ImageLayout.Tile:
                    // The clip is saved and intersected with dst so that the last row and column
                    // of tiles are cut at dst's edges. It is restored afterwards.
                    Region clip = graphics.Clip;
                    graphics.SetClip(dst, CombineMode.Intersect);
                    // Tiles step by the source size from dst's top-left corner. For example, with
                    // dst 100 wide and src 30 wide, x runs 0, 30, 60 and 90, and the clip cuts the
                    // last tile at 100.
                    for (int y = dst.Top; y < dst.Bottom; y += src.Height)
                        for (int x = dst.Left; x < dst.Right; x += src.Width)
                            Draw(graphics, image, src, new Rectangle(x, y, src.Width, src.Height), attributes);
                    graphics.Clip = clip;
                    break;
                case ImageLayout.Center:
                    // A source larger than dst gives a negative offset and overflows both sides
                    // equally without clipping. For example, src 60 wide into dst 40 wide starts
                    // at dst.X - 10.
                    Draw(graphics, image, src, new Rectangle(dst.X + (dst.Width - src.Width) / 2, dst.Y + (dst.Height - src.Height) / 2, src.Width, src.Height), attributes);
                    break;
                case ImageLayout.Stretch:
                    Draw(graphics, image, src, dst, attributes);
                    break;
                case ImageLayout.Zoom:
                    Draw(graphics, image, src, Fit(src.Size, dst), attributes);
                    break;
                default:
                    // None and any other value draw at natural size from both top-left corners,
                    // cropped to the smaller size. For example, src 50x50 into dst 30x80 draws the
                    // top-left 30x50 pixels.
                    Draw(graphics, image, new Rectangle(src.Location, new Size(Math.Min(src.Width, dst.Width), Math.Min(src.Height, dst.Height))),
                        new Rectangle(dst.Location, new Size(Math.Min(src.Width, dst.Width), Math.Min(src.Height, dst.Height))), attributes);
                    break;
            }
        }

        public static void CenterImage(Graphics graphics, Image image, Rectangle dst)
        {
            if (image != null)
                CenterImage(graphics, image, new Rectangle(Point.Empty, image.Size), dst);
        }

        public static void CenterImage(Graphics graphics, Image image, Rectangle src, Rectangle dst)
        {
            DrawImage(graphics, image, src, dst, ImageLayout.Center, null);
        }

        public static void ZoomImage(Graphics graphics, Image image, Rectangle dst)
        {
            ZoomImage(graphics, image, dst, null);
        }

        public static void ZoomImage(Graphics graphics, Image image, Rectangle dst, ImageAttributes attributes)
        {
            if (image != null)
                DrawImage(graphics, image, new Rectangle(Point.Empty, image.Size), dst, ImageLayout.Zoom, attributes);
        }

        /// <summary>Fills the rectangle with the gradient bands from top to bottom, each as high as its ratio of the whole.</summary>
        public static void DrawVerticalGradients(Graphics graphics, GradientStop[] gradients, Rectangle rect)
        {
            // The running top is a float so that fractional band heights accumulate without
            // rounding drift.
            float top = rect.Top;
            foreach (GradientStop stop in gradients)
            {
                // For example, with a height of 100 and ratios 0.4 and 0.6, the first band covers
                // 0 to 40 and the second covers 40 to 100.
                float height = rect.Height * stop.Ratio;
                // An empty band is skipped, but top still advances by its height.
                if (height > 0 && rect.Width > 0)
                {
                    RectangleF band = new RectangleF(rect.Left, top, rect.Width, height);
                    // The gradient line runs half a pixel past each edge of the band, so every row
                    // of the band falls inside a single run of the gradient. Only y matters, so x
                    // is 0.
                    using (LinearGradientBrush brush = new LinearGradientBrush(new PointF(0, band.Top - 0.5f), new PointF(0, band.Bottom + 0.5f), stop.Start, stop.End))
                        graphics.FillRectangle(brush, band);
                }
                top += height;
            }
        }

        /// <summary>
        /// Scales by the smaller of the two ratios so the whole image fits, enlarging or shrinking
        /// it, then centres it. For example, 200x100 into 50x50 gives a scale of 0.25, a size of
        /// 50x25, and an offset of 12 from dst.Y.
        /// </summary>
        static Rectangle Fit(Size size, Rectangle dst)
        {
            float scale = Math.Min((float)dst.Width / size.Width, (float)dst.Height / size.Height);
            // Truncation can lose up to one pixel of each side.
            int w = (int)(size.Width * scale), h = (int)(size.Height * scale);
            return new Rectangle(dst.X + (dst.Width - w) / 2, dst.Y + (dst.Height - h) / 2, w, h);
        }

        static void Draw(Graphics graphics, Image image, Rectangle src, Rectangle dst, ImageAttributes attributes)
        {
            // The src rectangle is read in the image's pixels, whatever the image's resolution.
            graphics.DrawImage(image, dst, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
        }
    }
}
