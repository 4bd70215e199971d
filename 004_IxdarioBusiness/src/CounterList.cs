using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdario.Business
{
    [Serializable]
    [XmlRoot("Counters")]
    public class CounterList : List<Counter>
    {
        public void Merge(CounterList counterList)
        {
            foreach (Counter item in counterList)
                if (!Contains(item))
                    Add(item);
        }
    }

    [Serializable]
    public class Counter
    {
        private int id;
        private string name;
        private int value;
        private int count;

        /// <summary>
        /// Gets or sets the id of this Counter.
        /// </summary>
        [XmlAttribute]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the name of this Counter.
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the value of this Counter.
        /// </summary>
        [XmlAttribute]
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the count of this Counter.
        /// </summary>
        [XmlAttribute]
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public Counter(int id, string name, int value, int count)
        {
            this.name = name;
            this.value = value;
            this.id = id;
            this.count = count;
        }

        public Counter()
        {
        }

        public override bool Equals(object obj)
        {
            Counter other = obj as Counter;
            return other != null && id == other.id;
        }

        public override int GetHashCode()
        {
            return id;
        }
    }
}
