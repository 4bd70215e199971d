/*
 * Defines a conversation participant, a participant list and the abstract base for conversation
 * events, all shaped for XmlSerializer. An event holds sender and recipient participant lists, a
 * timestamp, an elapsed-time delta, optional custom items and a plain text that ToString returns.
 * AddFrom and AddTo skip a participant whose friendly name is already in the list, because
 * List.Contains goes through Participant's IEquatable implementation. Only the DateTime attribute,
 * the two participant lists and the custom items are written to XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	[Serializable]
	[XmlType("Participant")]
	public class Participant : IEquatable<Participant>
	{
		private Body friendlyName;

		[XmlElement("FriendlyName")]
		public CDATA Body
		{
			// Body and FriendlyName are two views of the same object: this CDATA form is written
			// to XML under the FriendlyName element, while the string form serves code.
			get { return friendlyName.CDataText; }
			set { friendlyName.CDataText = value; }
		}

		[XmlIgnore]
		public string FriendlyName
		{
			get { return friendlyName.Text; }
			set { friendlyName.Text = value; }
		}

		public Participant(string friendlyName)
		{
			this.friendlyName = new Body(friendlyName);
		}

		public Participant()
		{
			this.friendlyName = new Body();
		}

		#region IEquatable<Participant> Members

		/// <summary>
		/// Participants are equal when their friendly names match ordinally and case-sensitively,
		/// so "Ann" and "ann" are treated as two different participants.
		/// </summary>
		public bool Equals(Participant other)
		{
			if (other == null)
				return false;
			return FriendlyName.Equals(other.FriendlyName);
		}

		#endregion
	}
	
	[XmlType("Participants")]
	[Serializable]
	public class ParticipantList : List<Participant>
	{
	}


	[XmlType("Event")]
	[Serializable]
	public abstract class ConversationEventItem
	{
		private string text;
		private Identity tx;
		private ParticipantList from;
		private ParticipantList to;
		private DateTime dateTime;
		private TimeSpan delta;
		private CustomItemList customItems;
		private string key;
		private int conversationSessionId;

		[XmlIgnore]
		public Identity Tx
		{
			get { return tx; }
			set { tx = value; }
		}

		[XmlIgnore]
		public int ConversationSessionId
		{
			get { return conversationSessionId; }
			set { conversationSessionId = value; }
		}

		public CustomItemList CustomItems
		{
			get { return customItems; }
			set { customItems = value; }
		}

		[XmlIgnore]
		public TimeSpan DeltaSpan
		{
			get { return delta; }
			set { delta = value; }
		}

		[XmlIgnore]
		public string Delta
		{
			get
			{
				// Each part is padded to two digits and joined by colons, so 1 day 2 h 3 min 4.5 s
				// gives "01:02:03:04"; fractions of a second are dropped, and days above 99 take
				// more digits.
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}:{3:D2}",
					delta.Days, delta.Hours, delta.Minutes, delta.Seconds);
			}
			set { delta = TimeSpan.Parse(value); }
		}

		public ParticipantList From
		{
			get { return from; }
			set { from = value; }
		}

		public ParticipantList To
		{
			get { return to; }
			set { to = value; }
		}

		[XmlAttribute]
		public DateTime DateTime
		{
			get { return dateTime; }
			set { dateTime = value; }
		}

		[XmlIgnore]
		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		protected ConversationEventItem()
		{
			this.from = new ParticipantList();
			this.to = new ParticipantList();
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one leaves To null; AddTo creates the list on
		/// first use.
		/// </summary>
		protected ConversationEventItem(Participant from, DateTime eventDate, string text)
		{
			AddFrom(from);
			this.dateTime = eventDate;
			this.text = text;
		}

		public void AddTx(Identity tx)
		{ }

		public void AddTo(Participant to)
		{
			if (this.to == null)
				this.to = new ParticipantList();
			if (!this.to.Contains(to))
				this.to.Add(to);
		}

		public void AddFrom(Participant from)
		{
			if (this.from == null)
				this.from = new ParticipantList();
			if (!this.from.Contains(from))
				this.from.Add(from);
		}

		/// <summary>
		/// CustomItems stays null until the first item is added here.
		/// </summary>
		public void AddCustomItem(CustomItem i)
		{
			if (customItems == null)
				customItems = new CustomItemList();
			customItems.Add(i);
		}

		public override string ToString()
		{
			if (text != null)
				return text;
			return string.Empty;
		}
	}
}
