/*
 * TagList is the Tags root element that Composite.CreateTags parses; each Tag is written with its
 * Uid and Keyword as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	[Serializable]
	[XmlRoot("Tags")]
	public class TagList : System.Collections.Generic.List<Tag>
	{	}

	[Serializable]
	public class Tag
	{
		private Guid uid;
		private string value;

		[XmlAttribute]
		public Guid Uid
		{
			get { return this.uid; }
			set { this.uid = value;  }
		}

		[XmlAttribute]
		public string Keyword
		{
			get { return this.value; }
			set { this.value = value;  }
		}
	}
}
