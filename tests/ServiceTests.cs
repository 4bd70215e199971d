/*
 * Calls the service through ServiceProxy against the server that StandInServer starts on first
 * use. Each method object is filled in and sent with Invoke, or with InvokeAsync, whose answer
 * arrives through InvokeCompleted. Server faults surface as SoapException and an unreachable host
 * as WebException. The last test downloads an ad provider assembly to a file and creates a type
 * from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ixdario.Business;
using Ixdario.Business.Services;
using Ixdario.Business.Services.Methods;
using Xunit;

namespace Ixdario.Tests
{
	public class ServiceTests
	{

		[Fact]
		public void RequestWithResultThroughInvoke()
		{
			// Reading StandInServer.Url runs its static constructor, which starts the server on a
			// free loopback port and points the ServiceUrl setting at it.
			using (ServiceProxy proxy = new ServiceProxy(StandInServer.Url))
			{
				InitialyseAddonResult result = new InitialyseAddonMethod { AddonUid = StandInServer.AddonUid, BagKey = "demo", Tx = new Tx("test") }.Invoke(proxy);
				// The {0} placeholder comes back unfilled.
				Assert.Equal(StandInServer.Url + "files/news.html?lcid={0}", result.AddonSettings.Data.NewsUri);
				Assert.Equal("Demo member", result.ExternalRegisteredMember.Title);
				// Identities is indexed by network type and position; this is the first MSN
				// identity.
				Assert.Equal("demo@example.org", result.ExternalRegisteredMember.Identities[NetworkType.MSN, 0].Value);
				Assert.Equal("test", result.InitialReferer.Referer);

				// An unknown bag key registers a new member; an unknown add-on is a fault, which the proxy throws.
				InitialyseAddonResult other = new InitialyseAddonMethod { AddonUid = StandInServer.AddonUid, BagKey = "k" + Guid.NewGuid() }.Invoke(proxy);
				Assert.NotEqual(result.ExternalRegisteredMember.Uid, other.ExternalRegisteredMember.Uid);
				Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => new InitialyseAddonMethod { AddonUid = Guid.NewGuid() }.Invoke(proxy));
			}
		}

		[Fact]
		public void RequestThroughInvokeAsyncRaisesInvokeCompleted()
		{
			using (ServiceProxy proxy = new ServiceProxy(StandInServer.Url))
			{
				object answer = null;
				ManualResetEvent done = new ManualResetEvent(false);
				proxy.InvokeCompleted += (s, e) => { answer = e.Result; done.Set(); };
				// "state" is the user state sent with the call; MaximumRows 1 limits the set to
				// the one child checked below.
				proxy.InvokeAsync(new GetChildrenObjectMethod { Uid = StandInServer.EmoticonSetUid, ObjectTypeField = ObjectType.Emoticon, MaximumRows = 1 }, "state");
				// The wait times out after 20 s, so the test fails instead of hanging if the event
				// never fires.
				Assert.True(done.WaitOne(20000));
				Composite set = Assert.IsType<Set>(answer);
				Assert.Equal("Red", set.Children[0].Title);
				Assert.Equal(1, set.Children.Count);
				Assert.StartsWith(StandInServer.Url, set.Children[0].Uris[RawVerb.Preview].ToString());
			}
		}

		[Fact]
		public void VoidRequestMapsAnObject()
		{
			using (ServiceProxy proxy = new ServiceProxy(StandInServer.Url))
			{
				// Same value as StandInServer.BackgroundSetUid; mapping at rank 0 puts the child
				// first, as the check below expects.
				Guid backgrounds = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f11");
				Guid red = new Guid("a1d3e5f7-0b2c-4d6e-8f10-1a2b3c4d5e01");
				new MapObjectMethod { ChildUid = red, ParentUid = backgrounds, Rank = 0 }.Invoke(proxy);
				Composite result = new GetChildrenObjectMethod { Uid = backgrounds }.Invoke(proxy);
				Assert.Equal(red, result.Children[0].Uid);
			}
		}

		[Fact]
		public void UploadedChunksBecomeContentServedByTheServer()
		{
			using (ServiceProxy proxy = new ServiceProxy(StandInServer.Url))
			{
				WriteObjectBufferMethod write = new WriteObjectBufferMethod { Chunk = new byte[] { 1, 2, 3 }, Mime = "image/png", Extension = ".png" };
				// With no BufferUid the first write opens a new buffer. Setting that uid on the
				// second write appends to the same buffer, so 3 + 2 bytes give a DataLength of 5.
				WriteObjectBufferResult first = write.Invoke(proxy);
				write.BufferUid = first.BufferUid;
				write.Chunk = new byte[] { 4, 5 };
				WriteObjectBufferResult second = write.Invoke(proxy);
				Assert.Equal(first.BufferUid, second.BufferUid);
				Assert.Equal(5, second.DataLength);

				CreateContentAndFlushBufferMethod create = new CreateContentAndFlushBufferMethod { Title = "up", OwnerUid = StandInServer.MemberUid, ObjectType = ObjectType.Emoticon };
				create.Buffers.Add(new CreateContentAndFlushBufferMethod.BufferItem(RawVerb.Data, first.BufferUid));
				CreateContentAndFlushBufferResult created = create.Invoke(proxy);
				Assert.Equal(new[] { StandInServer.MemberUid }, created.ParentUids);

				Composite set = new GetChildrenObjectMethod { Uid = StandInServer.MemberUid }.Invoke(proxy);
				Composite content = set.Children[created.ContentUid];
				Assert.Equal("up", content.Title);
				byte[] data = new System.Net.WebClient().DownloadData(content.Uris[RawVerb.Data]);
				Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, data);
				// The released buffer is gone: writing on it again fails, and the proxy throws the server's fault.
				Assert.ThrowsAny<System.Web.Services.Protocols.SoapException>(() => write.Invoke(proxy));
			}
		}

		[Fact]
		public void CallWithNoServerThrows()
		{
			// Nothing is expected to listen at this loopback address, so the call fails at the
			// connection with WebException, not a SOAP fault.
			using (ServiceProxy proxy = new ServiceProxy("http://127.0.0.1:9/"))
				Assert.Throws<System.Net.WebException>(() => new GetChildrenObjectMethod { Uid = StandInServer.EmoticonSetUid }.Invoke(proxy));
		}

		[Fact]
		public void AdProviderIsDownloadedThenLoadedFromItsFile()
		{
			string folder = Path.Combine(Path.GetTempPath(), "ixdario-ads-" + Guid.NewGuid());
			FileInfo file = new FileInfo(Path.Combine(folder, "Stubs.AdProvider.dll"));
			AdProviderInfo info = new AdProviderInfo { AssemblyUri = StandInServer.Url + "files/Stubs.AdProvider.dll", AdProviderType = "Stubs.AdProvider.StandInAdProvider" };
			// The folder is not created beforehand; after the call the assembly file exists.
			AdProviderBase provider = info.CreateAdProvider(file);
			Assert.True(file.Exists);
			Assert.Same(info, provider.Infos);
			AdResults results = provider.GetResults("red cars");
			Assert.Equal(new[] { "red", "cars" }, results.Items.Cast<AdTextLinkItem>().Select(i => i.Title));

			AdProviderInfo again = new AdProviderInfo { AssemblyUri = StandInServer.Url + "files/missing.dll", AdProviderType = info.AdProviderType };
			// The file already exists, so a URI with nothing to download still yields a provider,
			// loaded from the file.
			Assert.NotNull(again.CreateAdProvider(file));
			AdProviderInfo missing = new AdProviderInfo { AssemblyUri = again.AssemblyUri, AdProviderType = info.AdProviderType };
			// Here neither the file nor a download is available, and the result is null.
			Assert.Null(missing.CreateAdProvider(new FileInfo(Path.Combine(folder, "none", "missing.dll"))));
		}
	}
}
