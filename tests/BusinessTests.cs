/*
 * Checks the business model without any server. Composites are made through Composite.Create by
 * ObjectType with fresh uids from Make, then cloned, merged, written to XML and read back with
 * XmlSerializer. The list classes for children, identities, counters, URIs and tags are checked
 * for filtering, merging, reparenting and copying. Conversation logs, messenger content packages,
 * image compositions, random keys, service method requests and ad results are checked for the
 * exact XML or text they produce. Each test builds its own objects, so no state passes between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Ixdario.Business;
using Ixdario.Business.Conversation;
using Ixdario.Business.ImageComposition;
using Ixdario.Business.MessengerContent;
using Ixdario.Business.Services.Methods;
using Xunit;

namespace Ixdario.Tests
{
	public class BusinessTests
	{
		/// <summary>
		/// Create picks the concrete class from the type and the cast fails if that class is not a
		/// T; each call gets a new uid so items never collide in uid lookups.
		/// </summary>
		static T Make<T>(ObjectType type, string title = null) where T : Composite
		{
			T c = (T)Composite.Create(type);
			c.Uid = Guid.NewGuid();
			c.Title = title;
			return c;
		}

		[Fact]
		public void CompositeCreateMergeCloneAndXmlReadBack()
		{
			// Some ObjectType values map to classes of other names, such as MultiAssetAvatar
			// making a UserTilePack.
			Assert.IsType<UserTilePack>(Composite.Create(ObjectType.MultiAssetAvatar));
			Assert.IsType<MultiAsset>(Composite.Create(ObjectType.MultiAsset));
			Assert.IsType<Ixdario.Business.ImageComposition.ImageCompositionInfo>(Composite.Create(ObjectType.ImageComposition));

			Member m = Make<Member>(ObjectType.Member, "me");
			m.RuleType = RuleType.CategoryList;
			m.Properties["Color"] = "red";
			m.RelationInfo.Filters.Add(new RelationFilter("PlaceHolder", "Default"));
			m.Identities.Add(NetworkType.MSN, "me@example.org");
			m.AddChild(Make<Asset>(ObjectType.Asset, "child"));

			Member clone = (Member)m.Clone();
			Assert.Equal(m.Uid, clone.Uid);
			Assert.Equal("red", clone.Properties["Color"]);
			Assert.True(clone.RelationInfo.ContainsFilter("PlaceHolder", "Default"));
			// An identity added under MSN is found under WindowsLiveMessenger, so the two network
			// values are matched as one; cloning also points each child's Parent at the clone.
			Assert.True(clone.Identities.Contains(new Identity(NetworkType.WindowsLiveMessenger, "me@example.org")));
			Assert.Same(clone, clone.Children[0].Parent);

			// Merge keeps what the other leaves unset (no rule, no title), takes what it sets.
			Member other = new Member();
			other.Properties["Color"] = "blue";
			other.RuleType = RuleType.Nil;
			clone.Merge(other);
			Assert.Equal(RuleType.CategoryList, clone.RuleType);
			Assert.Equal("me", clone.Title);
			Assert.Equal("blue", clone.Properties["Color"]);

			XmlSerializer xs = new XmlSerializer(typeof(Member));
			// Serialize output reads back with a plain XmlSerializer of the type; GetInt32 answers
			// the given default, 3, for a key that is missing.
			Member back = (Member)xs.Deserialize(new StringReader(m.Serialize()));
			Assert.Equal("me", back.Title);
			Assert.Equal("red", back.Properties["Color"]);
			Assert.Equal(3, back.Properties.GetInt32("Missing", 3));
			Assert.True(back.RelationInfo.ContainsFilter("PlaceHolder", "Default"));
			Assert.Equal("me@example.org", back.Identities[NetworkType.WindowsLiveMessenger, 0].Value);
			Assert.Equal("child", back.Children[0].Title);

			// ToByteArray holds the same XML as bytes, and the declaration names utf-8.
			byte[] bytes = m.ToByteArray();
			Member fromBytes = (Member)xs.Deserialize(new MemoryStream(bytes));
			Assert.Equal(m.Uid, fromBytes.Uid);
			Assert.Contains("encoding=\"utf-8\"", m.Serialize());
		}

		[Fact]
		public void WinkCategoryLivesInProperties()
		{
			// With nothing stored Category reads 1; setting it stores a string in Properties, so 7
			// becomes "7" and reads back as 7.
			Wink w = new Wink();
			Assert.Equal(1, w.Category);
			w.Category = 7;
			Assert.Equal("7", w.Properties["Category"]);
			Assert.Equal(7, w.Category);
		}

		[Fact]
		public void CompositeListFiltersSortsReparentsAndCopies()
		{
			Set root = Make<Set>(ObjectType.Set);
			Asset a = Make<Asset>(ObjectType.Asset, "b");
			Emoticon e = Make<Emoticon>(ObjectType.Emoticon, "a");
			a.RelationInfo.Filters.Add(new RelationFilter("PlaceHolder", "Default"));
			e.RelationInfo.Filters.Add(new RelationFilter("Kind", "Smiley"));
			root.Children.AddRange(new Composite[] { a, e });

			// The children indexer filters by CLR type, by ObjectType flags where several flags
			// match any of them, or by a null type, which gives all children in order.
			Assert.Equal(new Composite[] { e }, root.Children[typeof(Emoticon)].ToArray());
			Assert.Equal(new Composite[] { a, e }, root.Children[(Type)null].ToArray());
			Assert.Equal(new Composite[] { a, e }, root.Children[ObjectType.Asset | ObjectType.Emoticon].ToArray());
			Assert.Equal(new Composite[] { a }, root.Children.Filter("PlaceHolder", "Default").ToArray());
			RelationInfo both = new RelationInfo();
			both.Filters.Add(new RelationFilter("PlaceHolder", "Default"));
			both.Filters.Add(new RelationFilter("Kind", "Smiley"));
			// FilterOr keeps children matching any filter, here both; FilterAnd keeps only those
			// matching every filter, and neither child has both.
			Assert.Equal(2, root.Children.FilterOr(both).Count);
			Assert.Equal(0, root.Children.FilterAnd(both).Count);
			Assert.Equal("a", root.Children.Sort((x, y) => string.Compare(x.Title, y.Title)).ToArray()[0].Title);

			// An item with another parent is cloned into the new one.
			Set other = Make<Set>(ObjectType.Set);
			other.Children.Add(a);
			Assert.NotSame(a, other.Children[0]);
			Assert.Same(other, other.Children[0].Parent);
			// The original a stays in root with root as its parent.
			Assert.Same(root, a.Parent);

			// A filtered copy fills the array from arrayIndex on, without holes.
			Composite[] array = new Composite[2];
			// With one emoticon and start index 1, only slot 1 is written and slot 0 stays null.
			root.Children.CopyTo(typeof(Emoticon), array, 1);
			Assert.Null(array[0]);
			Assert.Same(e, array[1]);

			// Replacing by index drops the old item from the uid lookup.
			Asset replacement = Make<Asset>(ObjectType.Asset);
			root.Children[0] = replacement;
			Assert.Null(root.Children[a.Uid]);
			root.Children[0] = a;

			root.Children.Remove(a);
			Assert.Equal(1, root.Children.Count);
			// Remove leaves one child, and adding a fresh Set made with new, with no uid set, must
			// throw ArgumentException.
			Assert.Throws<ArgumentException>(() => root.Children.Add(new Set()));
		}

		[Fact]
		public void IdentityListBucketsByNetwork()
		{
			IdentityList list = new IdentityList();
			list.Add(NetworkType.MSN, "a@x");
			list.Add(NetworkType.MSN, "b@x");
			list.Add(NetworkType.MSN, "a@x");
			list.Add(NetworkType.Yahoo, "a@x");
			// Count counts networks, not identities: MSN holds a@x and b@x with the repeated a@x
			// dropped, and Yahoo holds a@x, giving 2 networks and 3 identities; index 2 in MSN's
			// bucket of 2 gives null instead of throwing.
			Assert.Equal(2, list.Count);
			Assert.Equal(3, list.AllIdentities.Count);
			Assert.Null(list[NetworkType.MSN, 2]);

			// Get answers the stored instance; b@x is stored only under MSN, so a YahooMessenger
			// lookup finds nothing.
			Identity stored = list.Get(new Identity(NetworkType.WindowsLiveMessenger, "b@x"));
			Assert.Equal("b@x", stored.Value);
			Assert.Null(list.Get(new Identity(NetworkType.YahooMessenger, "b@x")));

			IdentityList more = new IdentityList();
			more.Add(NetworkType.MSN, "c@x");
			more.Add(NetworkType.GoogleTalk, "g@x");
			// Merge adds c@x to MSN, making 3 there, and a GoogleTalk bucket, making 3 networks.
			list.Merge(more);
			Assert.Equal(3, list[NetworkType.MSN].Count());
			Assert.Equal(3, list.Count);

			list.Remove(new Identity(NetworkType.MSN, "a@x"));
			Assert.Equal(2, list[NetworkType.MSN].Count());
			// An MSN identity with a null value takes out what is left of MSN, so the read-back
			// list has 2 networks, Yahoo and GoogleTalk.
			list.Remove(new Identity(NetworkType.MSN, null));
			Assert.False(list.Contains(new Identity(NetworkType.MSN, "b@x")));

			string xml = list.Serialize();
			// In IdentityList's own XML the network is written as its number.
			Assert.Contains("NetworkType=\"2\"", xml);
			IdentityList back = (IdentityList)new XmlSerializer(typeof(IdentityList)).Deserialize(new StringReader(xml));
			Assert.True(back.Contains(new Identity(NetworkType.GoogleTalk, "g@x")));
			Assert.Equal(2, back.Count);
		}

		[Fact]
		public void CountersUrisAndTagsMergeAndReadBack()
		{
			CounterList counters = new CounterList();
			Counter views = new Counter(1, "Views", 3, 1);
			counters.Add(views);
			CounterList more = new CounterList { views, new Counter(2, "Rates", 4, 1) };
			// Merging a list holding the same counter plus a new one gives 2; a separate Counter
			// built with the same arguments is not added again.
			counters.Merge(more);
			Assert.Equal(2, counters.Count);
			counters.Merge(new CounterList { new Counter(1, "Views", 3, 1) });
			Assert.Equal(2, counters.Count);

			UriList uris = new UriList();
			uris.Add(RawVerb.Data, "http://127.0.0.1/a.gif", "image/gif");
			UriList other = new UriList();
			other.Add(RawVerb.Data, "http://127.0.0.1/b.gif", "image/gif");
			other.Add(RawVerb.Flat, "http://127.0.0.1/b.png", "image/png");
			// Merge keeps the existing Data entry, a.gif, and adds only the Flat one, giving 2;
			// Original reads the Data entry and Preview the Flat one.
			uris.Merge(other);
			Assert.Equal(2, uris.Count);
			Assert.Equal("http://127.0.0.1/a.gif", uris[RawVerb.Original].ToString());
			Assert.Equal("http://127.0.0.1/b.png", uris[RawVerb.Preview].ToString());

			Asset asset = Make<Asset>(ObjectType.Asset);
			asset.Uris = uris;
			Asset back = (Asset)new XmlSerializer(typeof(Asset)).Deserialize(new StringReader(asset.Serialize()));
			Assert.Equal("http://127.0.0.1/b.png", back.Uris[RawVerb.Preview].ToString());

			TagList tags = Composite.CreateTags("<Tags><Tag Keyword=\"fun\" Uid=\"" + Guid.Empty + "\"/></Tags>");
			Assert.Equal("fun", tags[0].Keyword);
			// Text that is not XML gives an empty tag list rather than an exception.
			Assert.Empty(Composite.CreateTags("not xml"));
		}

		[Fact]
		public void ConversationLogBuildsEventsAndWritesThem()
		{
			BodyBuilder builder = new BodyBuilder();
			NameValueCollection style = new NameValueCollection { { "color", "red" } };
			// Plain text becomes a TextMessage holding the text unescaped and the very style
			// collection passed; text with a bk link becomes an EmovidEvent whose key is
			// URL-decoded, %20 turning into a space.
			TextMessage text = Assert.IsType<TextMessage>(builder.CreateEventItem("hello <b>", style));
			Assert.Equal("hello <b>", text.Body.Text);
			Assert.Same(style, text.Body.StyleCollection);
			EmovidEvent view = Assert.IsType<EmovidEvent>(builder.CreateEventItem("see http://view.chatstudio.example/?bk=a%20b", null));
			Assert.Equal("a b", view.Key);

			ConversationSession session = new ConversationSession();
			session.Data.Events = new ConversationEventItemList();
			text.DateTime = new DateTime(2020, 1, 1, 10, 0, 0);
			text.AddFrom(new Participant("Ann <x>"));
			session.Add(text);
			// DeltaSpan counts from the session's first event: zero for the first, 5 seconds for
			// the message 5 seconds later, shown by Delta as 00:00:00:05, and the session's
			// EndDate follows the latest event.
			Assert.Equal(TimeSpan.Zero, text.DeltaSpan);
			DataCastMessage wizz = new DataCastMessage(1, "wizz", new Participant("Bob"), text.DateTime.AddSeconds(5));
			session.Add(wizz);
			Assert.Equal(TimeSpan.FromSeconds(5), wizz.DeltaSpan);
			Assert.Equal("00:00:00:05", wizz.Delta);
			Assert.Contains("EndDate=\"2020-01-01T10:00:05\"", session.Data.Serialize());

			text.AddCustomItem(new CustomDecoration("deco", new UriList()));
			string xml = session.Data.Events.Serialize();
			// Bodies and friendly names are written as CDATA, so the angle brackets survive
			// unescaped and read back as they were, along with the custom item's class.
			Assert.Contains("<![CDATA[hello <b>]]>", xml);
			Assert.Contains("<![CDATA[Ann <x>]]>", xml);
			ConversationEventItemList back = (ConversationEventItemList)new XmlSerializer(typeof(ConversationEventItemList))
				.Deserialize(new MemoryStream(session.Data.Events.ToByteArray()));
			TextMessage textBack = Assert.IsType<TextMessage>(back[0]);
			Assert.Equal("hello <b>", textBack.Body.Text);
			Assert.Equal("Ann <x>", textBack.From[0].FriendlyName);
			Assert.IsType<CustomDecoration>(textBack.CustomItems[0]);

			// Custom items are written under their class name with their fields as attributes,
			// through Serialize, ToByteArray and ObjectSerialyzer alike.
			CustomItemList items = new CustomItemList { new CustomFormating { X = "1", Color = "red" } };
			Assert.Contains("CustomFormating", items.Serialize());
			Assert.Contains("Color=\"red\"", Encoding.UTF8.GetString(items.ToByteArray()));
			Stamping stamp = new Stamping(new UriList.UriItem(RawVerb.Data, "http://127.0.0.1/s.png", "image/png"), "red", "50");
			Assert.Contains("Color=\"red\"", ObjectSerialyzer.Serialize(stamp, Encoding.UTF8));
		}

		[Fact]
		public void MessengerContentPackageWritesItemsFilledFromComposites()
		{
			Emoticon smile = Make<Emoticon>(ObjectType.Emoticon);
			smile.Properties["KeySequence"] = "smile";
			ItemBase item = MessengerContentFactory.Create("emoticon");
			// Fill copies the emoticon's KeySequence and uid into the item; an unknown kind such
			// as "sound" gives null from the factory.
			item.Fill(smile);
			item.MimeType = "image/jpeg";
			item.FileName = "smile.jpg";
			Assert.Null(MessengerContentFactory.Create("sound"));

			Package package = new Package();
			package.Add(item);
			package.Add(MessengerContentFactory.Create("background"));
			StringWriter sw = new StringWriter();
			package.Serialize(new XmlTextWriter(sw));
			string xml = sw.ToString();
			Assert.StartsWith("<package xmlns=\"http://messenger.msn.com/messengercontent/1.0\" version=\"1.0\" type=\"theme\">", xml);
			Assert.Contains("keysequence=\"smile\"", xml);
			// The package writes image/jpg even though image/jpeg was set on the item.
			Assert.Contains("mimetype=\"image/jpg\"", xml);
			Assert.Contains("contentid=\"" + smile.Uid + "\"", xml);
		}

		[Fact]
		public void ImageCompositionXmlReadsBack()
		{
			Ixdario.Business.ImageComposition.ImageCompositionInfo info = Make<Ixdario.Business.ImageComposition.ImageCompositionInfo>(ObjectType.ImageComposition);
			info.Composition = new Composition { Width = 40, Height = 30, BackColor = System.Drawing.Color.FromArgb(255, 1, 2, 3) };
			info.Composition.Drawables = new DrawableBase[] { new ObjectInfo { PlaceHolder = "Face", X = 2 }, new TextAreaInfo { PropertyKey = "Name" } };
			string xml = info.Serialize();
			// BackColor is written as #AARRGGBB: alpha 255, red 1, green 2, blue 3 gives
			// #FF010203; each drawable keeps its own class when read back.
			Assert.Contains("BackColor=\"#FF010203\"", xml);
			var back = (Ixdario.Business.ImageComposition.ImageCompositionInfo)new XmlSerializer(info.GetType()).Deserialize(new StringReader(xml));
			Assert.Equal(40, back.Composition.Width);
			Assert.Equal("Face", ((ObjectInfo)back.Composition.Drawables[0]).PlaceHolder);
			Assert.Equal("Name", ((TextAreaInfo)back.Composition.Drawables[1]).PropertyKey);
			Assert.Equal(info.Composition.BackColor.ToArgb(), back.Composition.BackColor.ToArgb());
		}

		[Fact]
		public void RandomKeyInItsThreeForms()
		{
			RandomKey keys = new RandomKey();
			string k1 = keys.GenerateKey(20, Guid.NewGuid());
			// With a Guid the key has only letters and digits; with a length alone each character
			// lies from 33 to 122; with a prefix the key starts with it and is filled up to the
			// length.
			Assert.Equal(20, k1.Length);
			Assert.True(k1.All(char.IsLetterOrDigit));
			string k2 = keys.GenerateKey(30);
			Assert.True(k2.All(c => c >= 33 && c <= 122));
			Assert.Equal(30, k2.Length);
			string k3 = keys.GenerateKey(10, "AB");
			Assert.StartsWith("AB", k3);
			Assert.Equal(10, k3.Length);
			// Zero length gives an empty string; a negative length, or a length shorter than the
			// prefix, throws ArgumentException.
			Assert.Equal("", keys.GenerateKey(0));

			Assert.Throws<ArgumentException>(() => keys.GenerateKey(-1));
			Assert.Throws<ArgumentException>(() => keys.GenerateKey(5, Guid.Empty));
			Assert.Throws<ArgumentException>(() => keys.GenerateKey(1, "AB"));
		}

		[Fact]
		public void ServiceMethodRequestsWriteThroughTheIncludeList()
		{
			// One serializer of the base ServiceMethod type reads and writes every request, so
			// each request class has to be known to it; each round trip must give back the same
			// concrete type.
			XmlSerializer xs = new XmlSerializer(typeof(ServiceMethod));
			Member m = new Member { Uid = Guid.NewGuid() };
			m.Identities.Add(NetworkType.MSN, "me@x");
			ServiceMethod[] requests =
			{
				new UpsertMemberMethod { Member = m, Tx = new Tx("ref") },
				new DeleteObjectMethod { Uid = m.Uid },
				new SearchCountObjectMethod(),
				new WriteFlushObjectRawMethod { RawType = RawVerb.Flat },
				new UnmapFromRuledParentMethod { RelationInfo = new RelationInfo() },
				new Ixdario.Business.Services.Methods.Session.LoadSessionMethod { SessionId = "s" },
				new LoadIdentitiesMethod(),
				new Ixdario.Business.Services.Methods.Addon.UpsertConversationSessionMethod { ConversationSession = new ConversationSession { Uid = Guid.NewGuid() } },
			};
			foreach (ServiceMethod request in requests)
			{
				StringWriter sw = new StringWriter();
				xs.Serialize(sw, request);
				ServiceMethod back = (ServiceMethod)xs.Deserialize(new StringReader(sw.ToString()));
				Assert.IsType(request.GetType(), back);
			}

			StringWriter upsert = new StringWriter();
			xs.Serialize(upsert, requests[0]);
			// Inside a request the network is written by name, unlike IdentityList's number, and
			// EnforceCreationRule reads back true without being set.
			Assert.Contains("NetworkType=\"WindowsLiveMessenger\"", upsert.ToString());
			UpsertMemberMethod up = (UpsertMemberMethod)xs.Deserialize(new StringReader(upsert.ToString()));
			Assert.Equal(m.Uid, up.Member.Uid);
			Assert.Equal("ref", up.Tx.Referer);
			Assert.True(up.EnforceCreationRule);
		}

		[Fact]
		public void AdResultsWriteFlashArguments()
		{
			AdResults results = new AdResults("cars");
			results.Add(new AdTextLinkItem { Title = "T", Description = "D", Url = "U", Redirect = "R" });
			StringWriter sw = new StringWriter();
			using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
				results.Items[0].WriteFlashArgument(w);
			// One item becomes a string element around an object of type TextLinkTemplate, with
			// one child element per field; OmitXmlDeclaration keeps the output to that fragment.
			Assert.Equal("<string><object type=\"TextLinkTemplate\"><title>T</title><description>D</description><url>U</url><redirect>R</redirect></object></string>", sw.ToString());
		}
	}
}
