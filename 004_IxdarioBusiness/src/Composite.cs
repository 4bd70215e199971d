/*
 * Defines the base node of a tree of business objects, each with a Guid, an ObjectType code, a
 * culture, dates, state, URIs, counters, properties and child nodes. The static Create factory
 * maps an ObjectType to its concrete subclass, and the XmlInclude list lets XmlSerializer read and
 * write those subclasses wherever a Composite is expected. Clone builds an empty instance of the
 * same subclass and uid through Create, then copies the remaining base fields in through Merge, so
 * a new base field must also be handled in Merge to survive cloning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml;
using System.IO;

namespace Ixdario.Business
{
	using Ixdario.Business.Conversation;
	using Ixdario.Business.MessengerContent;
	[XmlInclude(typeof(Set))]
	[XmlInclude(typeof(Wink))]
	[XmlInclude(typeof(Asset))]
	[XmlInclude(typeof(Animation))]
	[XmlInclude(typeof(DisplayBackground))]
	[XmlInclude(typeof(Emoticon))]
	[XmlInclude(typeof(MultiAsset))]
	[XmlInclude(typeof(AdProviderInfo))]
	[XmlInclude(typeof(Ixdario.Business.ImageComposition.ImageCompositionInfo))]
	[XmlInclude(typeof(ConversationSession))]
	[XmlInclude(typeof(Catalog))]
	[XmlInclude(typeof(Member))]
	[XmlInclude(typeof(Sound))]
	[XmlInclude(typeof(PluginInfo))]
	[XmlInclude(typeof(UserTile))]
	[XmlInclude(typeof(UserTilePack))]
	[XmlInclude(typeof(AdKeyword))]
	public class Composite : IComparable<Composite>, ICloneable
	{
		/// <summary>
		/// Back-reference to the owning node; Parent is XmlIgnore, so it is not restored when an
		/// object is deserialized.
		/// </summary>
		private Composite parent;
		/// <summary>
		/// Set by each subclass constructor and not serialized, so after deserialization it comes
		/// from whichever concrete class the serializer instantiates.
		/// </summary>
		private ObjectType type;
		private Guid uid;
		private CompositeList children;
		private RuleType ruleType;
		private string title;
		private string body;
		private ObjectState state;
		private DateTime insertDate;
		private DateTime updateDate;
		private CultureInfo culture;
		private ObjectVisibility visibility;
		private Owner owner;
		private UriList uris;
		private CounterList counters;
		private PropertyList properties;
		private RelationInfo relationInfo;

		[XmlAttribute]
		public Guid Uid
		{
			get { return uid; }
			set { uid = value; }
		}

		[XmlIgnore]
		public ObjectType Type
		{
			get { return type; }
			set { type = value; }
		}

		[XmlAttribute]
		public RuleType RuleType
		{
			get { return ruleType; }
			set { ruleType = value; }
		}

		/// <summary>
		/// Serialized as an XML array named Childs.
		/// </summary>
		[XmlArray("Childs")]
		public CompositeList Children
		{
			get { return children; }
			set { children = value; }
		}

		[XmlIgnore]
		public Composite Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		/// <summary>
		/// Returns false for a null list as well as for an empty one.
		/// </summary>
		public bool HasChilds()
		{
			return (children != null && children.Count > 0);
		}

		/// <summary>
		/// Returns its argument so a node can be created and attached in one expression; this
		/// throws if Children was set to null.
		/// </summary>
		public Composite AddChild(Composite o)
		{
			children.Add(o);
			return o;
		}

		public void Clear()
		{
			children.Clear();
		}

		/// <summary>
		/// Makes an empty instance of the same concrete type as c carrying only its uid; Clone
		/// relies on this before calling Merge.
		/// </summary>
		public static Composite Create(Composite c)
		{
			Composite composite = Create(c.Type);
			composite.uid = c.uid;
			return composite;
		}

		/// <summary>
		/// Maps a type code to its subclass, e.g. ObjectType.Avatar gives a UserTile and
		/// ObjectType.MultiAssetAvatar a UserTilePack; any unlisted code gives a plain Composite
		/// carrying that code.
		/// </summary>
		public static Composite Create(ObjectType type)
		{
			switch (type)
			{
				case ObjectType.Set:
					return new Set();
				case ObjectType.Asset:
					return new Asset();
				case ObjectType.Member:
					return new Member();
				case ObjectType.Catalog:
					return new Catalog();
				case ObjectType.ConversationSession:
					return new ConversationSession();
				case ObjectType.Background:
					return new DisplayBackground();
				case ObjectType.Sound:
					return new Sound();
				case ObjectType.Emoticon:
					return new Emoticon();
				case ObjectType.Avatar:
					return new UserTile();
				case ObjectType.Animation:
					return new Animation();
				case ObjectType.MultiAsset:
					return new MultiAsset();
				case ObjectType.PluginInfo:
					return new PluginInfo();
				case ObjectType.AdProviderInfo:
					return new AdProviderInfo();
				case ObjectType.AdKeyword:
					return new AdKeyword();
				case ObjectType.MultiAssetAvatar:
					return new UserTilePack();
				case ObjectType.ImageComposition:
					return new Ixdario.Business.ImageComposition.ImageCompositionInfo();
				case ObjectType.Wink:
					return new Wink();
				default:
					return new Composite(type);
			}
		}

		/// <summary>
		/// Subclasses with a messenger item counterpart override this; the base returns null, so
		/// callers must handle null.
		/// </summary>
		public virtual ItemBase CreateItemBase()
		{
			return null;
		}

		/// <summary>
		/// Parses XML whose root element is Tags into a TagList; any deserialization error yields
		/// an empty list rather than an exception, but a null string throws in the StringReader
		/// constructor before the try is reached.
		/// </summary>
		public static TagList CreateTags(string xml)
		{
			using (StringReader sr = new StringReader(xml))
			{
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(TagList));
					TagList tags = serializer.Deserialize(sr) as TagList;

					return tags;
				}
				catch { return new TagList(); }
			}
		}

		/// <summary>
		/// Orders by uid; a null other sorts first, and two distinct objects with equal uids
		/// compare as 0.
		/// </summary>
		public int CompareTo(Composite other)
		{
			if (Object.ReferenceEquals(this, other))
				return 0;
			if (other == null)
				return 1;
			return this.uid.CompareTo(other.uid);
		}

		public PropertyList Properties
		{
			get { return properties; }
			set { properties = value; }
		}

		public virtual string Title
		{
			get { return title; }
			set { title = value; }
		}

		public virtual string Body
		{
			get { return body; }
			set { body = value; }
		}

		[XmlAttribute]
		public ObjectState State
		{
			get { return state; }
			set { state = value; }
		}

		[XmlAttribute]
		public int LCID
		{
			// Culture is ignored by XmlSerializer and travels through this numeric attribute
			// instead; the setter builds a new CultureInfo, which throws for an unknown id.
			get { return culture.LCID; }
			set { culture = new CultureInfo(value); }
		}

		[XmlAttribute]
		public DateTime InsertDate
		{
			get { return insertDate; }
			set { insertDate = value; }
		}

		[XmlAttribute]
		public DateTime UpdateDate
		{
			get { return updateDate; }
			set { updateDate = value; }
		}

		[XmlAttribute]
		public ObjectVisibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		[XmlIgnore]
		public CultureInfo Culture
		{
			get { return culture; }
			set { culture = value; }
		}

		public Owner Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public CounterList Counters
		{
			get { return counters; }
			set { counters = value; }
		}

		public UriList Uris
		{
			get { return uris; }
			set { uris = value; }
		}

		public RelationInfo RelationInfo
		{
			get { return relationInfo; }
			set { relationInfo = value; }
		}

		/// <summary>
		/// Every constructor chains here, so a fresh object always has its collections, relation
		/// info and invariant culture set, while owner, title and body start null.
		/// </summary>
		private Composite()
		{
			this.culture = CultureInfo.InvariantCulture;
			this.children = new CompositeList(this);
			this.uris = new UriList();
			this.counters = new CounterList();
			this.State = ObjectState.Nil;
			this.properties = new PropertyList();
			this.relationInfo = new RelationInfo();
		}

		protected Composite(ObjectType type)
			: this()
		{
			this.type = type;
		}

		protected Composite(ObjectType type, Guid uid)
			: this(type)
		{
			this.type = type;
			this.uid = uid;
		}

		/// <summary>
		/// Parent, uid, rule type, title, body and culture are copied only when set (non-null,
		/// non-empty, non-Empty Guid, not Nil), while state, both dates, visibility and owner are
		/// always overwritten. Children are replaced rather than combined: a new list owned by this
		/// node receives every child of the source.
		/// </summary>
		public virtual void Merge(Composite composite)
		{
			if (composite == null)
				return;
			if (composite.parent != null)
				this.parent = composite.parent;
			if (composite.uid != Guid.Empty)
				this.uid = composite.uid;
			if (composite.ruleType != RuleType.Nil)
				this.ruleType = composite.ruleType;
			if (!string.IsNullOrEmpty(composite.title))
				this.title = composite.title;
			if (!string.IsNullOrEmpty(composite.body))
				this.body = composite.body;
			this.state = composite.state;
			this.insertDate = composite.insertDate;
			this.updateDate = composite.updateDate;
			if (composite.culture != null)
				this.culture = composite.culture;
			this.visibility = composite.visibility;

			this.owner = composite.owner;
			// These merges are delegated to each list; UriList.Merge, for one, keeps an existing
			// entry for a verb and adds only verbs not yet present.
			this.properties.Merge(composite.properties);
			this.uris.Merge(composite.uris);
			this.counters.Merge(composite.counters);
			this.relationInfo.Merge(composite.relationInfo);

			this.children = new CompositeList(this);
			this.children.AddRange(composite.children);
		}

		/// <summary>
		/// The base serializes the whole object as UTF-8 through ObjectSerialyzer; subclasses may
		/// override.
		/// </summary>
		public virtual string Serialize()
		{
			return ObjectSerialyzer.Serialize(this, System.Text.Encoding.UTF8);
		}

		public virtual byte[] ToByteArray()
		{
			return ObjectSerialyzer.ToByteArray(this, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Create supplies the right subclass and uid and Merge fills in the base fields;
		/// subclass-only fields such as Asset.Tags are not copied unless the subclass overrides
		/// Merge.
		/// </summary>
		public object Clone()
		{
			Composite cloned = Create(this);
			cloned.Merge(this);
			return cloned;
		}
	}
}
