/*
 * Canva that paints a background and one text string. The background is a background image outside
 * design mode, or else a solid brush; the text is then drawn inside the padding using the font,
 * the foreground brush and the StringFormat. The parameterless constructor sets a Verdana 9 font,
 * a black foreground brush, zero padding, empty text, and a centred format that trims at a word
 * with an ellipsis. The other constructors chain onto it and replace text, font or colour. The
 * ShouldSerialize/Reset pairs let the designer skip default values, and Dispose releases the
 * image, font, brushes and format.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixdario.Windows.Forms
{
    public class TextCanva : Canva
    {
        #region Public Members
        [Localizable(true)]
        [Description("Indicates Text to draw")]
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // Text is the only property whose setter repaints. The other setters just store
                // the value, which shows on the next paint.
                this.Invalidate();
            }
        }

        [Localizable(true)]
        [Description("Indicates Font uses to draw Text")]
        public Font Font
        {
            get { return font; }
            set
            {
                font = value;
            }
        }

        [Description("Indicates the canva's BackGround Color")]
        public Color BackGroundColor
        {
            get
            {
                // With no background brush the colour reads as Color.Empty.
                if (backGroundBrush != null)
                {
                    return backGroundBrush.Color;
                }
                return Color.Empty;
            }
            set
            {
                // The first assignment creates the brush. Later assignments recolour that same
                // brush instead of allocating a new one.
                if (backGroundBrush == null)
                {
                    backGroundBrush = new SolidBrush(value);
                    return;
                }

                backGroundBrush.Color = value;
            }
        }

        [Description("Indicates Text's ForeGround Color")]
        public Color ForeGroundColor
        {
            get
            {
                // The constructors create foreGroundBrush. If ForeGroundBrush is later set to
                // null, reading or writing this colour throws.
                return foreGroundBrush.Color;
            }
            set
            {
                foreGroundBrush.Color = value;
            }
        }

        /// <summary>
        /// Hidden from designer serialization; the colour properties carry the brush's state into
        /// designer code instead.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush BackGroundBrush
        {
            get { return backGroundBrush; }
            set { backGroundBrush = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SolidBrush ForeGroundBrush
        {
            get { return foreGroundBrush; }
            set { foreGroundBrush = value; }
        }

        [Description("Indicates the Background Image")]
        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }

        [Localizable(true)]
        public Padding Padding
        {
            get { return padding; }
            set { padding = value; }
        }

        [Description("Indicates the Text's Format")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public StringFormat Format
        {
            get { return format; }
            set { format = value; }
        }
        #endregion

        #region Ctors
        public TextCanva()
        {
            // foreGroundBrush is still null when this runs, so ResetForeGroundColor creates the
            // black brush rather than recolouring one.
            ResetFont();
            ResetForeGroundColor();
            ResetPadding();
            text = string.Empty;
            format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisWord;
        }

        public TextCanva(string text)
            : this()
        {
            // this() has already run, so all defaults are in place and only the text is replaced.
            this.text = text;
        }

        public TextCanva(string text, Font font)
            : this(text)
        {
            // Assigns the field directly, replacing the default font.
            this.font = font;
        }

        public TextCanva(string text, Font font, Color foregroundColor)
            : this(text, font)
        {
            // Goes through the property, so the default brush created by this() is recoloured
            // rather than replaced.
            this.ForeGroundColor = foregroundColor;
        }

        #endregion

        #region Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            Graphics g = e.Graphics;

            // The image takes precedence over the brush. In design mode the image is skipped and
            // the brush, if set, fills the area.
            if (backgroundImage != null && !DesignMode)
            {
                GraphicsUtils.ZoomImage(g, backgroundImage, rect);
            }
            else if (backGroundBrush != null)
            {
                g.FillRectangle(backGroundBrush, rect);
            }

            // Null or empty text draws nothing beyond the background.
            if (!string.IsNullOrEmpty(text))
            {
                // Padding.Horizontal and Padding.Vertical are the sums of opposite sides. For a
                // 100x40 control with padding 5 on every side, the text area is (5, 5, 90, 30).
                RectangleF textRect = new RectangleF(
                    rect.X + padding.Left,
                    rect.Y + padding.Top,
                    rect.Width - padding.Horizontal,
                    rect.Height - padding.Vertical
                    );
                g.DrawString(text, font, foreGroundBrush, textRect, format);
            }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Owned resources are released only on an explicit Dispose. During finalization
            // disposing is false and they are left alone.
            if (disposing)
            {
                if (backgroundImage != null)
                {
                    backgroundImage.Dispose();
                }

                if (font != null)
                {
                    font.Dispose();
                }

                if (foreGroundBrush != null)
                {
                    foreGroundBrush.Dispose();
                }

                if (backGroundBrush != null)
                {
                    backGroundBrush.Dispose();
                }

                if (format != null)
                {
                    format.Dispose();
                }
            }
        }
        #endregion

        #region Designer support

        #region Default's Values

        private static Color DefaultForeGroundColor
        {
            get { return Color.Black; }
        }

        private static Padding DefaultPadding
        {
            get { return new Padding(0); }
        }

        /// <summary>
        /// Returns a new Font on each call, so each caller owns the instance it gets.
        /// </summary>
        private static Font DefaultFont
        {
            get { return new Font("Verdana", 9); }
        }

        #endregion

        #region Property stubs
        #region ForeGround Color
        /// <summary>
        /// The designer finds ShouldSerialize and Reset methods by name through reflection, even
        /// when they are private. They decide whether a property is written to designer code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeForeGroundColor()
        {
            return !ForeGroundColor.Equals(DefaultForeGroundColor);
        }

        private void ResetForeGroundColor()
        {
            // From the constructor no brush exists yet, so one is created. A later Reset recolours
            // the existing brush.
            if (foreGroundBrush == null)
            {
                foreGroundBrush = new SolidBrush(DefaultForeGroundColor);
                return;
            }
            ForeGroundColor = DefaultForeGroundColor;
        }
        #endregion

        #region Padding
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializePadding()
        {
            return !Padding.Equals(DefaultPadding);
        }

        private void ResetPadding()
        {
            Padding = DefaultPadding;
        }
        #endregion

        #region Font
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeFont()
        {
            // Font.Equals compares font attributes, so a user-set Verdana 9 counts as the default.
            // The temporary default font is disposed after the comparison.
            using (Font defaultFont = DefaultFont)
                return !Font.Equals(defaultFont);
        }

        private void ResetFont()
        {
            Font = DefaultFont;
        }
        #endregion

        #endregion

        #endregion

        #region Privates
        /// <summary>
        /// The font, both brushes, backgroundImage and format are all disposed in Dispose(bool)
        /// when disposing is true.
        /// </summary>
        private string text;
        private Font font;
        private SolidBrush foreGroundBrush;
        private SolidBrush backGroundBrush;
        private Image backgroundImage;
        private Padding padding;
        private StringFormat format;
        #endregion
    }
}
