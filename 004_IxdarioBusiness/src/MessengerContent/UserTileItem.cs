/*
 * User tile entry for messenger content, built like BackgroundItem. Fill sets the content id and
 * takes the display name from the Composite's Title, and Serialize writes one item element with a
 * fixed version.
 */
using System;
using System.Xml;

namespace Ixdario.Business.MessengerContent
{
    public class UserTileItem : ItemBase
    {
        private readonly string _version;

        private bool _default;
        private string _displayName;

        public bool Default
        {
            get
            {
                return _default;
            }
            set
            {
                _default = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        public UserTileItem()
            : base("usertile")
        {
            _version = "1.0";
            // New tiles are marked default unless the caller clears Default.
            _default = true;
        }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("item");
            writer.WriteAttributeString("xmlns", "usertile", null, "http://messenger.msn.com/usertile/1.0");
            writer.WriteAttributeString("contentid", ContentId);
            writer.WriteAttributeString("contenttype", ContentType);

            writer.WriteAttributeString("usertile", "version", null, _version);
            writer.WriteAttributeString("type", Type);
            writer.WriteAttributeString("mimetype", MimeType);
            writer.WriteAttributeString("file", FileName);

            // Prefixed attributes resolve the usertile prefix through the declaration written at
            // the start of the element, so that declaration must stay first. The flag is written
            // as lowercase true or false.
            writer.WriteAttributeString("usertile", "default", null, Default ? "true" : "false");
            writer.WriteAttributeString("usertile", "displayname", null, DisplayName);
            writer.WriteEndElement();
        }

        public override void Fill(Composite content)
        {
            base.Fill(content);
            _displayName = content.Title;
        }
    }
}
