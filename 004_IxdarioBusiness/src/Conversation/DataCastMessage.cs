/*
 * Conversation event carrying a datacast id and text, both written as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	#region DataCastMessage
	[Serializable]
	[XmlType("DataCastMessage")]
	public class DataCastMessage : ConversationEventItem
	{
		private int datacastId;
		private string datacastText;

		[XmlAttribute]
		public int DatacastId
		{
			get { return datacastId; }
			set { this.datacastId = value; }
		}

		[XmlAttribute]
		public string DatacastText
		{
			get { return datacastText; }
			set { this.datacastText = value; }
		}

		public DataCastMessage() : base() { }

		/// <summary>
		/// Passes the sender, the time and a fixed string to the base constructor; the
		/// parameterless form leaves both fields at their defaults when XmlSerializer builds the
		/// object.
		/// </summary>
		public DataCastMessage(int datacastId, string datacastText, Participant from, DateTime datetime)
			: base(from, datetime, "WIZZ")
		{
			this.datacastId = datacastId;
			this.datacastText = datacastText;
		}
	}
	#endregion
}
