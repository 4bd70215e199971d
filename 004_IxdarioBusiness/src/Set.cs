/*
 * Composite types for sounds and sets. Sound carries a SoundData element whose KeySequence is an
 * XML attribute, and Set adds nothing beyond its ObjectType.
 */
using System.Xml.Serialization;

namespace Ixdario.Business
{
    [XmlType("SoundData")]
    [XmlRoot("SoundData")]
    public class SoundData
    {
        [XmlAttribute]
        public string KeySequence;
    }

    [XmlType("Sound")]
    public class Sound : Composite
    {
        [XmlElement]
        public SoundData Data;

        public Sound()
            : base(ObjectType.Sound)
        {
        }
    }

    [XmlType("Set")]
    public class Set : Composite
    {
        public Set()
            : base(ObjectType.Set)
        {
        }
    }
}
