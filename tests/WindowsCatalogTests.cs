/*
 * Exercises the catalog controls and ObjectUploader against the service at StandInServer.Url.
 * xUnit builds a new instance for each test, so the constructor sets
 * MemberController.Instance.Member to StandInServer's member before each one, and every proxy call
 * then runs as that member. The list and tab tests give a control a Set that holds only a Uid, let
 * the control load the children through the service, and compare the result with what Children
 * reads back directly. The uploader tests go through Run, which subscribes to UploadStateChanged,
 * starts an operation and pumps the UI until an event reports a State other than InProgress.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Business.Services;
using Ixdario.Business.Services.Methods;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.LocalStorage;
using Xunit;

namespace Ixdario.Tests
{
	/// <summary>The controls that show the catalog, against the stand-in service.</summary>
	public class WindowsCatalogTests
	{

		/// <summary>
		/// Stops every test at once when StandInServer has no Url, since all service calls depend
		/// on it; LCID 1033 is en-US.
		/// </summary>
		public WindowsCatalogTests()
		{
			Assert.NotNull(StandInServer.Url);
			MemberController.Instance.Member = new Member { Uid = StandInServer.MemberUid, LCID = 1033 };
		}

		/// <summary>
		/// Reads a composite's children from the service with no control in between, so tests can
		/// check what the service stored. The return sits inside the using, so the proxy is
		/// disposed after Invoke has produced the Composite.
		/// </summary>
		static Composite Children(Guid uid)
		{
			using (IServiceProxy proxy = ProxyFactory.CreateProxy())
				return new GetChildrenObjectMethod { Uid = uid }.Invoke(proxy);
		}

		[Fact]
		public void ListViewsLoadChildrenThroughTheServiceAndImagesThroughTheCache()
		{
			// Removes the cache folder so the preview has to be downloaded in this run; a file
			// left by an earlier run would let the File.Exists wait pass without any download.
			if (Directory.Exists(FileCache.CacheFolder))
				Directory.Delete(FileCache.CacheFolder, true);
			using (Form form = new Form { Size = new Size(300, 300) })
			using (CompositeListView view = new CompositeListView { Size = new Size(250, 250), ItemTemplate = new CompositeListViewItemTemplate() })
			{
				form.Controls.Add(view);
				form.Show();
				// Only the Uid is set, so the titles asserted next can come only from children the
				// view loaded through the service.
				view.Composite = new Set { Uid = StandInServer.EmoticonSetUid };
				Assert.Equal(new[] { "Red", "Blue" }, view.Composite.Children.Cast<Composite>().Select(c => c.Title).Take(2));
				// The failure message carries the actual count.
				Assert.True(view.ChildCount >= 2, "children " + view.ChildCount);

				// The file name FileCache is expected to write for the Preview image of the child
				// with this Guid: the Guid, then the verb, then .png.
				string cached = Path.Combine(FileCache.CacheFolder, "a1d3e5f7-0b2c-4d6e-8f10-1a2b3c4d5e02.Preview.png");
				// This first paint starts the preview loads; Ui.Pump then runs the message loop
				// until the file exists or its wait ends, and the assert after it tells the two
				// apart.
				Ui.Paint(view);
				Ui.Pump(() => File.Exists(cached));
				Assert.True(File.Exists(cached), "cached");
				// A condition that is never true makes Pump wait its full 300 ms, which gives the
				// loaded images time to reach the items before the second paint.
				Ui.Pump(() => false, 300);
				Bitmap painted = Ui.Paint(view);
				// Every pixel of the 250 by 250 view is collected, so the colour checks hold
				// wherever the items are laid out.
				int[] colours = Enumerable.Range(0, 250).SelectMany(x => Enumerable.Range(0, 250).Select(y => painted.GetPixel(x, y).ToArgb())).ToArray();
				// Both expected colours must appear somewhere in the painted view.
				Assert.Contains(Color.FromArgb(0xd0, 0x40, 0x40).ToArgb(), colours);
				Assert.Contains(Color.FromArgb(0x40, 0x60, 0xd0).ToArgb(), colours);

				int changes = 0;
				view.SelectedIndexChanged += (s, e) => changes++;
				view.SelectedIndex = 1;
				Assert.Equal("Blue", view.SelectedValue.Title);
				// Index 99 is past the end: no SelectedIndexChanged is raised, so the count stays
				// 1, and the assert after the insert shows Blue is still selected.
				view.SelectedIndex = 99;
				Assert.Equal(1, changes);

				Asset extra = new Asset { Uid = Guid.NewGuid(), Title = "Extra" };
				int count = view.ChildCount;
				// Inserting at 0 shifts Blue from index 1 to index 2, yet SelectedValue stays
				// Blue, so the selection follows its item rather than its index.
				view.InsertChild(0, extra);
				Assert.Equal(count + 1, view.ChildCount);
				Assert.Equal("Blue", view.SelectedValue.Title);
				view.RemoveChild(extra);
				Assert.Equal(count, view.ChildCount);

				// An item already in the list moves to the end; removing the selected last item clears the selection.
				Composite first = view.Composite.Children[0];
				view.InsertChild(view.ChildCount, first);
				view.SelectedIndex = view.ChildCount - 1;
				// Assert.Same shows the moved entry is the very object taken from the children,
				// not a copy.
				Assert.Same(first, view.SelectedValue);
				view.RemoveChild(first);
				Assert.Null(view.SelectedValue);
				// Index 0 now holds Blue, because the former first child was moved to the end and
				// then removed.
				view.SelectedIndex = 0;
				Assert.Equal("Blue", view.SelectedValue.Title);

				// The failed image of a composite without URIs is the error image, never null.
				ImageCacheState none = FileCache.EndDownloadObjectImage(FileCache.BeginDownloadObjectImage(extra, RawVerb.Preview, null, null));
				Assert.NotNull(none.Image);
				Assert.Null(none.FileName);
			}

			// The canva has no window of its own; it paints and takes input through the plain
			// Control set as Owner, which Ui.Paint renders.
			using (Control owner = new Control { Size = new Size(250, 250) })
			{
				CompositeListViewCanva canva = new CompositeListViewCanva { Owner = owner, Size = new Size(250, 250), ItemTemplate = new CompositeListViewItemTemplate() };
				canva.Composite = new Set { Uid = StandInServer.BackgroundSetUid };
				Assert.True(canva.ChildCount >= 1);
				canva.SelectedIndex = 0;
				Assert.NotNull(canva.SelectedValue);
				Ui.Paint(owner);

				// The selected item is moved to the end, selected there and removed, so the
				// selection clears as it does in the list view; selecting the new last index
				// afterwards must not fail.
				canva.InsertChild(canva.ChildCount, canva.SelectedValue);
				canva.SelectedIndex = canva.ChildCount - 1;
				canva.RemoveChild(canva.SelectedValue);
				Assert.Null(canva.SelectedValue);
				canva.SelectedIndex = canva.ChildCount - 1;

				// The default template sizes the items.
				CompositeListViewCanva plain = new CompositeListViewCanva();
				// itemsTableLayout is private and read by reflection, so renaming it breaks this
				// test only when it runs. A canva built without a template must size its table
				// cells to the Size of its default template.
				object layout = typeof(CompositeListViewCanva).GetField("itemsTableLayout", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(plain);
				Assert.Equal(plain.ItemTemplate.Size, ((TableLayoutCanva)layout).ChildSize);
			}
		}

		[Fact]
		public void TabsSelectAndADropMapsTheObjectThroughTheService()
		{
			using (Form form = new Form { Size = new Size(400, 200) })
			using (CompositeTabControl tabs = new CompositeTabControl { Size = new Size(380, 150), AllowDrop = true })
			{
				form.Controls.Add(tabs);
				form.Show();
				Set emoticons = new Set { Uid = StandInServer.EmoticonSetUid, Title = "Emoticons" };
				Set backgrounds = new Set { Uid = StandInServer.BackgroundSetUid, Title = "Backgrounds" };
				Image icon = Ui.Strip(new Size(20, 20), Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Gray);
				tabs.AddTab(emoticons, icon);
				// AddTab returns the new tab's index, and the drop below aims at that tab; only
				// this tab is added with the third argument set to true.
				int target = tabs.AddTab(backgrounds, icon, true);
				Assert.Equal(2, tabs.TabCount);
				int changes = 0;
				tabs.SelectedTabIndexChanged += (s, e) => changes++;
				// Starting on tab 0 lets the drop show that it switches the selection to target.
				Assert.True(tabs.SetSelectedTab(0, false));
				Assert.Equal(0, tabs.SelectedTabIndex);

				Asset dropped = new Asset { Uid = new Guid("a1d3e5f7-0b2c-4d6e-8f10-1a2b3c4d5e02"), Title = "Blue" };
				// DragEventArgs carries screen coordinates, so the owner-relative tab bounds are
				// converted first; the drop lands at the centre of the rectangle.
				Rectangle tab = tabs.RectangleToScreen(GetTabBounds(tabs, target));
				// The object is stored under Composite's full type name, the format the control
				// reads the dropped item by.
				DragEventArgs drop = new DragEventArgs(new DataObject(typeof(Composite).FullName, dropped), 0, tab.X + tab.Width / 2, tab.Y + tab.Height / 2, DragDropEffects.Move, DragDropEffects.Move);
				// Ui.Raise calls the protected OnDragDrop directly, so no real drag session is
				// needed.
				Ui.Raise(tabs, "OnDragDrop", drop);
				Assert.Equal(target, tabs.SelectedTabIndex);
				// At least two changes are expected: one from SetSelectedTab(0) and one from the
				// drop.
				Assert.True(changes >= 2);
				Assert.Contains(dropped, backgrounds.Children.Cast<Composite>());
				// Read back from the service, the dropped asset comes last, and the local set
				// lists the same uids in the same order, so the drop was stored and not just
				// shown.
				Composite[] mapped = Children(StandInServer.BackgroundSetUid).Children.Cast<Composite>().ToArray();
				Assert.Equal(dropped.Uid, mapped.Last().Uid);
				Assert.Equal(mapped.Select(c => c.Uid), backgrounds.Children.Cast<Composite>().Select(c => c.Uid));

				// Cleared tabs take no drop.
				tabs.ClearTabs();
				// The point is the old tab's corner; with no tabs left, the drag-over answers
				// DragDropEffects.None.
				DragEventArgs over = new DragEventArgs(new DataObject(typeof(Composite).FullName, dropped), 0, tab.X, tab.Y, DragDropEffects.Move, DragDropEffects.Move);
				Ui.Raise(tabs, "OnDragOver", over);
				Assert.Equal(DragDropEffects.None, over.Effect);
				tabs.ResetTabSize();
				Assert.NotEqual(Size.Empty, tabs.TabSize);
			}

			using (Control owner = new Control { Size = new Size(300, 100) })
			{
				CompositeTabCanva canva = new CompositeTabCanva { Owner = owner, Size = new Size(300, 100) };
				canva.AddTab(new Set { Uid = Guid.NewGuid() }, null);
				canva.AddTab(new Set { Uid = Guid.NewGuid() }, null);
				Assert.Equal(2, canva.TabCount);
				Assert.True(canva.SetSelectedTab(1, false));
				Assert.Equal(1, canva.SelectedTabIndex);
				Ui.Paint(owner);

				canva.TabSize = new Size(10, 10);
				canva.ResetTabSize();
				// Whatever TabSize was set before, a reset gives the canva's 54 by 54 default.
				Assert.Equal(new Size(54, 54), canva.TabSize);
			}

			// Cleared tabs let go of their drop targets.
			using (Control owner = new Control { Size = new Size(300, 100) })
			using (System.ComponentModel.Container container = new System.ComponentModel.Container())
			{
				CompositeTabCanva canva = new CompositeTabCanva(container) { Owner = owner, Size = new Size(300, 100) };
				canva.AddTab(new Set { Uid = Guid.NewGuid() }, null, true);
				canva.ClearTabs();
				// dragDropCanvas is private; after ClearTabs, the list it holds must be empty.
				Assert.Empty((System.Collections.IList)typeof(CompositeTabCanva).GetField("dragDropCanvas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(canva));
			}
		}

		/// <summary>
		/// Finds a tab's rectangle through two private members: the tabRegions field, and the
		/// Children property looked up on that field's runtime type, which must return a
		/// Canva.CanvaCollection. BoundsToOwner is relative to the control, and the caller converts
		/// it to screen coordinates.
		/// </summary>
		static Rectangle GetTabBounds(CompositeTabControl tabs, int index)
		{
			object tabRegions = typeof(CompositeTabControl).GetField("tabRegions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tabs);
			Canva.CanvaCollection regions = (Canva.CanvaCollection)tabRegions.GetType().GetProperty("Children").GetValue(tabRegions, null);
			return regions[index].BoundsToOwner;
		}

		[Fact]
		public void ListBoxShowsTheChildrenAndSelectsOne()
		{
			using (Control owner = new Control { Size = new Size(200, 200) })
			{
				CompositeListBox box = new CompositeListBox { Owner = owner, Size = new Size(200, 200) };
				Set set = new Set { Uid = Guid.NewGuid() };
				set.Children.Add(new Asset { Uid = Guid.NewGuid(), Title = "one" });
				set.Children.Add(new Asset { Uid = Guid.NewGuid(), Title = "two" });
				box.Composite = set;
				box.AddChild(new Asset { Uid = Guid.NewGuid(), Title = "three" });
				Composite selected = null;
				box.SelectedItemChanged += (s, e) => selected = e.Composite;
				// The set brought two children and AddChild a third, so index 2 is "three".
				box.SelectItem(2);
				Assert.Equal("three", box.SelectedItem.Title);
				// The event hands over the same object that SelectedItem returns.
				Assert.Same(box.SelectedItem, selected);
				Ui.Paint(owner);

				// Resized below its items, the list makes room for the scrollbar.
				box.Size = new Size(200, 20);
				Canva list = (Canva)typeof(CompositeListBox).GetField("listBoxCanva", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
				Canva bar = (Canva)typeof(CompositeListBox).GetField("scrollBarCanva", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
				Assert.True(bar.Visible);
				// The list narrows by exactly the scrollbar's width, so the two together fill the
				// box's 200 pixels.
				Assert.Equal(200 - bar.Width, list.Width);

				// Scrolled, the content keeps the height of its items.
				ListBoxCanva scrolled = new ListBoxCanva { Owner = owner, Bounds = new Rectangle(0, 0, 100, 20) };
				for (int i = 0; i < 3; i++)
					scrolled.Children.Add(new Canva());
				// A zero height is not kept: the content takes the 30 its three children need, and
				// moving it up by 15 leaves that height as it is.
				scrolled.ContentBounds = new Rectangle(0, 0, 100, 0);
				Assert.Equal(30, scrolled.ContentBounds.Height);
				scrolled.ContentBounds = new Rectangle(0, -15, 100, 30);
				Assert.Equal(30, scrolled.ContentBounds.Height);
			}
		}

		[Fact]
		public void PageContainersShowOneDockedPageAndExtendedTabsSwitchThem()
		{
			using (Form form = new Form { Size = new Size(300, 200) })
			using (ExtendedTabControl tabs = new ExtendedTabControl { Size = new Size(280, 180) })
			{
				form.Controls.Add(tabs);
				DockedPage first = new DockedPage(), second = new DockedPage { MultistateImage = Ui.Strip(new Size(10, 10), Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Gray) };
				tabs.Controls.Add(first);
				tabs.Controls.Add(second);
				// Only DockedPage children are accepted; adding a Panel throws ArgumentException.
				Assert.Throws<ArgumentException>(() => tabs.Controls.Add(new Panel()));
				form.Show();
				int changes = 0;
				tabs.SelectedPageChanged += (s, e) => changes++;
				// Setting index 0 raises SelectedPageChanged once, and the press below raises it
				// again, which gives the 2 checked after it.
				tabs.SelectedIndex = 0;
				Assert.Same(first, tabs.SelectedPage);

				Rectangle tab = tabs.GetTabBounds(1);
				Assert.NotEqual(Rectangle.Empty, tab);
				// A press alone, with no release, switches the page; the selected page becomes
				// visible and the other one is hidden.
				Ui.Down(tabs, tab.X + tab.Width / 2, tab.Y + tab.Height / 2);
				Assert.Equal(1, tabs.SelectedIndex);
				Assert.True(second.Visible);
				Assert.False(first.Visible);
				Assert.Equal(2, changes);
				Assert.Equal(DockStyle.Fill, second.Dock);

				// Index 7 is out of range, so it is ignored and 1 stays selected.
				tabs.SelectedIndex = 7;
				Assert.Equal(1, tabs.SelectedIndex);
				Ui.Paint(tabs);

				// Removing a page keeps the selected one shown.
				tabs.Controls.Remove(first);
				Assert.Same(second, tabs.SelectedPage);
				Assert.True(second.Visible);
				tabs.TabSize = new Size(50, 40);
				tabs.ResetTabSize();
				// The reset drops the 50 by 40 set just before and returns the 37 by 32 default.
				Assert.Equal(new Size(37, 32), tabs.TabSize);
			}
		}

		/// <summary>
		/// Collects the events of one operation. done is set by the first event whose State is not
		/// InProgress, and Ui.Pump keeps the message loop running while the WaitOne(0) poll is
		/// false, for up to 30 seconds. The lock keeps the adds whole if events arrive on another
		/// thread. The handler is removed before returning, so a later Run on the same uploader
		/// does not add to this list.
		/// </summary>
		static List<UploadStateChangedEventArgs> Run(ObjectUploader uploader, Func<bool> start)
		{
			List<UploadStateChangedEventArgs> events = new List<UploadStateChangedEventArgs>();
			ManualResetEvent done = new ManualResetEvent(false);
			EventHandler<UploadStateChangedEventArgs> handler = (s, e) =>
			{
				lock (events) events.Add(e);
				if (e.State != UploadState.InProgress) done.Set();
			};
			uploader.UploadStateChanged += handler;
			// start must report true; a busy uploader's UploadAsync returns false, as the cancel
			// test shows.
			Assert.True(start());
			Ui.Pump(() => done.WaitOne(0), 30000);
			Assert.True(done.WaitOne(0));
			uploader.UploadStateChanged -= handler;
			return events;
		}

		[Fact]
		public void ObjectUploaderSendsChunksThenSavesTheContent()
		{
			string file = Path.GetTempFileName();
			// (byte)i wraps, so the values run from 0 to 255 over and over.
			byte[] data = Enumerable.Range(0, 40000).Select(i => (byte)i).ToArray();
			File.WriteAllBytes(file, data);
			using (ObjectUploader uploader = new ObjectUploader { Title = "Uploaded", ObjectType = ObjectType.Emoticon, ParentUid = StandInServer.BackgroundSetUid })
			{
				UploadInfoList infos = new UploadInfoList();
				infos.Add(new UploadInfo { FileName = file, RawVerb = RawVerb.Data, MimeType = "application/octet-stream" });
				List<UploadStateChangedEventArgs> upload = Run(uploader, () => uploader.UploadAsync(infos));
				Assert.Equal(UploadState.Success, upload.Last(e => e.State != UploadState.InProgress).State);
				// Exactly three progress events come for the 40000 bytes, at 40, 80 and 100
				// percent.
				Assert.Equal(new[] { 40, 80, 100 }, upload.Where(e => e.State == UploadState.InProgress).Select(e => e.ProgressPercent));
				Assert.All(upload, e => Assert.Equal(UploadOperation.Uploading, e.Operation));
				// UploadAsync writes the buffer's Uid back into the UploadInfo it was given.
				Assert.NotEqual(Guid.Empty, infos[0].BufferUid);
				Assert.Equal(UploadState.Success, uploader.State);
				// A second run on the same uploader sends each file once.
				upload = Run(uploader, () => uploader.UploadAsync(infos));
				Assert.Equal(new[] { 40, 80, 100 }, upload.Where(e => e.State == UploadState.InProgress).Select(e => e.ProgressPercent));

				uploader.Properties["Source"] = "test";
				// SaveAsync gets no files; the checks on the stored content show it saves the
				// uploader's own Title, ObjectType, ParentUid and Properties.
				List<UploadStateChangedEventArgs> save = Run(uploader, () => uploader.SaveAsync());
				UploadStateChangedEventArgs saved = save.Last(e => e.State != UploadState.InProgress);
				Assert.Equal(UploadState.Success, saved.State);
				Assert.Equal(UploadOperation.Saving, saved.Operation);
				// Result gives the stored object's uid and parents; the content is then looked up
				// by that uid in the set read from the service.
				Assert.Equal(new[] { StandInServer.BackgroundSetUid }, saved.Result.ParentUids);

				Composite content = Children(StandInServer.BackgroundSetUid).Children[saved.Result.ObjectUid];
				Assert.Equal("Uploaded", content.Title);
				Assert.Equal("test", content.Properties["Source"]);
				// Downloads the Data URI of the stored content and requires the exact bytes
				// written to the file.
				Assert.Equal(data, new System.Net.WebClient().DownloadData(content.Uris[RawVerb.Data]));
			}
		}

		[Fact]
		public void ObjectUploaderCancelsAndUploadsAnEmptyFile()
		{
			string big = Path.GetTempFileName();
			// Four million zero bytes keep the upload busy long enough for Cancel to catch it.
			File.WriteAllBytes(big, new byte[4000000]);
			using (ObjectUploader uploader = new ObjectUploader())
			{
				UploadInfoList infos = new UploadInfoList();
				infos.Add(new UploadInfo { FileName = big, RawVerb = RawVerb.Data });
				// While the first run is busy, a second UploadAsync returns false; Cancel then
				// ends the run with Cancelled, and start reports whether the first call began.
				List<UploadStateChangedEventArgs> cancelled = Run(uploader, () => { bool started = uploader.UploadAsync(infos); Assert.False(uploader.UploadAsync(infos)); uploader.Cancel(); return started; });
				Assert.Equal(UploadState.Cancelled, cancelled.Last(e => e.State != UploadState.InProgress).State);
				Assert.Equal(UploadState.Cancelled, uploader.State);

				// An empty file is sent as one empty chunk, so it still gets a buffer.
				string empty = Path.GetTempFileName();
				UploadInfoList none = new UploadInfoList();
				none.Add(new UploadInfo { FileName = empty, RawVerb = RawVerb.Data });
				UploadStateChangedEventArgs done = Run(uploader, () => uploader.UploadAsync(none)).Last(e => e.State != UploadState.InProgress);
				Assert.Equal(UploadState.Success, done.State);
				Assert.NotEqual(Guid.Empty, none[0].BufferUid);
			}
		}
	}
}
