/*
 * List of conversation events that can hold emovid, text and data-cast entries; XmlInclude lets
 * XmlSerializer write and read those subclasses with their types. Both output methods pass the
 * list to ObjectSerialyzer with UTF-8 encoding.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	#region ConversationEventItemList
	[Serializable]
	[XmlInclude(typeof(EmovidEvent))]
	[XmlInclude(typeof(TextMessage))]
	[XmlInclude(typeof(DataCastMessage))]
	[XmlType("Events")]
	public class ConversationEventItemList : System.Collections.Generic.List<ConversationEventItem>
	{
		public byte[] ToByteArray()
		{
			return ObjectSerialyzer.ToByteArray(this, System.Text.Encoding.UTF8);
		}
		public virtual string Serialize()
		{
			return ObjectSerialyzer.Serialize(this, System.Text.Encoding.UTF8);
		}
	}
	#endregion
}
