/*
 * The text of a message or a name with its style, and CDATA, a string that XmlSerializer writes as
 * a CDATA section so that any markup in the text travels as it is.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	[Serializable]
	public class CDATA : IXmlSerializable
	{
		private string text;

		public string Text
		{
			get { return text; }
		}

		public CDATA()
		{
		}

		public CDATA(string text)
		{
			this.text = text;
		}

		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		void IXmlSerializable.ReadXml(XmlReader reader)
		{
			text = reader.ReadElementContentAsString();
		}

		void IXmlSerializable.WriteXml(XmlWriter writer)
		{
			if (text != null)
				writer.WriteCData(text);
		}
	}

	[Serializable]
	public class Body
	{
		private string text;
		private NameValueCollection styleCollection;

		[XmlIgnore]
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		[XmlElement("Text")]
		public CDATA CDataText
		{
			get { return new CDATA(text); }
			set { text = value == null ? null : value.Text; }
		}

		[XmlIgnore]
		public NameValueCollection StyleCollection
		{
			get { return styleCollection; }
			set { styleCollection = value; }
		}

		public Body()
		{
		}

		public Body(string text)
		{
			this.text = text;
		}
	}
}
