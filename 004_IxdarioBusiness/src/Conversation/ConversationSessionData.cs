/*
 * Holds one conversation's stored state: events, participants, nickname, font, and avatar and
 * background stampings. Events are left out of this class's own XML, and the start and end dates
 * come from the first and last event in list order.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	#region ConversationSessionData
	[Serializable]
	public class ConversationSessionData
	{
		private ConversationEventItemList events;
		private ParticipantList participants;
		private int font;
		private String nickname;
		private Stamping background;
		private Stamping avatar;
		/// <summary>
		/// This field is readonly and XML-ignored, so it is set only by the int constructor;
		/// instances built through the parameterless constructor always hold 0.
		/// </summary>
		private readonly int index;

		[XmlIgnore]
		public int Index
		{
			get { return index; }
		}

		public string Nickname
		{
			get { return nickname; }
			set { nickname = value; }
		}

		public int Font
		{
			get { return font; }
			set { font = value; }
		}

		public ParticipantList Participants
		{
			get { return participants; }
			set { participants = value; }
		}

		public Stamping Avatar
		{
			get { return avatar; }
			set { avatar = value; }
		}

		public Stamping Background
		{
			get { return background; }
			set { background = value; }
		}

		[XmlIgnore]
		public ConversationEventItemList Events
		{
			get { return events; }
			set { events = value; }
		}

		[XmlAttribute]
		public DateTime StartDate
		{
			// The events are not sorted here; the first and last list entries are taken, and a
			// null or empty list yields DateTime.MinValue.
			get { return events == null || events.Count == 0 ? DateTime.MinValue : events[0].DateTime; }
			// The serializer writes only properties that it can set; the value read back is dropped.
			set { }
		}

		[XmlAttribute]
		public DateTime EndDate
		{
			get
			{
				return events == null || events.Count == 0 ? DateTime.MinValue : events[events.Count - 1].DateTime;
			}
			set { }
		}

		public ConversationSessionData(int index)
			: this()
		{
			this.index = index;
		}

		/// <summary>
		/// Every instance gets font 0 and a Background stamping with fixed alpha and color strings,
		/// so Background is non-null until it is replaced.
		/// </summary>
		public ConversationSessionData()
		{
			this.Font = 0;
			this.Background = new Stamping();
			this.Background.Alpha = "100";
			this.Background.Color = "0xFFFFFF";
		}

		public String Serialize()
		{
			XmlSerializer xml = new XmlSerializer(typeof(ConversationSessionData));
			StringWriter sw = new StringWriter();
			xml.Serialize(sw, this);
			return sw.ToString();
		}

		public void Add(ConversationEventItem item)
		{
			if (events == null)
				events = new ConversationEventItemList();

			events.Add(item);
		}

		public void Add(Participant p)
		{
			if (participants == null)
				participants = new ParticipantList();

			// The duplicate check relies on Participant equality, so adding the same participant
			// twice leaves one entry.
			if (!participants.Contains(p))
				participants.Add(p);
		}
	}
	#endregion
}
