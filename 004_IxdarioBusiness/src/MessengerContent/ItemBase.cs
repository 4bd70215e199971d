/*
 * Base for messenger content items. Subclasses fix Type through the constructor, Fill copies a
 * Composite's Uid into ContentId, and each subclass writes its own item element in Serialize.
 */
using System;
using System.Xml;

namespace Ixdario.Business.MessengerContent
{
    public abstract class ItemBase
    {
        private string _contentId;
        private string _mimeType;
        private string _fileName;
        protected readonly string Type;
        protected readonly string ContentType;

        public string ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }

        public string MimeType
        {
            get { return _mimeType; }
            set
            {
                // The check ignores case, so image/jpeg in any casing is stored as image/jpg.
                // Other values are stored unchanged, and a null value throws from ToLower.
                if (value.ToLower() == "image/jpeg")
                    _mimeType = "image/jpg";
                else
                    _mimeType = value;
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        protected ItemBase(string type)
        {
            this.Type = type;
            this.ContentType = "P";
        }

        public abstract void Serialize(XmlWriter writer);

        public virtual void Fill(Composite content)
        {
            _contentId = content.Uid.ToString();
        }
    }
}
