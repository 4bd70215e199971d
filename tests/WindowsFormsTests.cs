/*
 * Checks the skinned forms and several other controls and settings of Ixdario.Windows.Forms. Skins
 * are registered through the static SkinBase.Register, either by control type or by key, and an
 * ExtendedForm picks up its skin while it is being constructed. The other tests paint controls and
 * read pixels, using the same five-colour state strips as the other control tests, or write and
 * read registry values under the current user's key.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Windows.Forms;
using Ixdario.Workflow.Plugins;
using Microsoft.Win32;
using Xunit;

namespace Ixdario.Tests
{
	public class WindowsFormsTests
	{
		/// <summary>
		/// Cell colours in state order, as the ImageButton test reads them: Red plain, Lime
		/// hovered, Blue focused, Yellow pressed, Gray disabled.
		/// </summary>
		static readonly Color[] Five = { Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Gray };

		public class PlainForm : ExtendedForm { }
		[Skin("green")]
		public class KeyedForm : ExtendedForm { }
		/// <summary>
		/// DerivedForm has no skin of its own; the test shows it gets the one registered for its
		/// base, PlainForm.
		/// </summary>
		public class DerivedForm : PlainForm { }

		/// <summary>
		/// Fills the whole client area with colour, so any pixel shows which skin painted it. The
		/// constructor stores each new instance in the static Last, and Skinned exposes the
		/// protected Control the skin is attached to.
		/// </summary>
		public class FillSkin : SkinBase<ExtendedForm>
		{
			public ExtendedForm Skinned { get { return Control; } }
			public static FillSkin Last;
			/// <summary>
			/// Protected so GreenSkin can change the fill colour before any paint.
			/// </summary>
			protected Color colour = Color.Navy;
			public FillSkin() { Last = this; }
			protected override void OnControlPaint(object sender, PaintEventArgs e)
			{
				using (Brush b = new SolidBrush(colour))
					e.Graphics.FillRectangle(b, Control.ClientRectangle);
			}
		}

		public class GreenSkin : FillSkin { public GreenSkin() { colour = Color.Green; } }

		[Fact]
		public void ExtendedFormsTakeTheSkinRegisteredForTheirTypeOrKey()
		{
			SkinBase.Register(typeof(PlainForm), new FillSkin());
			SkinBase.Register(typeof(KeyedForm), "green", new GreenSkin());
			// A second registration with no key for the same type throws ArgumentException.
			Assert.Throws<ArgumentException>(() => SkinBase.Register(typeof(PlainForm), new FillSkin()));

			using (DerivedForm form = new DerivedForm { Size = new Size(40, 30) })
			{
				// By this point Last holds the instance made for the rejected registration. Last
				// matching the form therefore shows that building the form creates a new FillSkin
				// for it.
				Assert.Same(form, FillSkin.Last.Skinned);
				Assert.Equal(Color.Navy.ToArgb(), Ui.Paint(form).GetPixel(20, 15).ToArgb());
				// A skinned form has no system border.
				Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
				Assert.Contains(form.StateButtons, form.CaptionCanvaAuthorized);
			}
			using (KeyedForm keyed = new KeyedForm { Size = new Size(40, 30) })
			{
				Assert.Equal(Color.Green.ToArgb(), Ui.Paint(keyed).GetPixel(20, 15).ToArgb());
				// Keys match in any case; a skin registered for Object, or for no type, serves every control.
				Assert.IsType<GreenSkin>(SkinBase.Get(keyed, "GREEN"));
				SkinBase.Register(typeof(object), "for objects", new GreenSkin());
				SkinBase.Register(null, "for any type", new GreenSkin());
				Assert.IsType<GreenSkin>(SkinBase.Get(keyed, "for objects"));
				Assert.IsType<GreenSkin>(SkinBase.Get(keyed, "for any type"));
			}

			// A user's close is refused while DisableUserClosing is set; Close() always closes.
			using (PlainForm form = new PlainForm { DisableUserClosing = true })
			{
				form.Show();
				FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
				Ui.Raise(form, "OnFormClosing", closing);
				Assert.True(closing.Cancel);
				form.Close();
				// Close disposes a shown modeless form, so either state counts as closed.
				Assert.True(form.IsDisposed || !form.Visible);
			}

			// The mouse released over the close box closes the form.
			using (PlainForm form = new PlainForm())
			{
				form.Show();
				// Builds the non-client button-up message with the close-box hit code and passes
				// it to the private WmNcLButtonUp by reflection, with no real mouse involved.
				Message up = Message.Create(form.Handle, 0xa2 /*WM_NCLBUTTONUP*/, (IntPtr)20 /*HTCLOSE*/, IntPtr.Zero);
				form.GetType().GetMethod("WmNcLButtonUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { up });
				Assert.True(form.IsDisposed || !form.Visible);
			}
		}

		[Fact]
		public void ImageButtonShowsTheStateOfTheMouseAndClicksOnlyWhenEnabled()
		{
			using (ImageButton button = new ImageButton { MultistateImage = Ui.Strip(new Size(8, 6), Five), SizeMode = ImageButtonSizeMode.AutoSize })
			{
				// Once layout runs, AutoSize takes the size of one state cell, 8 by 6.
				button.PerformLayout();
				Assert.Equal(new Size(8, 6), button.Size);
				Assert.Equal(Color.Red.ToArgb(), Ui.Paint(button).GetPixel(4, 3).ToArgb());
				// Entering shows Lime, and the press after it shows Yellow.
				Ui.Raise(button, "OnMouseEnter", EventArgs.Empty);
				Assert.Equal(Color.Lime.ToArgb(), Ui.Paint(button).GetPixel(4, 3).ToArgb());
				Ui.Down(button, 4, 3);
				Assert.Equal(Color.Yellow.ToArgb(), Ui.Paint(button).GetPixel(4, 3).ToArgb());
				Ui.Up(button, 4, 3);
				int clicks = 0;
				button.Click += (s, e) => clicks++;
				// The first click counts; after Enabled is set to false, the same call raises no
				// Click, so clicks stays 1.
				Ui.Raise(button, "OnClick", EventArgs.Empty);
				button.Enabled = false;
				Ui.Raise(button, "OnClick", EventArgs.Empty);
				Assert.Equal(1, clicks);
				Assert.Equal(Color.Gray.ToArgb(), Ui.Paint(button).GetPixel(4, 3).ToArgb());

				// Focused, with the mouse away, it shows its focused state.
				button.Enabled = true;
				Ui.Raise(button, "OnMouseLeave", EventArgs.Empty);
				using (Form form = new Form())
				{
					form.Controls.Add(button);
					form.Show();
					button.Focus();
					Assert.True(button.Focused);
					Assert.Equal(Color.Blue.ToArgb(), Ui.Paint(button).GetPixel(4, 3).ToArgb());
					// Disposing a form disposes its child controls, so the button is taken off
					// first and left to its own using.
					form.Controls.Remove(button);
				}
			}
		}

		[Fact]
		public void RegistrySettingsAreKeptInMonosRegistry()
		{
			// Each setting is written and then read back.
			RegistrySettings.SearchEngineOptin = true;
			Assert.True(RegistrySettings.SearchEngineOptin);
			RegistrySettings.SearchEngineOptin = false;
			Assert.False(RegistrySettings.SearchEngineOptin);

			RegistrySettings.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
			Assert.Equal("fr-FR", RegistrySettings.CurrentCulture.Name);

			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Ixdario"))
				key.SetValue("BagKey", "0123456789abcdefghijklmnopqrstuvwxyz");
			// The stored value has 36 characters, and BagKey returns only the first 24.
			Assert.Equal("0123456789abcdefghijklmn", RegistrySettings.BagKey);

			// Turning RunOnStartup on writes a Run key value whose command ends with /warmup;
			// turning it off clears the flag again.
			RegistrySettings.RunOnStartup = true;
			Assert.True(RegistrySettings.RunOnStartup);
			using (RegistryKey run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
				Assert.EndsWith(" /warmup", (string)run.GetValue("IMBooster"));
			RegistrySettings.RunOnStartup = false;
			Assert.False(RegistrySettings.RunOnStartup);

			// Setting RunOnce also sets AutoUpdating; once AutoUpdating and RunOnce have each been
			// read, AutoUpdating reads false, so the order of these asserts matters.
			RegistrySettings.RunOnce = "setup.exe";
			Assert.True(RegistrySettings.AutoUpdating);
			Assert.Equal("setup.exe", RegistrySettings.RunOnce);
			Assert.False(RegistrySettings.AutoUpdating);
			Assert.Equal(Guid.Empty, RegistrySettings.AppInstanceUid);

			// Removes the values this test created, so later runs start without them.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Ixdario"))
			{
				key.DeleteValue("BagKey");
				key.DeleteValue("CurrentLcid");
			}
		}

		[Fact]
		public void WebcamCaptureBoxFindsNoDriverHere()
		{
			using (Form form = new Form())
			using (WebcamCaptureBox box = new WebcamCaptureBox { Size = new Size(64, 48) })
			{
				form.Controls.Add(box);
				form.Show();
				// With no capture driver, every description is null, creating and starting a
				// capture both return false, and DestroyCapture still returns when no capture
				// exists.
				Assert.All(box.DriverDescriptions, d => Assert.Null(d));
				Assert.False(box.CreateCapture(0));
				Assert.False(box.CaptureCreated);
				Assert.False(box.StartCapture(System.IO.Path.GetTempFileName()));
				box.DestroyCapture();
			}
		}

		[Fact]
		public void FloatingFormLeavesItsParentAndNoFlickerPanelRoundsItsCorners()
		{
			using (Form form = new Form())
			using (FloatingForm floating = new FloatingForm { Size = new Size(30, 20), Visible = false })
			{
				// Although it was added to the form's Controls, once shown the floating form has
				// no Parent and is visible on its own.
				form.Controls.Add(floating);
				form.Show();
				floating.Show();
				Assert.Null(floating.Parent);
				Assert.True(floating.Visible);
			}

			using (NoFlickerPanel panel = new NoFlickerPanel { CornerSquare = 10, Size = new Size(40, 30), BorderColor = Color.Red, Borders = true })
			{
				// CornerSquare 10 cuts the corners out of the Region: (0,0) is outside it and the
				// centre (20,15) is inside.
				Assert.False(panel.Region.IsVisible(0, 0));
				Assert.True(panel.Region.IsVisible(20, 15));
				Bitmap painted = Ui.Paint(panel);
				Color border = painted.GetPixel(20, 0);
				// The check on the top edge is loose: the pixel only needs to be mostly red.
				Assert.True(border.R > 200 && border.G < 100, border.ToString());
				panel.Borders = false;
				// Without borders, the same pixel shows the White background.
				Assert.Equal(Color.White.ToArgb(), Ui.Paint(panel).GetPixel(20, 0).ToArgb());
			}
		}

		[Fact]
		public void BuddyCheckBoxListListsTheMessengerIdentitiesOfTheBuddies()
		{
			Member me = new Member { Uid = Guid.NewGuid() };
			Member known = new Member { Uid = Guid.NewGuid() };
			known.Identities.Add(new Identity(NetworkType.MSN, "known@x") { FriendlyName = "Known" });
			known.Identities.Add(new Identity(NetworkType.GoogleTalk, "known@g"));
			Member stranger = new Member();
			stranger.Identities.Add(new Identity(NetworkType.Yahoo, "stranger@y") { FriendlyName = "Stranger" });
			me.Buddies.Add(known.Identities.AllIdentities[0], known);
			me.Buddies.Add(stranger.Identities.AllIdentities[0], stranger);

			using (BuddyCheckBoxList list = new BuddyCheckBoxList { SelectionMode = SelectionMode.MultiSimple })
			{
				// Each buddy shows as its friendly name, followed by the address of the identity
				// it was added under in brackets.
				list.Member = me;
				Assert.Equal(new[] { "Known (known@x)", "Stranger (stranger@y)" }, list.Items.Cast<object>().Select(i => i.ToString()));
				// Buddies already on the service are never selected.
				list.SetAllSelected(true);
				// known was given a Uid and stranger was not; SetAllSelected(true) still leaves
				// known unselected.
				Assert.False(list.GetSelected(0));
				Assert.True(list.GetSelected(1));
			}
		}

		public class TitledPlugin : PluginBase
		{
			public TitledPlugin() { DisplayInfo = new PluginDisplayInfo { Description = "Smileys" }; }
		}

		public class TitledControl : PluginControl
		{
			/// <summary>
			/// Exposes the protected SetTextByComposite and RequestControlButton so the test can
			/// call them.
			/// </summary>
			public void Show(Composite c) { SetTextByComposite(c); }
			public void Request(MultistateCanva b) { RequestControlButton(b); }
		}

		[Fact]
		public void PluginControlTitlesItselfFromItsPluginAndTheComposite()
		{
			using (TitledControl control = new TitledControl { Plugin = new TitledPlugin() })
			{
				Asset asset = new Asset { Uid = Guid.NewGuid(), Title = "Red" };
				control.Show(asset);
				// The plugin's description and the composite's title are joined by " - ".
				Assert.Equal("Smileys - Red", control.Text);
				asset.RelationInfo.Filters.Add(new RelationFilter("PlaceHolder", "Default"));
				control.Show(asset);
				// With a PlaceHolder filter of Default in its relation info, the composite adds no
				// title.
				Assert.Equal("Smileys", control.Text);

				MultistateCanva requested = null;
				control.ButtonRequested += (s, e) => requested = e.Button;
				MultistateCanva button = new MultistateCanva();
				control.Request(button);
				// ButtonRequested carries the same button that was passed in.
				Assert.Same(button, requested);
			}
		}
	}
}
