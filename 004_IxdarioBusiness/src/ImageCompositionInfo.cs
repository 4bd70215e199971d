/*
 * A composite content object that carries an image Composition in addition to the base fields.
 */
using System.Xml.Serialization;
using Ixdario.Business.ImageComposition;

namespace Ixdario.Business.ImageComposition
{
  public class ImageCompositionInfo : Composite
  {
    #region Fields
    private Composition composition;
    #endregion

    #region Properties
    public Composition Composition
    {
      get { return composition; }
      set { composition = value; }
    }
    #endregion

    #region Constructors
    public ImageCompositionInfo()
      : base(ObjectType.ImageComposition)
    { }
    #endregion

    #region Overrides
    public override void Merge(Composite composite)
    {
      // Base fields always merge first. The Composition is copied only when the other object is an
      // ImageCompositionInfo; otherwise the current one is kept.
      base.Merge(composite);

      ImageCompositionInfo other = composite as ImageCompositionInfo;
      if (other == null)
      {
        return;
      }

      composition = other.composition;
    }
    #endregion
  }
}
