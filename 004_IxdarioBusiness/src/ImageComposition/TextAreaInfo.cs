/*
 * Describes a text area drawn in an image composition. It serializes to XML with its font as a
 * Font element and its PropertyKey as an attribute.
 */
using System.Xml.Serialization;

namespace Ixdario.Business.ImageComposition
{
  /// <summary>
  /// The renderer is named by an assembly-qualified type name held in a string, not by a type
  /// reference.
  /// </summary>
  [Renderer("Ixdario.Workflow.ImageComposition.TextAreaRenderer, Ixdario.Workflow")]
  public class TextAreaInfo : DrawableBase
  {
    #region Fields
    private FontInfo fontInfo;
    private string propertyKey;
    #endregion

    #region Properties
    [XmlElement("Font")]
    public FontInfo FontInfo
    {
      get { return fontInfo; }
      set { fontInfo = value; }
    }

    [XmlAttribute]
    public string PropertyKey
    {
      get { return propertyKey; }
      set { propertyKey = value; }
    }
    #endregion
  }
}
