/*
 * Holds the look of a composite list box item: its font, background image and two colours. Each
 * colour is kept inside a SolidBrush that its colour property creates on first set and changes in
 * place after that. The constructor applies black text and 9-point Verdana through the Reset
 * methods. The ShouldSerialize/Reset pairs let the Windows Forms designer save only values that
 * differ from those defaults. The brush properties are hidden from designer serialization, so the
 * colours are saved through the colour properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Ixdario.Windows.Forms
{
    [DefaultProperty("Font")]
    [RefreshProperties(RefreshProperties.All)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CompositeListBoxItemTemplate
    {
        private Font font;
        private Image backgroundImage;
        private SolidBrush foreGroundBrush;
        private SolidBrush backGroundBrush;
        
        [Localizable(true)]
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        
        public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
            }
        }
        
        /// <summary>
        /// Returns Color.Empty until a background brush exists. The first set creates the brush and
        /// later sets change its Color, so code holding BackGroundBrush sees the new colour without
        /// reassigning it.
        /// </summary>
        public Color BackGroundColor
        {
            get { return backGroundBrush != null ? backGroundBrush.Color : Color.Empty; }
            set
            {
                if (backGroundBrush == null)
                {
                    backGroundBrush = new SolidBrush(value);
                }
                else
                {
                    backGroundBrush.Color = value;
                }
            }
        }

        public Color ForeGroundColor
        {
            get { return foreGroundBrush.Color; }
            set
            {
                if (foreGroundBrush == null)
                {
                    foreGroundBrush = new SolidBrush(value);
                }
                else
                {
                    foreGroundBrush.Color = value;
                }
            }
        }

        /// <summary>
        /// Assigning a brush here replaces the object that BackGroundColor reads and changes. The
        /// brush itself is never written by the designer.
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

        private static Color DefaultForeGroundColor
        {
            get { return Color.Black; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeForeGroundColor()
        {
            return !this.ForeGroundColor.Equals(DefaultForeGroundColor);
        }

        private void ResetForeGroundColor()
        {
            this.ForeGroundColor = DefaultForeGroundColor;
        }

        /// <summary>
        /// Each read builds a new Font, which the caller then owns.
        /// </summary>
        private static Font DefaultFont
        {
            get { return new Font("Verdana", 9); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeFont()
        {
            // DefaultFont returns a fresh instance, so the comparison copy is disposed as soon as
            // Equals has run.
            using (Font defaultFont = DefaultFont)
                return !this.Font.Equals(defaultFont);
        }

        private void ResetFont()
        {
            this.Font = DefaultFont;
        }

        /// <summary>
        /// Only the foreground colour and the font get defaults. The background brush stays null
        /// until BackGroundColor or BackGroundBrush is set.
        /// </summary>
        public CompositeListBoxItemTemplate()
        {
            ResetForeGroundColor();
            ResetFont();
        }
        
    }
}
