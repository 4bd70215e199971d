/*
 * Shows one news window that loads a page built from the configured NewsUri, the current LCID and
 * the assembly version. DisplayMe either creates the shared Instance or shows the existing one
 * again. The constructor starts navigation, and the window only appears once a page has arrived,
 * through the Navigated handler. Http links to other hosts open in the user's browser, and the
 * check box writes the ShowIxdarioNews setting that CanFirstShow reads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using Ixdario.Workflow;
using Ixdario.Windows.Forms;
using System.Windows.Forms;

namespace Ixdario.Booster
{
	public class ImNewsForm : ExtendedForm
	{
		internal static ImNewsForm Instance = null;
		private static object SyncObj = new object();

		/// <summary>
		/// Set by the first DisplayMe call and never cleared, so CanFirstShow can be true only
		/// until that call.
		/// </summary>
		private static bool ShownOnce = false;

		private IContainer components;
		private WebBrowser webBrowser;
		private ImageButton minimizeButton;
		private ImageButton closeButton;
		private CheckBox showCheckBox;

		protected override bool ShowWithoutActivation
		{
			get
			{
				return true;
			}
		}

		private readonly Uri hostUri;

		public static bool CanFirstShow
		{
			get
			{
				return Properties.Settings.Default.ShowIxdarioNews && (!ShownOnce);
			}
		}

		private ImNewsForm(string uri)
		{
			InitializeComponent();

			hostUri = new Uri(uri);

			// Creates a handle without showing the form, so DisplayMe's IsHandleCreated check sees
			// a live instance; webBrowser_Navigated shows the form later.
			CreateHandle();

			webBrowser.Navigate(hostUri);
		}

		public static void DisplayMe()
		{
			ShownOnce = true;

			if (Instance == null || (!Instance.IsHandleCreated))
			{

				if ((IxdarioContext.Instance.Properties != null) && (!string.IsNullOrEmpty(IxdarioContext.Instance.Properties["NewsUri"])))
				{
					// string.Format puts the LCID into any {0} in the configured value and the
					// version into the appended {1}; the version stays empty if reading it throws.
					string uri = IxdarioContext.Instance.Properties["NewsUri"] + "&v={1}";
					string version = string.Empty;
					try
					{
						version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
					}
					catch
					{
					}

					Instance = new ImNewsForm(string.Format(uri, IxdarioContext.Instance.LCID, version));
				}
			}
			else
			{
				Instance.Show();
			}
		}

		private void showCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.ShowIxdarioNews = showCheckBox.Checked;
			Properties.Settings.Default.Save();
		}

		private void webBrowser_Enter(object sender, EventArgs e)
		{
			if (hostUri != null)
			{
				if (webBrowser.ReadyState == WebBrowserReadyState.Complete)
				{
					webBrowser.Navigate(hostUri.AbsoluteUri);
				}
			}
		}

		private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			Uri dest = e.Url;
			if (dest == null) 
				return;

			// Only an http link to a different host (compared ignoring case) with no target frame
			// is cancelled and handed to the default browser; same-host pages and other schemes
			// stay in the control.
			if (!string.IsNullOrEmpty(dest.Host) && string.Compare(dest.Host, hostUri.Host, true) != 0)
			{
				if (string.Compare("http", dest.Scheme, StringComparison.InvariantCultureIgnoreCase) == 0 && (string.IsNullOrEmpty(e.TargetFrameName)))
				{
					e.Cancel = true;
					Process.Start(dest.ToString());
				}
			}
		}

		private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{
			Show();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ImNewsForm));
			this.webBrowser = new WebBrowser();
			this.minimizeButton = new ImageButton();
			this.closeButton = new ImageButton();
			this.showCheckBox = new CheckBox();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.MinimumSize = new Size(26, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ScriptErrorsSuppressed = true;
			this.webBrowser.ScrollBarsEnabled = false;
			this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
			this.webBrowser.Navigated += new WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
			// 
			// minimizeButton
			// 
			this.minimizeButton.BackColor = Color.Transparent;
			this.minimizeButton.ForeGradientColor = Color.Empty;
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.Name = "minimizeButton";
			this.minimizeButton.SizeMode = ImageButtonSizeMode.Normal;
			// 
			// closeButton
			// 
			this.closeButton.BackColor = Color.Transparent;
			this.closeButton.ForeGradientColor = Color.Empty;
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.SizeMode = ImageButtonSizeMode.Normal;
			// 
			// showCheckBox
			// 
			resources.ApplyResources(this.showCheckBox, "showCheckBox");
			this.showCheckBox.BackColor = Color.Transparent;
			this.showCheckBox.Checked = Properties.Settings.Default.ShowIxdarioNews;
			this.showCheckBox.CheckState = CheckState.Checked;
			this.showCheckBox.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "ShowIxdarioNews", true, DataSourceUpdateMode.OnPropertyChanged));
			this.showCheckBox.Name = "showCheckBox";
			this.showCheckBox.UseVisualStyleBackColor = false;
			this.showCheckBox.CheckedChanged += new EventHandler(this.showCheckBox_CheckedChanged);
			// 
			// ImNewsForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.showCheckBox);
			this.Controls.Add(this.webBrowser);
			this.ForeColor = Color.White;
			this.FormBehaviour = FormBehaviour.Closable | FormBehaviour.Minimizable;
			this.IconSize = new Size(32, 32);
			this.Name = "ImNewsForm";
			this.Enter += new EventHandler(this.webBrowser_Enter);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
