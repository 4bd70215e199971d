/*
 * XML-serializable data for conversation decorations. Stamping pairs a colour and an alpha, both
 * kept as strings, with a UriList. CustomItemList holds CustomDecoration and CustomFormating
 * entries under their common base CustomItem, and serializes itself either to a string or to UTF-8
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace Ixdario.Business.Conversation
{
    [Serializable]
    public class Stamping
    {
        private string color;
        private string alpha;
        private UriList uris;

        [XmlAttribute]
        public string Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        [XmlAttribute]
        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public UriList Uris
        {
            get { return uris; }
            set { uris = value; }
        }
        
        /// <summary>
        /// The parameterless constructor, which XmlSerializer needs, starts with an empty UriList;
        /// the other constructors chain to it and add their one uri.
        /// </summary>
        public Stamping()
        {
            uris = new UriList();
        }

        public Stamping(UriList.UriItem uri, string color, string alpha)
            : this()
        {
            this.color = color;
            this.alpha = alpha;

            uris.Add(uri);
        }

        public Stamping(UriList.UriItem uri)
            : this()
        {
            color = null;
            alpha = null;

            uris.Add(uri);
        }
    }

    /// <summary>
    /// Common base for the entries of CustomItemList; CustomType is written as an XML attribute on
    /// each entry.
    /// </summary>
    public abstract class CustomItem
    {
        private string customType;

        [XmlAttribute]
        public string CustomType
        {
            get { return customType; }
            set { customType = value; }
        }
    }

    public class CustomDecoration : CustomItem
    {
        private string title;
        private UriList uriList;

        [XmlAttribute]
        public string Title 
        {
            get { return title; }
            set { title = value; }
        }

        public UriList UriList
        {
            get { return uriList; }
            set { uriList = value; }
        }

        public CustomDecoration()
        {
            uriList = new UriList();
        }

        /// <summary>
        /// Keeps the given UriList reference as is, so a null argument leaves UriList null, unlike
        /// the parameterless constructor.
        /// </summary>
        public CustomDecoration(string title, UriList uriList)
        {
            this.uriList = uriList;
            this.title = title;
        }
    }

    public class CustomFormating : CustomItem
    {
        /// <summary>
        /// Coordinates and colour are kept as unparsed strings and written as XML attributes.
        /// </summary>
        private string x;
        private string y;
        private string startX;
        private string startY;
        private string endX;
        private string color;
        
        [XmlAttribute]
        public string X
        {
            get { return x; }
            set { x = value; }
        }

        [XmlAttribute]
        public string Y
        {
            get { return y; }
            set { y = value; }
        }

        [XmlAttribute]
        public string StartX
        {
            get { return startX; }
            set { startX = value; }
        }

        [XmlAttribute]
        public string StartY
        {
            get { return startY; }
            set { startY = value; }
        }

        [XmlAttribute]
        public string EndX
        {
            get { return endX; }
            set { endX = value; }
        }

        [XmlAttribute]
        public string Color
        {
            get { return color; }
            set { color = value; }
        }

    }

    /// <summary>
    /// XmlInclude registers both subclasses, so the serializer accepts them as elements of a list
    /// of the abstract CustomItem.
    /// </summary>
    [XmlInclude(typeof(CustomFormating))]
    [XmlInclude(typeof(CustomDecoration))]
    public class CustomItemList : List<CustomItem>
    {
        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration in the returned text names that
        /// encoding, however the text is stored later.
        /// </summary>
        public string Serialize()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CustomItemList));
            StringWriter sw = new StringWriter();
            serializer.Serialize(sw, this);
            return sw.ToString();
        }

        public byte[] ToByteArray()
        {
            byte[] result;

            XmlSerializer serializer = new XmlSerializer(typeof(CustomItemList));

            MemoryStream ms = new MemoryStream();
            // Encoding.UTF8 writes a byte-order mark, so the returned bytes begin with one.
            StreamWriter writer = new StreamWriter(ms, System.Text.Encoding.UTF8);

            try
            {
                serializer.Serialize(writer, this);
                // Flush pushes the writer's buffered characters into the stream; without it,
                // ToArray could miss the end of the document.
                writer.Flush();
                result = ms.ToArray();
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }

            return result;
        }
    }
}
