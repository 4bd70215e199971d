/*
 * Holds the font settings for a text area, serialized as the XML attributes Family, MinSize, Bold,
 * Italic and Color.
 */
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace Ixdario.Business.ImageComposition
{
  public class FontInfo
  {
    #region Fields
    [XmlAttribute("Family")]
    public string FamilyName;

    [XmlAttribute]
    public int MinSize;

    [XmlAttribute]
    public bool Bold;

    [XmlAttribute]
    public bool Italic;

    /// <summary>
    /// The colour is stored as a Color but written to XML only through HexColor, because ForeColor
    /// is marked XmlIgnore.
    /// </summary>
    private Color foreColor;
    #endregion

    #region Properties
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlAttribute("Color")]
    public string HexColor
    {
      get
      {
        // Writes #AARRGGBB with alpha first, so opaque red gives "#FFFF0000".
        StringBuilder sb = new StringBuilder("#");
        sb.AppendFormat("{0:X2}", foreColor.A);
        sb.AppendFormat("{0:X2}", foreColor.R);
        sb.AppendFormat("{0:X2}", foreColor.G);
        sb.AppendFormat("{0:X2}", foreColor.B);
        return sb.ToString();
      }
      set
      {
        // ColorConverter reads this getter's output back and also accepts named colours.
        ColorConverter conv = new ColorConverter();
        foreColor = (Color)(conv.ConvertFromString(value));
      }
    }

    [XmlIgnore]
    public Color ForeColor
    {
      get { return foreColor; }
      set { foreColor = value; }
    }
    #endregion
  }
}
