/*
 * Composite subclass tagged ObjectType.Emoticon whose messenger item is an EmoticonItem.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
	using MessengerContent;

	[XmlType("Emoticon")]
	public class Emoticon : Composite
	{
		public Emoticon() :
			base(ObjectType.Emoticon)
		{
		}

		public override ItemBase CreateItemBase()
		{
			return new EmoticonItem();
		}
	}
}
