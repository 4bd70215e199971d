/*
 * Ordered collection of ItemBase entries written out as one package XML element.
 */
using System.Collections;
using System.Xml;

namespace Ixdario.Business.MessengerContent
{
	public class Package : CollectionBase
	{
		private readonly string _type;

		private readonly string _version;


		public ItemBase this[int index]
		{ 
			get
			{ 
				return (ItemBase) InnerList[index]; 
			}
		}


		public Package()
		{
			_version = "1.0";

			_type = "theme";
		}

		public int Add(ItemBase item)
		{
			return InnerList.Add(item);
		}

		public void Remove(ItemBase item)
		{
			InnerList.Remove(item);
		}

		/// <summary>
		/// Writes the package element with a default namespace and the fixed version and type
		/// attributes, then each item in index order; a newline text node follows the opening tag
		/// and each item, so every item sits on its own line.
		/// </summary>
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement("package");

			writer.WriteAttributeString("xmlns", "http://messenger.msn.com/messengercontent/1.0");

			writer.WriteAttributeString("version", _version);

			writer.WriteAttributeString("type", _type);
			
			writer.WriteString("\n");

			for (int i = 0; i < Count; i++)
			{
				this[i].Serialize(writer);

				writer.WriteString("\n");
			}

			writer.WriteEndElement();
		}
	}
}
