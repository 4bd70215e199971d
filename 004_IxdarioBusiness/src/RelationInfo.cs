/*
 * The named filters that relate an object to its parent (for example PlaceHolder=Default).
 * Filters is never null; Merge adds the other's filters that are not here yet.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdario.Business
{
	public class RelationFilter
	{
		[XmlAttribute]
		public string Name;
		[XmlAttribute]
		public string Value;

		public RelationFilter()
		{
		}

		public RelationFilter(string name, string value)
		{
			Name = name;
			Value = value;
		}
	}

	public class RelationInfo
	{
		private List<RelationFilter> filters;

		[XmlElement("Filter")]
		public List<RelationFilter> Filters
		{
			get { return filters; }
			set { filters = value ?? new List<RelationFilter>(); }
		}

		public RelationInfo()
		{
			filters = new List<RelationFilter>();
		}

		public bool ContainsFilter(string name, string value)
		{
			return filters.Exists(delegate(RelationFilter f) { return f.Name == name && f.Value == value; });
		}

		public void Merge(RelationInfo relationInfo)
		{
			if (relationInfo == null)
				return;
			foreach (RelationFilter f in relationInfo.filters)
				if (!ContainsFilter(f.Name, f.Value))
					filters.Add(f);
		}
	}
}
