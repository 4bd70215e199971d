/*
 * Two composites with no members of their own, which differ only in the ObjectType each passes to
 * Composite.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
    [XmlType("MultiAsset")]
    public class MultiAsset : Composite
    {
        public MultiAsset()
            : base(ObjectType.MultiAsset)
        {
        }
    }

    [XmlType("UserTilePack")]
    public class UserTilePack : Composite
    {
        public UserTilePack()
            : base(ObjectType.MultiAssetAvatar)
        {
        }
    }
}
