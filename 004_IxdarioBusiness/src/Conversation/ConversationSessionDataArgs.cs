/*
 * Event arguments carrying one ConversationSessionData. It is stored as given, null included, and
 * is exposed read-only.
 */
using System;

namespace Ixdario.Business.Conversation
{
  public class ConversationSessionDataArgs : EventArgs
  {
    private ConversationSessionData conversationSessionData;
    public ConversationSessionData ConversationSessionData
    {
      get { return conversationSessionData; }
    }

    public ConversationSessionDataArgs(ConversationSessionData conversationSessionData)
    {
      this.conversationSessionData = conversationSessionData;
    }
  }
}
