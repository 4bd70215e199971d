/*
 * A background composite that overrides CreateItemBase to return a BackgroundItem for its
 * messenger content.
 */
using System.Xml.Serialization;

using Ixdario.Business.MessengerContent;

namespace Ixdario.Business
{
  [XmlType("DisplayBackground")]
  public class DisplayBackground : Composite
  {
    public DisplayBackground()
      :base(ObjectType.Background)
    {}


    public override ItemBase CreateItemBase()
    {
      return new BackgroundItem();
    }
  }
}
