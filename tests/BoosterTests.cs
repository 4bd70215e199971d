using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixdario.Booster;
using Ixdario.Services;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.Adapters;
using Ixdario.Workflow.Plugins;
using Microsoft.Win32;
using Stubs.Messenger;
using Stubs.Plugins;
using Xunit;

namespace Ixdario.Tests
{
	public class BoosterTests
	{
		/// <summary>
		/// Instance and non-public only; static members need their own flags, as the
		/// Application_ThreadException lookup shows.
		/// </summary>
		const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
		/// <summary>
		/// The messenger the controller created from the MessengerType setting, read once so tests
		/// open conversations on the same instance the controller holds.
		/// </summary>
		static readonly StandInMessenger messenger;

		/// <summary>
		/// Looks the field up on the runtime type of o; GetField gives null for an unknown name, so
		/// a misspelt name fails with a NullReferenceException rather than an assertion, and a
		/// wrong T fails at the cast.
		/// </summary>
		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Private).GetValue(o); }

		/// <summary>The program's start, once: the demo member's installation, the stand-in service and messenger.</summary>
		static BoosterTests()
		{
			// Any failure here makes the type initializer throw, so every test in the class then
			// fails with a TypeInitializationException.
			Assert.NotNull(StandInServer.Url);
			Ixdario.Windows.Properties.Settings.Default["MessengerType"] = typeof(StandInMessenger).AssemblyQualifiedName;
			Assert.True(InitializeAsDemo());
			messenger = Field<StandInMessenger>(InterProcessController.Instance, "messenger");
		}

		/// <summary>
		/// The demo key exists under the current user's key only while Initialize runs; the finally
		/// removes it even when Initialize throws, so no later run finds it. The result is
		/// Initialize's own success flag.
		/// </summary>
		static bool InitializeAsDemo()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Ixdario"))
				key.SetValue("BagKey", "demo");
			try { return IxdarioContext.Instance.Initialize(); }
			finally
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Ixdario"))
					key.DeleteValue("BagKey");
			}
		}

		/// <summary>The main window with one conversation open and its bar; both closed after.</summary>
		static void WithBar(Action<MainForm, RetractedBarForm, StandInConversationWindow> test)
		{
			// The conversation is opened only after the main window is shown; the pump allows 3000
			// ms for exactly one bar, and if the wait runs out Single below fails instead.
			MainForm main = new MainForm();
			StandInConversationWindow window = null;
			try
			{
				main.Show();
				window = messenger.OpenConversation();
				Ui.Pump(() => main.Bars.Count == 1, 3000);
				test(main, main.Bars.Values.Single(), window);
			}
			finally
			{
				// A test may already have closed the conversation itself, so Close is called only
				// on a window still open.
				if (window != null && !window.IsDisposed)
					window.Close();
				main.Close();
			}
		}

		static string RunBooster(params string[] args)
		{
			// Started as stubs/Booster/start starts it: with the stand-in configuration beside it.
			string bin = Path.GetDirectoryName(typeof(MainForm).Assembly.Location), exe = Path.Combine(bin, "Ixdario.Booster.exe");
			File.Copy(Path.Combine(bin, "stubs/Booster/Ixdario.Booster.exe.config"), exe + ".config", true);
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(start))
			{
				// All output is read before waiting, so a full pipe cannot stall the child; the
				// child gets 30 seconds and must exit with 0.
				string output = process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(30000));
				Assert.Equal(0, process.ExitCode);
				return output;
			}
		}

		[Fact]
		public void StartsOnceQuitsOnWarmupDuringUpdateAndRetriesTheService()
		{
			// This process now holds the instance file, so the program is already started.
			Assert.False(IxdarioContext.Instance.AlreadyStarted);
			// The child process, not this one, finds the instance taken; it reports that and still
			// has to exit with 0 for RunBooster to return.
			Assert.Contains("Application already started.", RunBooster());

			// With the instance file rewritten and a RunOnce entry set, the /warmup run is
			// expected to quit on the pending update, and the finally requires the RunOnce entry
			// to be left as it was.
			File.WriteAllText(IxdarioContext.InstanceFile, "999999");
			RegistrySettings.RunOnce = "setup.exe";
			try
			{
				Assert.Contains("Warmup and Auto Update on the run", RunBooster("/warmup"));
			}
			finally
			{
				Assert.Equal("setup.exe", RegistrySettings.RunOnce);
			}

			string url = StandInServer.Url;
			// An unreachable service address must make Initialize answer false rather than throw;
			// the real address is put back before the demo initialization, which must then succeed
			// again.
			Ixdario.Windows.Properties.Settings.Default["ServiceUrl"] = "http://127.0.0.1:9/";
			Assert.False(IxdarioContext.Instance.Initialize());
			Ixdario.Windows.Properties.Settings.Default["ServiceUrl"] = url;
			Assert.True(InitializeAsDemo());
			Assert.Equal(StandInServer.Url + "files/news.html?lcid={0}", IxdarioContext.Instance.Properties["NewsUri"]);
			Assert.Null(IxdarioContext.Instance.Properties["Missing"]);
			Assert.Equal("Demo member", MemberController.Instance.Member.Title);

			// An exception on the UI thread is traced, and nothing stops.
			StringWriter trace = new StringWriter();
			// The handler is private and static, so it is invoked by reflection with a null
			// sender; if it threw, Invoke would wrap that in a TargetInvocationException and fail
			// the test. The listener is removed right after so later traces don't land in this
			// writer.
			TextWriterTraceListener listener = new TextWriterTraceListener(trace);
			Trace.Listeners.Add(listener);
			typeof(MainForm).Assembly.GetType("Ixdario.Booster.Program").GetMethod("Application_ThreadException", BindingFlags.Static | BindingFlags.NonPublic)
				.Invoke(null, new object[] { null, new System.Threading.ThreadExceptionEventArgs(new InvalidOperationException("boom")) });
			Trace.Listeners.Remove(listener);
			Assert.Contains("Unhandled exception catched in thread. System.InvalidOperationException: boom", trace.ToString());
		}

		[Fact]
		public void ABarDocksBesideEachConversationWithItsButtonsAndGoesWithIt()
		{
			WithBar((main, bar, window) =>
			{
				// The bar sits flush against the conversation's right edge, at the same top and
				// with the same height.
				Assert.Equal(new Point(window.Left + window.Width, window.Top), bar.Location);
				Assert.Equal(window.Height, bar.Height);
				Assert.True(bar.Visible);
				// Plugins come in this order, content then action, with one button each in
				// pluginToolStripC.
				Assert.Equal(new[] { typeof(ContentPlugin), typeof(ActionPlugin) }, bar.ConversationWindow.Plugins.Select(p => p.GetType()));
				Assert.Equal(2, Field<ToolStripCanva>(bar, "pluginToolStripC").Children.Count);
				Assert.Equal(new[] { "My content", "Help", "Options" }, Field<ToolStripCanva>(bar, "optionToolStripC").Children.Select(c => c.ToolTipText));
				Assert.Contains(bar.ConversationWindow, InterProcessController.Instance.Conversations);

				// Closing the conversation must dispose its bar and drop it from the controller;
				// the pump allows 3000 ms for the bar to leave main.Bars.
				window.Close();
				Ui.Pump(() => main.Bars.Count == 0, 3000);
				Assert.True(bar.IsDisposed);
				Assert.Empty(InterProcessController.Instance.Conversations);
			});
		}

		/// <summary>
		/// Presses at the canvas's centre in the owner's coordinates, with integer halves: for
		/// BoundsToOwner (10, 20, 30, 16) both calls go to (25, 28).
		/// </summary>
		static void Click(Control owner, Canva canva)
		{
			Rectangle r = canva.BoundsToOwner;
			Ui.Down(owner, r.X + r.Width / 2, r.Y + r.Height / 2);
			Ui.Up(owner, r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		[Fact]
		public void PluginButtonsShowTheControlOrInvokeAndFollowEnabled()
		{
			WithBar((main, bar, window) =>
			{
				Canva.CanvaCollection buttons = Field<ToolStripCanva>(bar, "pluginToolStripC").Children;

				// The content button opens a visible PluginForm titled after the plugin, with its
				// right edge on the bar's left edge; its first control lists the member's
				// emoticons in a ListBox.
				Click(bar, buttons[0]);
				PluginForm form = Application.OpenForms.OfType<PluginForm>().Single(f => f.Visible);
				Assert.Equal("My content", form.Text);
				Assert.Equal(bar.Left - form.Width, form.Left);
				Assert.Contains("My emoticons: Red", form.Controls[0].Controls.OfType<ListBox>().Single().Items.Cast<string>());

				// Invocations counts calls of the action; disabling the plugin must disable its
				// button at once and make clicks do nothing, and enabling it must bring the button
				// back.
				ActionPlugin action = (ActionPlugin)bar.ConversationWindow.Plugins[1];
				Click(bar, buttons[1]);
				Assert.Equal(1, action.Invocations);
				action.Enabled = false;
				Assert.False(buttons[1].Enabled);
				Click(bar, buttons[1]);
				Assert.Equal(1, action.Invocations);
				action.Enabled = true;
				Assert.True(buttons[1].Enabled);
				form.Close();
			});
		}

		[Fact]
		public void MoreHelpAndOptionsButtons()
		{
			WithBar((main, bar, window) =>
			{
				Canva.CanvaCollection buttons = Field<ToolStripCanva>(bar, "optionToolStripC").Children;

				// The first option button shows the shared content form bound to this
				// conversation, with one tab per child of the member; once closed, ServicesManager
				// must hand out a new form, not the closed one.
				Click(bar, buttons[0]);
				ManagementContentForm content = ServicesManager.Instance.ManagementContentForm;
				Assert.True(content.Visible);
				Assert.Same(bar.ConversationWindow, content.ConversationWindowActivate);
				Assert.Equal(MemberController.Instance.Member.Children.Count, content.Tabs.TabCount);
				Assert.True(content.Tabs.TabCount >= 2);
				content.Close();
				Assert.NotSame(content, ServicesManager.Instance.ManagementContentForm);

				// Help opens the catalog's HelpUri with the culture put in: here a script that notes it ran.
				string folder = Path.Combine(Path.GetTempPath(), "ixdario-help-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(folder);
				// The script's name carries the current culture's LCID, so it only runs if the {0}
				// in HelpUri is filled with that LCID; it is made executable so that opening it
				// runs it and leaves the marker file.
				string page = Path.Combine(folder, "help-" + Application.CurrentCulture.LCID + ".sh");
				File.WriteAllText(page, "#!/bin/sh\ntouch " + page + ".opened\n");
				Process.Start("chmod", "+x " + page).WaitForExit();
				string help = IxdarioContext.Instance.Properties["HelpUri"];
				IxdarioContext.Instance.Properties["HelpUri"] = Path.Combine(folder, "help-{0}.sh");
				// HelpUri is restored in the finally even if the click throws; the pump then waits
				// up to 5000 ms for the marker.
				try { Click(bar, buttons[1]); }
				finally { IxdarioContext.Instance.Properties["HelpUri"] = help; }
				Ui.Pump(() => File.Exists(page + ".opened"), 5000);
				Assert.True(File.Exists(page + ".opened"));

				// The third button drops down the option menu with its three items in this order.
				Click(bar, buttons[2]);
				Assert.True(bar.OptionMenuStrip.Visible);
				Assert.Equal(new[] { "About", "News", "Exit" }, bar.OptionMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
				bar.OptionMenuStrip.Close();
			});
		}

		[Fact]
		public void AboutShowsTheAssemblyAndDumpsTheControllers()
		{
			using (AboutForm about = new AboutForm())
			{
				about.Show();
				Assert.Equal("IM Booster", about.Text);
				Assert.Equal("Version 1.2 (build 1.2.0.0)", Field<Label>(about, "versionLabel").Text);
				Assert.Equal("Copyright © Ixdario 2008", Field<Label>(about, "copyrightLabel").Text);

				// If the click shows a modal box, Raise returns only after the box closes; the
				// timer, ticking every 100 ms on the UI thread meanwhile, finds Mono's
				// MessageBoxForm, copies its private msgbox_text into dump and closes it.
				string dump = null;
				Timer timer = new Timer { Interval = 100 };
				timer.Tick += (s, e) =>
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null) return;
					dump = (string)box.GetType().GetField("msgbox_text", Private).GetValue(box);
					box.Close();
				};
				timer.Start();
				Ui.Raise(Field<Label>(about, "copyrightLabel"), "OnMouseClick", Ui.At(1, 1));
				timer.Stop();
				Assert.Contains("Member : " + MemberController.Instance.Member.Uid, dump);
				Assert.Contains(" -  demo@example.org", dump);
				Assert.Contains("NotificationController : member", dump);
				Assert.Contains("InterProcessController : messenger Stubs.Messenger.StandInMessenger", dump);

				Ui.Raise(Field<ImageButton>(about, "okButton"), "OnClick", EventArgs.Empty);
				// OK may either dispose or just hide the form; both are accepted.
				Assert.True(about.IsDisposed || !about.Visible);
			}
		}

		[Fact]
		public void NewsOpensTheNewsPageAndKeepsTheCheckBox()
		{
			// DisplayMe makes the single instance and clears CanFirstShow; the expected address is
			// NewsUri with the context's LCID for {0} and the assembly version appended as v.
			ImNewsForm.DisplayMe();
			ImNewsForm news = ImNewsForm.Instance;
			Assert.NotNull(news);
			Assert.False(ImNewsForm.CanFirstShow);
			Uri expected = new Uri(string.Format(IxdarioContext.Instance.Properties["NewsUri"] + "&v={1}", IxdarioContext.Instance.LCID, typeof(MainForm).Assembly.GetName().Version));
			Assert.Equal(expected, Field<Uri>(news, "hostUri"));

			// The navigation handler lets pages on the news host through and cancels any other
			// host; the test expects Cancel set even when handing the link on throws.
			MethodInfo navigating = typeof(ImNewsForm).GetMethod("webBrowser_Navigating", Private);
			WebBrowserNavigatingEventArgs sameHost = new WebBrowserNavigatingEventArgs(new Uri(StandInServer.Url + "files/help.html"), null);
			navigating.Invoke(news, new object[] { null, sameHost });
			Assert.False(sameHost.Cancel);
			WebBrowserNavigatingEventArgs otherHost = new WebBrowserNavigatingEventArgs(new Uri("http://www.vendor.example/"), null);
			try { navigating.Invoke(news, new object[] { null, otherHost }); }
			catch (TargetInvocationException) { /* Mono has no browser to hand the link to */ }
			Assert.True(otherHost.Cancel);

			// Each change of the check box must save ShowIxdarioNews at once: Reload rereads the
			// stored settings, so the value seen is what was saved, not what was only in memory.
			CheckBox show = Field<CheckBox>(news, "showCheckBox");
			show.Checked = false;
			Ixdario.Booster.Properties.Settings.Default.Reload();
			Assert.False(Ixdario.Booster.Properties.Settings.Default.ShowIxdarioNews);
			show.Checked = true;
			Ixdario.Booster.Properties.Settings.Default.Reload();
			Assert.True(Ixdario.Booster.Properties.Settings.Default.ShowIxdarioNews);
			news.Dispose();
		}

		[Fact]
		public void SkinsRoundBorderAndTitleTheForms()
		{
			// Runs MainForm's static constructor without making a window, before the forms below
			// are shown and skinned.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainForm).TypeHandle);
			using (AboutForm about = new AboutForm())
			{
				about.Show();
				about.PerformLayout();
				// The skinned region leaves out the top-left corner pixel but holds the centre;
				// the about box keeps a single state button.
				Assert.False(about.Region.IsVisible(0, 0));
				Assert.True(about.Region.IsVisible(about.Width / 2, about.Height / 2));
				Assert.Single(about.StateButtons.Children);

				// Background painting is drawn straight into a bitmap: the left edge at mid-height
				// must be the given border colour, and the gradient must get greener and bluer
				// from top to bottom.
				Bitmap painted = new Bitmap(about.Width, about.Height);
				using (Graphics g = Graphics.FromImage(painted))
					Ui.Raise(about, "OnPaintBackground", new PaintEventArgs(g, new Rectangle(Point.Empty, about.Size)));
				Assert.Equal(Color.FromArgb(0xB0, 0xE1, 0xF4).ToArgb(), painted.GetPixel(0, about.Height / 2).ToArgb());
				Color top = painted.GetPixel(about.Width / 2, 10), bottom = painted.GetPixel(about.Width / 2, about.Height - 10);
				Assert.True(top.G < bottom.G && top.B < bottom.B, top + " " + bottom);

				// Raising a text change must leave a TextCanva carrying the form's title among its
				// components.
				Ui.Raise(about, "OnTextChanged", EventArgs.Empty);
				Assert.Contains(about.Components.Components.OfType<TextCanva>(), t => t.Text == "IM Booster");
			}

			using (ManagementContentForm content = new ManagementContentForm())
			{
				content.Show();
				Bitmap painted = new Bitmap(content.Width, content.Height);
				using (Graphics g = Graphics.FromImage(painted))
					Ui.Raise(content, "OnPaintBackground", new PaintEventArgs(g, new Rectangle(Point.Empty, content.Size)));
				// The content form's centre must be painted an even grey, each channel above 0x50.
				Color lower = painted.GetPixel(content.Width / 2, content.Height / 2);
				Assert.True(lower.R == lower.G && lower.G == lower.B && lower.R > 0x50, lower.ToString());
			}
		}
	}
}
