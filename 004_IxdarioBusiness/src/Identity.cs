/*
 * One account on one network: the network, the account's value (an address, may be null) and its
 * display name. Two identities are equal when network and value are, which IdentityList relies on.
 */
using System;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	[XmlType("Identity")]
	public class Identity : IEquatable<Identity>
	{
		private NetworkType networkType;
		private string value;
		private string friendlyName;

		[XmlAttribute]
		public NetworkType NetworkType
		{
			get { return networkType; }
			set { networkType = value; }
		}

		[XmlAttribute]
		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		[XmlAttribute]
		public string FriendlyName
		{
			get { return friendlyName; }
			set { friendlyName = value; }
		}

		public Identity()
		{
		}

		public Identity(NetworkType networkType, string value)
		{
			this.networkType = networkType;
			this.value = value;
		}

		public bool Equals(Identity other)
		{
			if (other == null)
				return false;
			return networkType == other.networkType && string.Equals(value, other.value);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Identity);
		}

		public override int GetHashCode()
		{
			return networkType.GetHashCode() ^ (value == null ? 0 : value.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format("{0}:{1}", networkType, value);
		}
	}
}
