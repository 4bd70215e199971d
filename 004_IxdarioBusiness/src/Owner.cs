/*
 * Identifies an owner by Uid with an optional nickname, both written as XML attributes. The
 * parameterless constructor lets XmlSerializer create it, and the other constructors fill the
 * fields directly.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business
{
    public class Owner
    {
        private Guid uid;
        private string nickname;

        [XmlAttribute]
        public Guid Uid
        {
            get { return uid; }
            set { uid = value; }
        }

        [XmlAttribute]
        public string Nickname
        {
            get { return this.nickname; }
            set { this.nickname = value; }
        }

        public Owner()
        { }

        public Owner(Guid uid)
        {
            this.uid = uid;
        }

        public Owner(Guid uid, string nickname)
            : this(uid)
        {
            this.nickname = nickname;
        }
    }
}
