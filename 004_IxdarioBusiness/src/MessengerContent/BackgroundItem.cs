/*
 * Background entry for messenger content. Fill takes the content id from the base class and the
 * display name from the Composite's Title. Serialize then writes these, along with the fixed
 * version, as one item element.
 */
using System;
using System.Xml;

namespace Ixdario.Business.MessengerContent
{
    public class BackgroundItem : ItemBase
    {
        private readonly string _version;

        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public BackgroundItem()
            : base("background")
        {
            this._version = "1.0";
        }

        public override void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("item");
            writer.WriteAttributeString("xmlns", "background", null, "http://messenger.msn.com/background/1.0");
            writer.WriteAttributeString("contentid", ContentId);
            writer.WriteAttributeString("contenttype", ContentType);

            // Prefixed attributes pass a null namespace, so they rely on the background prefix
            // declaration written just above; writing them first would leave the prefix
            // unresolved.
            writer.WriteAttributeString("background", "version", null, _version);
            writer.WriteAttributeString("type", Type);
            writer.WriteAttributeString("mimetype", MimeType);
            writer.WriteAttributeString("file", FileName);
            writer.WriteAttributeString("background", "displayname", null, _displayName);

            writer.WriteEndElement();
        }

        public override void Fill(Composite content)
        {
            base.Fill(content);
            _displayName = content.Title;
        }
    }
}
