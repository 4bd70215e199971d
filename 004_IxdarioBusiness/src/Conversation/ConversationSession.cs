/*
 * Wraps one conversation as a composite with tags and session data, and stamps each added event
 * with the time since the last stored event.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
	[Serializable()]
	[XmlType("Session")]
	public class ConversationSession : Composite
	{
		private TagList tags;
		private ConversationSessionData data;

		public ConversationSessionData Data
		{
			get { return data; }
			set { data = value; }
		}

		public TagList Tags
		{
			get { return tags; }
			set { tags = value; }
		}

		public ConversationSession() : base(ObjectType.ConversationSession)
		{
			data = new ConversationSessionData(0);
		}

		public void Add(ConversationEventItem e)
		{
			// This must run before data.Add, or EndDate would already be this event's own time;
			// e.g. last event 10:00:00 and new event 10:00:05 give 5 seconds; the first event gets zero.
			e.DeltaSpan = data.Events == null || data.Events.Count == 0 ? TimeSpan.Zero : e.DateTime - data.EndDate;

			data.Add(e);
		}
	}
}
