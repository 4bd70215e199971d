/*
 * Ordered collection of Composite objects keyed by Uid, implementing both the generic and
 * non-generic list interfaces. Order lives in a list of Uids, which may repeat, while a dictionary
 * holds one object per Uid, so every positional read goes through the Uid to the dictionary.
 * Insert is the single path for adding; it requires a non-empty Uid and, when the list has a
 * parent, ties each item to it, cloning items owned by another parent. Sort, Find and the filters
 * in the partial file all go through Select and return new lists sharing the same parent.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ixdario.Business
{
    public partial class CompositeList
        : IList<Composite>, IList
    {
        /// <summary>
        /// One object per Uid; when the same Uid is inserted again, the first stored instance is
        /// kept.
        /// </summary>
        private Dictionary<Guid, Composite> dictionary;
        /// <summary>
        /// Holds position order and gives Count; the same Uid can occur at several positions, all
        /// reading the same dictionary entry.
        /// </summary>
        private List<Guid> uids;
        private Composite parent;

        #region Properties

        /// <summary>
        /// An empty Guid throws; an unknown Uid returns null.
        /// </summary>
        public Composite this[Guid uid]
        {
            get
            {
                if (uid == Guid.Empty)
                    throw new ArgumentException("Uid could not be empty", "uid");

                Composite result;

                if (dictionary.TryGetValue(uid, out result))
                    return result;

                return null;
            }
        }

        public Composite this[int index]
        {
            get
            {
                // Positions at or past Count give null instead of throwing; a negative index still
                // throws from the underlying list.
                if (index >= uids.Count)
                    return null;

                Composite result;
                Guid uid = uids[index];

                if (dictionary.TryGetValue(uid, out result))
                    return result;

                return null;
            }
            // The old Uid leaves the dictionary only if no other position still holds it. If
            // value's Uid is already stored, the earlier instance stays and value itself is not
            // stored, though its Parent is still set. Unlike Insert, a value owned by another
            // parent is not cloned.
            set
            {
                if (value.Uid == Guid.Empty)
                    throw new ArgumentException("Uid could not be empty", "value");

                value.Parent = parent;

                Guid old = uids[index];
                uids[index] = value.Uid;

                if (!uids.Contains(old))
                    dictionary.Remove(old);

                if (!dictionary.ContainsKey(value.Uid))
                    dictionary.Add(value.Uid, value);
            }
        }

        public IEnumerable<Composite> this[Type type]
        {
            get
            {
                for (int counter = 0; counter < Count; counter++)
                {
                    var result = this[counter];

                    // Matches the exact runtime type, so subclasses of type are skipped; a null
                    // type yields every item. The sequence is evaluated lazily against the list as
                    // it is when enumerated.
                    if (type == null || result.GetType() == type)
                        yield return result;
                }
            }
        }

        public IEnumerable<Composite> this[ObjectType typeField]
        {
            get
            {
                for (int counter = 0; counter < Count; counter++)
                {
                    var result = this[counter];

                    // Yields items whose Type bits all lie within typeField. With typeField
                    // 0b0110, Type 0b0100 matches and 0b0101 does not; a Type of zero always
                    // matches.
                    if ((result.Type & typeField) == result.Type)
                        yield return result;
                }
            }
        }

        public int Count
        {
            get { return uids.Count; }
        }

        #endregion Properties

        #region Constructors

        public CompositeList()
        {
            dictionary = new Dictionary<Guid, Composite>();
            uids = new List<Guid>();
        }

        public CompositeList(Composite parent) : this()
        {
            this.parent = parent;
        }

        /// <summary>
        /// Used by Select; each item goes through Add, so the parent rules of Insert apply to the
        /// new list.
        /// </summary>
        CompositeList(Composite parent, Composite[] composites)
            : this(parent)
        {
            foreach (Composite item in composites)
                Add(item);
        }

        /// <summary>
        /// Presizes both stores instead of chaining to the parameterless constructor.
        /// </summary>
        public CompositeList(Composite parent, int capacity)
        {
            dictionary = new Dictionary<Guid, Composite>(capacity);
            uids = new List<Guid>(capacity);
            this.parent = parent;
        }

        #endregion Constructors

        #region Methods

        public void Merge(CompositeList list)
        {
        }


        /// <summary>
        /// Matching is by Uid, so a different instance with the same Uid is found, and the first
        /// position holding it is returned.
        /// </summary>
        public int IndexOf(Composite item)
        {
            return uids.IndexOf(item.Uid);
        }

        public bool Contains(Composite item)
        {
            return uids.Contains(item.Uid);
        }

        public void Add(Composite c)
        {
            Insert(Count, c);
        }

        public void AddRange(IEnumerable<Composite> list)
        {
            foreach (Composite composite in list)
                this.Add(composite);
        }

        /// <summary>
        /// The stored object can differ from item: one already owned by another parent is replaced
        /// by a clone carrying this list's parent, so read the object back from the list rather
        /// than keeping the passed reference. Items without a parent adopt this list's parent; when
        /// the list has no parent, items are stored as they are.
        /// </summary>
        public void Insert(int index, Composite item)
        {
            if (item == null)
                return;

            if (item.Uid == Guid.Empty)
                throw new ArgumentException("Uid could not be empty", "item.Uid");

            if (parent != null)
            {
                if (item.Parent != null && !Object.ReferenceEquals(item.Parent, parent))
                { item = (Composite)item.Clone(); item.Parent = parent; }
                else
                if (item.Parent == null)
                    item.Parent = parent;
            }

            // The Uid is inserted even when already present, giving a repeated position; the
            // dictionary keeps its existing instance.
            uids.Insert(index, item.Uid);

            if (!dictionary.ContainsKey(item.Uid))
                dictionary.Add(item.Uid, item);
        }

        /// <summary>
        /// Removes only the first position holding item's Uid.
        /// </summary>
        public bool Remove(Composite item)
        {
            int index = IndexOf(item);

            if (index >= 0 && index < Count)
            {
                this.RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        public void RemoveAt(int index)
        {
            Guid uid = uids[index];

            uids.RemoveAt(index);

            // Keeps the dictionary entry while another position still refers to this Uid.
            if (!uids.Contains(uid))
                dictionary.Remove(uid);
        }

        public void RemoveRange(int index, int count)
        {
            // Works from the end so earlier indexes stay valid: index 2 with count 3 removes
            // position 4, then 3, then 2.
            for (int i = index + count - 1; i >= index; i--)
                RemoveAt(i);
        }

        public void Clear()
        {
            uids.Clear();
            dictionary.Clear();
        }

        /// <summary>
        /// Matching items are packed from arrayIndex with no gaps. A type filter compares exact
        /// runtime types, and the array must have room for every match.
        /// </summary>
        public void CopyTo(Type type, Composite[] array, int arrayIndex)
        {
            for (int i = Count, j = 0, k = arrayIndex; j < i; j++)
            {
                Composite item = this[j];

                if (type == null || item.GetType() == type)
                    array[k++] = item;
            }
        }

        public void CopyTo(Composite[] array, int arrayIndex)
        {
            CopyTo(null, array, arrayIndex);
        }

        #endregion Methods

        #region IList<Composite> Members

        #region ICollection<Composite> Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #endregion

        #region List<Composite> Members

        /// <summary>
        /// Returns a sorted copy; this list keeps its order.
        /// </summary>
        public CompositeList Sort(Comparison<Composite> comparison)
        {
            return this.Select(null, comparison);
        }

        public CompositeList Find(Predicate<Composite> match)
        {
            return Select(match, null);
        }

        /// <summary>
        /// Works on a snapshot from ToArray: it filters with FindAll, then sorts with Array.Sort,
        /// which is not stable, so equal items may change order. The result is a new list with this
        /// list's parent.
        /// </summary>
        public CompositeList Select(Predicate<Composite> match, Comparison<Composite> comparison)
        {
            Composite[] array = ToArray();

            if (match != null)
                array = Array.FindAll<Composite>(array, match);

            if (comparison != null)
                Array.Sort<Composite>(array, comparison);
            
            return new CompositeList(parent, array);
        }

        public Composite[] ToArray()
        {
            Composite[] array = new Composite[this.Count];
            CopyTo(array, 0);
            return array;
        }
        #endregion List<Composite>

        #region IEnumerable<Composite>

        /// <summary>
        /// Public pattern enumerator that foreach uses on a CompositeList; GetEnumerator(Type)
        /// limits it to one exact runtime type.
        /// </summary>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        public Enumerator GetEnumerator(Type type)
        {
            return new Enumerator(this, type);
        }

        #region IEnumerable<T> Members

        IEnumerator<Composite> System.Collections.Generic.IEnumerable<Composite>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        #endregion

        #region IList Members

        int System.Collections.IList.Add(object value)
        {
            this.Add((Composite)value);
            return (this.Count - 1);
        }

        bool System.Collections.IList.Contains(object value)
        {
            return this.Contains((Composite)value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return this.IndexOf((Composite)value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.Insert(index, (Composite)value);
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        void System.Collections.IList.Remove(object value)
        {
            this.Remove((Composite)value);
        }

        object System.Collections.IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (Composite)value; }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies every item by position, with no type filter.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < Count; i++)
                array.SetValue(this[i], index + i);
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion

        #region Enumerator

        /// <summary>
        /// Reads items live through the list's indexer, with no snapshot and no change check, so
        /// changes made while enumerating are seen at the next step.
        /// </summary>
        public class Enumerator : IEnumerator<Composite>, IEnumerator
        {
            private CompositeList list;
            private Type type;
            private int index;

            public Enumerator(CompositeList list)
            {
                this.list = list;
                index = -1;
            }

            public Enumerator(CompositeList list, Type type)
                : this(list)
            {
                this.type = type;
            }

            public Composite Current
            {
                get { return list[index]; }
            }

            public void Dispose()
            {
            }

            object System.Collections.IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Skips items of any other type. For items of types A, B, A enumerated with type A,
            /// the first call stops at index 0 and the next at index 2.
            /// </summary>
            public bool MoveNext()
            {
                while (index < list.Count - 1)
                {
                    index++;

                    if (type == null || Current.GetType() == type)
                        return true;
                }

                return false;
            }

            public void Reset()
            {
                index = -1;
            }
        }

        #endregion Enumerator
    }
}
