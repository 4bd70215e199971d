/*
 * Collects ad items for one search query and lets each item write itself as XML for a Flash
 * argument; AdTextLinkItem is the item kind shown.
 */
using System.Xml;
using System.Collections.Generic;

namespace Ixdario.Business
{
	public class AdResults
	{
		private string query;
		/// <summary>
		/// Created by the constructor and exposed without a setter, so callers can add to the list
		/// but cannot replace it.
		/// </summary>
		private List<AdResultsItemBase> items;

		public string Query
		{
			get { return query; }
			set { query = value; }
		}

		public List<AdResultsItemBase> Items
		{
			get { return items; }
		}

		public AdResults()
		{
			items = new List<AdResultsItemBase>();
		}

		public AdResults(string query)
			: this()
		{
			this.query = query;
		}

		public void Add(AdResultsItemBase item)
		{
			items.Add(item);
		}
	}

	public abstract class AdResultsItemBase
	{
		public abstract void WriteFlashArgument(XmlWriter writer);
	}

	public class AdTextLinkItem : AdResultsItemBase
	{
		public string Title;
		public string Description;
		public string Redirect;
		public string Url;

		#region AdResultsItem Members

		/// <summary>
		/// Writes a string element that wraps an object element typed TextLinkTemplate, with title,
		/// description, url and redirect children in that order; the two end calls close object and
		/// then string.
		/// </summary>
		public override void WriteFlashArgument(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("string");
			writer.WriteStartElement("object");
			writer.WriteAttributeString("type", "TextLinkTemplate");
			// Title
			writer.WriteElementString("title", this.Title);
			// Description
			writer.WriteElementString("description", this.Description);
			// Display
			writer.WriteElementString("url", this.Url);
			// Redirect
			writer.WriteElementString("redirect", this.Redirect);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		#endregion
	}
}
