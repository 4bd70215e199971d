/*
 * Asset is a Composite tagged ObjectType.Asset that produces an EmoticonItem as its messenger item
 * and holds a tag list, which stays null until set.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
	using MessengerContent;

	[XmlType("Asset")]
	public class Asset : Composite
	{
		private TagList tags;

		public TagList Tags
		{
			get { return this.tags; }
			set { this.tags = value; }
		}

		public Asset() :
			base(ObjectType.Asset)
		{
		}

		public override ItemBase CreateItemBase()
		{
			return new EmoticonItem();
		}
	}
}
