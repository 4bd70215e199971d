/*
 * A plain text message of a conversation; its body travels as a CDATA section.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	[Serializable]
	[XmlType("TextMessage")]
	public class TextMessage : ConversationEventItem
	{
		private Body body;

		[XmlIgnore]
		public Body Body
		{
			get { return body; }
		}

		[XmlElement("Body")]
		public CDATA Text
		{
			get { return body.CDataText; }
			set { body.CDataText = value; }
		}

		public TextMessage() : base()
		{
			body = new Body();
		}
	}
}
