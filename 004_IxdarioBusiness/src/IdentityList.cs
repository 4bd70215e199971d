/*
 * Groups identities by network: a dictionary maps each NetworkType to a Network holding that
 * network's Identity list. Add, Get, Contains and Remove first pick the network bucket, then match
 * inside it by Identity equality, and Merge combines two lists bucket by bucket. Enumeration
 * yields Network objects, not single identities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Ixdario.Business
{
	[XmlRoot("Identities")]
	public class IdentityList : IEnumerable
	{
		#region Network
		public class Network
		{
			private NetworkType type;
			private List<Identity> identities;

			[XmlIgnore]
			public NetworkType Type
			{
				get { return type; }
				set { type = value; }
			}

			/// <summary>
			/// The enum travels as an int attribute and the setter converts it back; Type is
			/// XML-ignored, so the value is written once.
			/// </summary>
			[XmlAttribute]
			public int NetworkType
			{
				get { return (int)type; }
				set { type = (NetworkType)value; }
			}

			[XmlElement("Identity")]
			public List<Identity> Identities
			{
				get { return identities; }
				set { identities = value; }
			}

			private Network()
			{
				identities = new List<Identity>();
			}

			public Network(NetworkType type) : this()
			{
				this.type = type;
			}

			/// <summary>
			/// Appends only the identities not already present by Identity equality, and keeps the
			/// existing order.
			/// </summary>
			public void Merge(Network network)
			{
				foreach (Identity i in network.identities)
				{
					if (!identities.Contains(i))
						identities.Add(i);
				}
			}
		}
		#endregion

		#region IdentityEnumerator
		/// <summary>
		/// Wraps the dictionary enumerator, so foreach over IdentityList yields Network values
		/// instead of key-value pairs.
		/// </summary>
		public class IdentityEnumerator : IEnumerator
		{
			private IEnumerator<KeyValuePair<NetworkType, Network>> enumerator;

			public IdentityEnumerator(IEnumerator<KeyValuePair<NetworkType, Network>> enumerator)
			{
				this.enumerator = enumerator;
			}

			public Network Current
			{
				get { return enumerator.Current.Value; }
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return enumerator.MoveNext();
			}

			public void Reset()
			{
				enumerator.Reset();
			}

			#endregion
		}
		#endregion

		private Dictionary<NetworkType, Network> list;

		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		/// Returns null instead of throwing for an unknown network or an out-of-range index; e.g.
		/// index 2 on a network holding two identities gives null.
		/// </summary>
		public Identity this[NetworkType network, int index]
		{
			get
			{
				if (list.ContainsKey(network))
				{
					List<Identity> lst = list[network].Identities;
					if (index >= 0 && index < lst.Count)
						return lst[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Reading this for an absent network adds an empty bucket, which raises Count and shows up
		/// in enumeration and XML.
		/// </summary>
		public IEnumerable<Identity> this[NetworkType network]
		{
			get
			{
				if (!list.ContainsKey(network))
					list.Add(network, new Network(network));

				return list[network].Identities;
			}
		}

		/// <summary>
		/// Builds a new flat list on each call, so changing the returned list leaves this
		/// collection untouched.
		/// </summary>
		public IList<Identity> AllIdentities
		{
			get
			{
				List<Identity> result = new List<Identity>();
				foreach (Network n in list.Values)
					foreach (Identity i in n.Identities)
						result.Add(i);

				return result;
			}
		}

		public IdentityList()
		{
			list = new Dictionary<NetworkType, Network>();
		}

		/// <summary>
		/// Throws ArgumentException if that network type is already present; XmlSerializer also
		/// calls this for each Network it reads back, since the enumerator yields Network.
		/// </summary>
		public void Add(Network item)
		{
			list.Add(item.Type, item);
		}

		/// <summary>
		/// A null identity is ignored; the bucket is created on demand, and an equal identity
		/// already present is not added again.
		/// </summary>
		public void Add(Identity identity)
		{
			if (identity == null)
				return;

			Network n;
			if (list.ContainsKey(identity.NetworkType))
				n = list[identity.NetworkType];

			else
			{
				n = new Network(identity.NetworkType);
				this.Add(n);
			}

			if (!n.Identities.Contains(identity))
				n.Identities.Add(identity);
		}

		/// <summary>
		/// Returns the stored instance equal to the argument, not the argument itself; it returns
		/// null for a null argument, a null Value or no match.
		/// </summary>
		public Identity Get(Identity identity)
		{
			if (identity == null)
				return null;

			if (list.ContainsKey(identity.NetworkType))
			{
				Network n = list[identity.NetworkType];

				if (identity.Value != null)
				{
					int index = n.Identities.IndexOf(identity);
					if (index >= 0)
						return n.Identities[index];
				}

				return null;
			}
			else
				return null;
		}

		/// <summary>
		/// If the identity value is null, all identities matching the network type are removed.
		/// If the identity value is specified, only identities matching both values are removed.
		/// </summary>
		/// <param name="identity"></param>
		public void Remove(Identity identity)
		{
			if (identity == null)
				return;

			if (list.ContainsKey(identity.NetworkType))
			{
				Network n = list[identity.NetworkType];

				if (identity.Value != null) // remove only matching identity value
				{
					n.Identities.Remove(identity);

					// remove eventually empty list
					if (n.Identities.Count == 0)
						list.Remove(identity.NetworkType);
				}
				else
					list.Remove(identity.NetworkType);
			}
		}

		public void Add(NetworkType network, string value)
		{
			Identity id = new Identity(network, value);
			this.Add(id);
		}

		/// <summary>
		/// A network that is absent here is stored as the very Network object of the other list, so
		/// both lists then share it.
		/// </summary>
		public void Merge(IdentityList identities)
		{
			if (identities == null) return;

			foreach (Network nw in identities)
			{
				if (list.ContainsKey(nw.Type))
				{
					Network n = list[nw.Type];
					n.Merge(nw);
				}
				else
					list.Add(nw.Type, nw);
			}
		}

		public bool Contains(Identity identity)
		{
			if (identity == null)
				return false;

			if (list.ContainsKey(identity.NetworkType))
			{
				Network n = list[identity.NetworkType];
				return n.Identities.Contains(identity);
			}

			return false;
		}

		public String Serialize()
		{
			XmlSerializer xml = new XmlSerializer(typeof(IdentityList));
			StringWriter sw = new StringWriter();
			xml.Serialize(sw, this);
			return sw.ToString();
		}

		public void Clear()
		{
			list.Clear();
		}

		public IdentityEnumerator GetEnumerator()
		{
			return new IdentityEnumerator(list.GetEnumerator());
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
