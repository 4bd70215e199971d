/*
 * Composite of type Avatar, serialized under that name, whose messenger content item is a new
 * UserTileItem.
 */
using Ixdario.Business.MessengerContent;
using System.Xml.Serialization;

namespace Ixdario.Business
{
    [XmlType("Avatar")]
    public class UserTile : Composite
    {
        public UserTile()
            : base(ObjectType.Avatar)
        {
        }

        public override ItemBase CreateItemBase()
        {
            return new UserTileItem();
        }
    }
}
