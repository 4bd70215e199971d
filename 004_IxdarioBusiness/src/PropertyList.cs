/*
 * Named string values of a composite or a request. The string indexer answers null for a missing
 * name and replaces the value of an existing one; Merge takes the other list's values over these.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	[XmlRoot("Properties")]
	public class PropertyList : List<PropertyList.Property>
	{
		public class Property
		{
			[XmlAttribute]
			public string Name;
			[XmlText]
			public string Value;

			public Property()
			{
			}

			public Property(string name, string value)
			{
				Name = name;
				Value = value;
			}
		}

		public string this[string name]
		{
			get
			{
				Property p = Find(delegate(Property i) { return i.Name == name; });
				return p == null ? null : p.Value;
			}
			set
			{
				Property p = Find(delegate(Property i) { return i.Name == name; });
				if (p == null)
					Add(new Property(name, value));
				else
					p.Value = value;
			}
		}

		public int GetInt32(string name, int defaultValue)
		{
			int result;
			if (int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		public void Merge(PropertyList properties)
		{
			if (properties == null)
				return;
			foreach (Property p in properties)
				this[p.Name] = p.Value;
		}
	}
}
