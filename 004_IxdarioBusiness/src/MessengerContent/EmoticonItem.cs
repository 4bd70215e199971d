/*
 * Builds a messenger emoticon item: Fill takes its data from a Composite, and Serialize writes it
 * as one item element with emoticon-prefixed attributes. The key sequence is capped at seven
 * characters on both the property path and the Fill path.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Ixdario.Business.MessengerContent
{
  public class EmoticonItem : ItemBase
  {        
    #region Fields
    public const int KeysequenceMaxLength = 7;

    /// <summary>
    /// One Random is shared by all instances and is used only to make up a key sequence when the
    /// content has none.
    /// </summary>
    private static Random Rdm = new Random();

    private string namespacePrefix;
    private string displayName;
    private string keySequence;
    #endregion

    #region Properties

    public string NamespacePrefix
    {
        get { return namespacePrefix; }
        set { namespacePrefix = value; }
    }

    public string DisplayName
    {
        get { return displayName; }
        set { displayName = value; }
    }

    public string KeySequence
    {
        get { return keySequence; }
        set
        {            
            // Longer values are cut to the first seven characters, so "smileface1" becomes
            // "smilefa".
            if (value.Length > KeysequenceMaxLength)
            {
                keySequence = value.Substring(0, KeysequenceMaxLength);
            }
            else
            {
                keySequence = value;
            }
        }
    }
    #endregion

    #region Constructors
    public EmoticonItem()
      : base("emoticon")
    { }
    #endregion

    #region Methods            
    public override void Serialize(XmlWriter writer)
    {        
      writer.WriteStartElement("item");
      
      // Declares the emoticon prefix on this element. The three prefixed attributes below are
      // written with a null namespace and rely on this declaration.
      writer.WriteAttributeString("xmlns", "emoticon", null, "http://messenger.msn.com/emoticon/1.0");
      
      writer.WriteAttributeString("contentid", ContentId);
      writer.WriteAttributeString("contenttype", ContentType);
      writer.WriteAttributeString("type", Type);
      writer.WriteAttributeString("emoticon", "namespaceprefix", null, namespacePrefix);
      writer.WriteAttributeString("mimetype", MimeType);
      writer.WriteAttributeString("file", FileName);
      writer.WriteAttributeString("emoticon", "displayname", null, displayName);
      writer.WriteAttributeString("emoticon", "keysequence", null, keySequence);
      
      writer.WriteEndElement();
    }

    public override void Fill(Composite content)
    {
        base.Fill(content);
        // The content's Uid, as a string, becomes the namespace prefix.
        this.namespacePrefix = content.Uid.ToString();
        //for each member, the emoticon has the same keysequence and displayname
        string keySequence = content.Properties["KeySequence"];

        if (string.IsNullOrEmpty(keySequence))
        {
            // With no KeySequence property, seven letters are drawn. Next's upper bound is
            // exclusive, so codes run 97–121, which is 'a' to 'y'.
            for (int i = 0; i < KeysequenceMaxLength; i++)
            {
                keySequence = keySequence + (char)Rdm.Next(97, 122);
            }
        }        
        else if (keySequence.Length > KeysequenceMaxLength)
        {
            keySequence = keySequence.Substring(0, KeysequenceMaxLength);
        }

        this.keySequence = keySequence;
        // The display name is always the same string as the key sequence.
        this.displayName = keySequence;        
    }    
    #endregion
  }
}
