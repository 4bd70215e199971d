/*
 * XML-serializable description of an image composition: canvas size, background colour and an
 * ordered set of drawables. Each drawable is written as an Object or Text element according to its
 * runtime type.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using Ixdario.Business.ImageComposition;
using System.ComponentModel;

namespace Ixdario.Business.ImageComposition
{
    [XmlRoot("Composition")]
    [XmlType("Composition")]
    public class Composition
    {
        private int width;
        private int height;
        private Color backColor;
        private DrawableBase[] drawables;

        [XmlAttribute]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        [XmlAttribute]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// XML form of BackColor, hidden from editors. The getter writes #AARRGGBB, so opaque red
        /// (A 255, R 255, G 0, B 0) becomes #FFFF0000. The setter parses with ColorConverter, which
        /// also accepts colour names.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [XmlAttribute("BackColor")]
        public string HexBackColor
        {
            get
            {
                System.Text.StringBuilder argbStr = new System.Text.StringBuilder("#");
                argbStr.AppendFormat("{0:X2}", backColor.A);
                argbStr.AppendFormat("{0:X2}", backColor.R);
                argbStr.AppendFormat("{0:X2}", backColor.G);
                argbStr.AppendFormat("{0:X2}", backColor.B);
                return argbStr.ToString();
            }
            set
            {
                System.Drawing.ColorConverter colorConvert = new System.Drawing.ColorConverter();
                backColor = ((System.Drawing.Color)(colorConvert.ConvertFromString(value)));
            }
        }

        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// The element name picks the type on read, Object for ObjectInfo and Text for
        /// TextAreaInfo, and the elements keep document order.
        /// </summary>
        [XmlElement("Object", typeof(ObjectInfo))]
        [XmlElement("Text", typeof(TextAreaInfo))]
        public DrawableBase[] Drawables
        {
            get { return drawables; }
            set { drawables = value; }
        }
    }
}
