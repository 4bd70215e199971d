/*
 * Keeps at most one URI entry per RawVerb in a dictionary and exposes the entries as UriItem
 * objects through a typed enumerator, so foreach needs no cast. Each UriItem pairs an absolute Uri
 * with its verb, MIME type and last-modified date, and the Uri is written as the element's text.
 * Composite owns one such list and fills it through Merge, which adds only verbs that are not
 * already present.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

namespace Ixdario.Business
{
	public class UriList : IEnumerable
	{
		public class UriEnumerator : IEnumerator
		{
			private IEnumerator<KeyValuePair<RawVerb, UriItem>> enumerator;

			public UriEnumerator(IEnumerator<KeyValuePair<RawVerb, UriItem>> enumerator)
			{
				this.enumerator = enumerator;
			}

			public UriItem Current
			{
				// Yields only the dictionary value; the key is also available as the item's Verb.
				get { return this.enumerator.Current.Value; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return this.enumerator.MoveNext();
			}

			public void Reset()
			{
				this.enumerator.Reset();
			}
		}

		[XmlType("Uri")]
		public class UriItem
		{
			private Uri uri;
			private RawVerb verb;
			private string mime;
			private DateTime lastModifiedDate;

			[XmlAttribute]
			public RawVerb Verb
			{
				get { return this.verb; }
				set { this.verb = value; }
			}

			[XmlAttribute]
			public string Mime
			{
				get { return this.mime; }
				set { this.mime = value; }
			}

			[XmlAttribute]
			public DateTime LastModifiedDate
			{
				get { return this.lastModifiedDate; }
				set { this.lastModifiedDate = value; }
			}

			[XmlText]
			public string Value
			{
				get
				{
					if (uri != null)
						return uri.ToString();
					return null;
				}
				// new Uri(string) accepts only absolute URIs, so a relative value throws
				// UriFormatException, whether it is assigned in code or during deserialization.
				set { this.uri = new Uri(value); }
			}

			[XmlIgnore]
			public Uri Uri
			{
				get { return this.uri; }
				set { this.uri = value; }
			}

			public UriItem()
			{ }

			public UriItem(RawVerb verb, Uri uri, string mime)
				: this()
			{
				this.verb = verb;
				this.uri = uri;
				this.mime = mime;
			}

			public UriItem(RawVerb verb, string uri, string mime)
				: this()
			{
				this.verb = verb;
				this.uri = new Uri(uri);
				this.mime = mime;
			}
		}

		private Dictionary<RawVerb, UriItem> list;

		public int Count
		{
			get { return list.Count; }
		}

		/// <summary>
		/// Returns null instead of throwing when a verb has no entry.
		/// </summary>
		public Uri this[RawVerb verb]
		{
			get
			{
				if (list.ContainsKey(verb))
					return list[verb].Uri;
				return null;
			}
		}

		public UriList()
		{
			list = new Dictionary<RawVerb, UriItem>();
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if this verb already has an entry; check
		/// ContainsVerb first, or use Merge, to skip duplicates.
		/// </summary>
		public void Add(UriItem uri)
		{
			list.Add(uri.Verb, uri);
		}

		public void Add(RawVerb verb, string uri, string mime)
		{
			UriItem item = new UriItem(verb, uri, mime);
			Add(item);
		}

		public UriItem GetItem(RawVerb verb)
		{
			if (list.ContainsKey(verb))
			{
				return list[verb];
			}
			return null;
		}

		public bool ContainsVerb(UriItem uri)
		{
			return list.ContainsKey(uri.Verb);
		}

		public bool ContainsVerb(RawVerb verb)
		{
			return list.ContainsKey(verb);
		}

		/// <summary>
		/// Existing entries win: if this list maps a verb to b and uris maps the same verb to a,
		/// the verb still maps to b afterwards.
		/// </summary>
		public void Merge(UriList uris)
		{
			foreach (UriItem item in uris)
			{
				if (!ContainsVerb(item))
					Add(item);
			}
		}

		public void Clear()
		{
			list.Clear();
		}

		/// <summary>
		/// Enumeration follows the dictionary's unspecified order, and changing the list while
		/// enumerating makes the enumerator throw InvalidOperationException.
		/// </summary>
		public UriEnumerator GetEnumerator()
		{
			return new UriEnumerator(list.GetEnumerator());
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
