/*
 * A conversation event that copies an emovid asset's Uid, Title and URI list when constructed. It
 * is XML-serialized with Uid and Title as attributes.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business.Conversation
{
  /// <summary>
  /// A ConversationEvent which refers to an emovid asset
  /// </summary>
  [Serializable]
  [XmlType("Emovid")]
  public class EmovidEvent : ConversationEventItem
  {
    #region Members

    private Guid uid;
    private string title;
    private UriList uris;

    #endregion

    #region Accessors

    /// <summary>
    /// Gets or sets the guid of the content shown to the user in emoview
    /// </summary>
    [XmlAttribute]
    public Guid Uid
    {
      get { return uid; }
      set { uid = value; }
    }

    /// <summary>
    /// Gets or sets the title of the content shown to the user in the emoview
    /// </summary>
    [XmlAttribute]
    public string Title
    {
      get { return title; }
      set { title = value; }
    }

    /// <summary>
    /// Urls
    /// </summary>
    public UriList Uris
    {
      get { return uris; }
      set { uris = value; }
    }

    #endregion

    #region Constructor
    /// <summary>
    /// Empty constructor for Serialization
    /// </summary>
    public EmovidEvent()
    {
      // Starts with an empty list, so a deserialized or default-built event has non-null Uris even
      // when no URIs are read.
      this.uris = new UriList();
    }

    /// <summary>
    /// Constructs an EmoviewEvent
    /// </summary>
    public EmovidEvent(Asset emovid, Participant from, DateTime datetime, string text)
      : base(from, datetime, text)
    {
      // A null asset gives an event holding only the sender, time and text. Uid stays Guid.Empty,
      // and Title and Uris stay null, because this constructor never creates a list.
      if(emovid == null)
      {
        return;
      }

      this.uid = emovid.Uid;
      this.title = emovid.Title;
      this.uris = emovid.Uris;
    }

    #endregion
  }
}
