/*
 * A button drawn from a strip of five state frames, with an optional overlay image and centred
 * text on top. Mouse, focus and enabled state are stored in fields, and each change invalidates
 * the control. On every layout and paint, GetCurrentImage uses that state to copy one frame into a
 * new bitmap. In AutoSize mode the control takes the size of one frame. When the button is
 * disabled, mouse-down and click handling are suppressed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace Ixdario.Windows.Forms
{
    [DesignerCategory("code")]
    [ToolboxBitmap(typeof(Button))]
    public class ImageButton : Control
    {
        private Image overlayImage;
        /// <summary>
        /// Five equal-width frames side by side: 0 normal, 1 hover, 2 focused, 3 pressed, 4
        /// disabled.
        /// </summary>
        private Image multiStateImage;
        private ImageButtonSizeMode sizeMode;
        private bool mouseOver;
        private bool mouseDown;
        private Color foreGradientColor;
        /// <summary>
        /// Offset added to the text position while the button is pressed, so the text can appear
        /// pushed in.
        /// </summary>
        private Point clickedTextOffset;
        

        [DefaultValue(null)] 
        [Category("Images")]
        public Image MultistateImage
        {
            get
            {                
                return multiStateImage;
            }
            set
            {
                multiStateImage = value;                
                // Layout runs again because AutoSize mode sizes the control from the frame width.
                PerformLayout();                
                Invalidate();
            }
        }

        [DefaultValue(null)]
        [Category("Images")]
        public Image OverlayImage
        {
            get
            {
                return overlayImage;
            }
            set
            {
                overlayImage = value;
                Invalidate();
            }
        }
        
        public ImageButtonSizeMode SizeMode
        {
            get
            {
                return sizeMode;
            }
            set
            {
                sizeMode = value;
                PerformLayout();
            }
        }
        
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }
        
        public virtual Color ForeGradientColor
        {
            get { return foreGradientColor; }
            set 
            { 
                foreGradientColor = value;
                Invalidate();
            }
        }
        
        public virtual Point ClickedTextOffset
        {
            get { return clickedTextOffset; }
            set
            {
                clickedTextOffset = value;
            }
        }
                
        public ImageButton() : base()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.StandardClick
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText, true);
            // With standard double-click turned off, a fast second click is reported as another
            // Click instead of a DoubleClick.
            SetStyle(ControlStyles.StandardDoubleClick, false);
            BackColor = Color.Transparent;
            clickedTextOffset = Point.Empty;
        }

        public virtual void ResetClickedTextOffset()
        {
            ClickedTextOffset = Point.Empty;
        }

        private bool ShouldSerializeClickedTextOffset()
        {
            return !ClickedTextOffset.Equals(Point.Empty);
        }        

        private Image GetCurrentImage()
        {
            Image current = null;
            if (multiStateImage != null)
            {
                // Priority is: disabled, then pressed, then hover, then focused, then normal.
                // Focus sets 2 first, but pressed or hover overwrite it, so 2 survives only when
                // the button is focused and idle.
                int state = -1;
                if (!Enabled)
                {
                    state = 4;
                }
                else
                {
                    if (Focused)
                    {
                        state = 2;
                    }
                    if (mouseDown)
                    {
                        state = 3;
                    }
                    else if (mouseOver)
                    {
                        state = 1;
                    }
                    else if (!Focused)
                    {
                        state = 0;
                    }
                }
                // The frame width is one fifth of the strip. For a 500x40 strip in the pressed
                // state, the frame is 100x40 and is copied from x = 300. The caller owns the new
                // bitmap and must dispose it; the result is null when no strip is set.
                current = new Bitmap(multiStateImage.Width / 5, multiStateImage.Height);
                using (Graphics g = Graphics.FromImage(current))
                {
                    g.DrawImage(multiStateImage,
                        new Rectangle(0, 0,current.Width,current.Height),
                        new Rectangle(state*current.Width,0,current.Width,current.Height),                    
                        GraphicsUnit.Pixel);
                }
            }
            return current;
        }
        
        protected override void OnLayout(LayoutEventArgs levent)
        {
            Image current = GetCurrentImage();
            // The frame is built only to read its size, so it is disposed at once.
            if (current != null && sizeMode == ImageButtonSizeMode.AutoSize)
            {
                Size = current.Size;
            }
            if (current != null)
                current.Dispose();
            base.OnLayout(levent);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            Rectangle destRect = new Rectangle(0, 0, Width, Height);
            Image image = GetCurrentImage();
            if ( image != null )
            {
                // The current frame is stretched over the whole client area and then disposed.
                g.DrawImage(image, destRect,
                    0, 0, image.Width, image.Height, 
                    GraphicsUnit.Pixel);                
                image.Dispose();
            }
            if (overlayImage != null)
            {
                g.DrawImage(overlayImage, destRect,
                    0, 0, overlayImage.Width, overlayImage.Height,
                    GraphicsUnit.Pixel);
            }
            if (Text != null && Text.Length > 0)
            {
                SizeF strSize = g.MeasureString(Text, Font);
                // Centres the measured text. Width 100, Height 30 and text 40x12 give a position
                // of (30, 9).
                PointF strPos = new PointF((Width / 2f) - (strSize.Width / 2f), (Height / 2f) - (strSize.Height / 2f));
                if (mouseDown)
                {
                    strPos.X += clickedTextOffset.X;
                    strPos.Y += clickedTextOffset.Y;
                }
                Brush brush = null;
                // Color.Empty means a plain ForeColor fill. Otherwise the text gets a vertical
                // gradient from ForeColor to ForeGradientColor across its own measured box.
                if (foreGradientColor != Color.Empty)
                {
                    brush = new LinearGradientBrush(new RectangleF(strPos, strSize), ForeColor, foreGradientColor,LinearGradientMode.Vertical);
                }
                else
                {
                    brush = new SolidBrush(ForeColor);
                }
                g.DrawString(Text, Font, brush, strPos);
            }

        }
        
        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover is tracked only while the button is enabled. Leaving always clears it, so the
            // hover frame cannot stick after the button is disabled.
            if (Enabled)
            {
                mouseOver = true;
                Invalidate();
            }
            base.OnMouseEnter(e);
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            Invalidate();
            base.OnMouseLeave(e);
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // While the button is disabled, the press is not recorded and the base handler is
            // skipped, so MouseDown is not raised.
            if (Enabled)
            {
                mouseDown = true;
                Invalidate();
                base.OnMouseDown(e);
            }
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Release always clears the pressed state, whatever the enabled state.
            mouseDown = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Mouse clicks are not passed on while the button is disabled.
            if (Enabled)
            {
                base.OnMouseClick(e);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Click is not passed on while the button is disabled.
            if (Enabled)
            {
                base.OnClick(e);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
                       
            // Both images are disposed along with the button, so an image assigned to it becomes
            // the button's to dispose.
            if (disposing)
            {
                if (multiStateImage != null)
                {
                    multiStateImage.Dispose();
                }

                if (overlayImage != null)
                {
                    overlayImage.Dispose();
                }
            }
        }

    }
}
