/*
 * Builds a narrow tool bar window for one conversation window: a vertical strip of plugin buttons
 * in the middle and a strip of option buttons at the bottom. The constructor creates the buttons,
 * lays out both strips and then registers the bar's window handle with the conversation window;
 * closing registers it again with no flags. Clicking a plugin button either invokes the plugin or
 * shows that plugin's PluginForm beside the bar, level with the button. Plugin forms are cached
 * per plugin and rebuilt whenever the cached form has been disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using Ixdario.Booster.Properties;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.Adapters;
using Ixdario.Workflow.Plugins;
using Ixdario.Business;
using Ixdario.Services;

namespace Ixdario.Booster
{
	#region RetractedBarForm

	public class RetractedBarForm : ExtendedForm, IToolBarInterface
	{
		#region Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip buttonsToolTip;
		private ToolStripCanva pluginToolStripC;
		private ToolStripCanva optionToolStripC;
		private ConversationWindowBase conversationWnd;
		private System.Windows.Forms.ContextMenuStrip optionMenuStrip;
		/// <summary>
		/// Holds a form only for plugins without NoControl; entries are added in AddPlugin and
		/// replaced in GetPluginForm, and Dispose disposes every value because these forms are not
		/// in the components container.
		/// </summary>
		private Dictionary<IPlugin, PluginForm> pluginFormsRegistered;

		// For thread-safe creation of plugin forms
		private bool creatingForms = false;
		/// <summary>
		/// Both flags are guarded by lock(this) in CreatePluginForms; once formsCreated is true,
		/// later calls skip the creation loop.
		/// </summary>
		private bool formsCreated = false;

		#endregion

		#region Construction/Destruction

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			// Plugin forms are created outside InitializeComponent, so disposing components does
			// not reach them and they must be disposed here.
			if(disposing && pluginFormsRegistered != null)
				foreach (PluginForm pluginForm in pluginFormsRegistered.Values)
					pluginForm.Dispose();
			base.Dispose(disposing);
		}		
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetractedBarForm));
			this.buttonsToolTip = new System.Windows.Forms.ToolTip(components);
			this.pluginToolStripC = new ToolStripCanva(components);
			this.optionToolStripC = new ToolStripCanva(components);
			this.SuspendLayout();
			// 
			// buttonsToolTip
			// 
			this.buttonsToolTip.AutoPopDelay = 5000;
			this.buttonsToolTip.InitialDelay = 1000;
			this.buttonsToolTip.ReshowDelay = 500;
			this.buttonsToolTip.ShowAlways = true;
			this.buttonsToolTip.UseAnimation = false;
			this.buttonsToolTip.UseFading = false;

			//
			// pluginToolStripC
			//
			this.pluginToolStripC.Anchor = AnchorStyles.None;
			this.pluginToolStripC.Checked = false;
			this.pluginToolStripC.Enabled = true;
			this.pluginToolStripC.Interspace = 5;
			this.pluginToolStripC.Key = null;
			this.pluginToolStripC.Location = new System.Drawing.Point(5, 100);
			this.pluginToolStripC.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.pluginToolStripC.Owner = this;
			this.pluginToolStripC.Size = new System.Drawing.Size(24, 71);
			this.pluginToolStripC.Tag = null;
			this.pluginToolStripC.ToolTip = this.buttonsToolTip;
			this.pluginToolStripC.ToolTipText = null;
			this.pluginToolStripC.Visible = true;
			
			//
			// optionToolStripC
			//
			this.optionToolStripC.Anchor = AnchorStyles.None;
			this.optionToolStripC.Checked = false;
			this.optionToolStripC.Enabled = true;
			this.optionToolStripC.Interspace = 3;
			this.optionToolStripC.Key = null;
			this.optionToolStripC.Location = new System.Drawing.Point(5, 352);
			this.optionToolStripC.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.optionToolStripC.Owner = this;
			this.optionToolStripC.Size = new System.Drawing.Size(24, 24);
			this.optionToolStripC.Tag = null;
			this.optionToolStripC.ToolTip = this.buttonsToolTip;
			this.optionToolStripC.ToolTipText = null;
			this.optionToolStripC.Visible = true;
			
			//
			// RetractedBarForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(34, 380);
			this.DisableUserClosing = true;
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IconAlignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.IconSize = new System.Drawing.Size(20, 20);
			this.MinimumSize = new System.Drawing.Size(30, 30);
			this.Name = "RetractedBarForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TitleDirection = Direction.Horizontal;
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// The order matters: buttons must exist before ResetCanvasLocation measures the strips,
		/// and SizeChanged is hooked only after that first layout.
		/// </summary>
		public RetractedBarForm(ConversationWindowBase cw)
		{
			InitializeComponent();
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			conversationWnd = cw;
			conversationWnd.UserData = this;

			// InviteFile and Plugins are always requested; MoveToForeground is added only for a
			// tabbed conversation window.
			RegisterWindowFlags flags = RegisterWindowFlags.InviteFile | RegisterWindowFlags.Plugins;
			if (conversationWnd.IsTabbed)
				flags |= RegisterWindowFlags.MoveToForeground;

			InitializePluginButtons(ConversationWindow.Plugins);
			InitializeOptionButtons();

			ResetCanvasLocation();

			this.SizeChanged += new System.EventHandler(this.RetractedBarForm_SizeChanged);
			// Reading Handle forces the window handle to be created if it does not exist yet.
			conversationWnd.RegisterWindow(this.Handle, flags);
		}
		
		protected override void OnClosed(System.EventArgs e)
		{
			// Registering with None undoes the registration made in the constructor.
			conversationWnd.RegisterWindow(this.Handle, RegisterWindowFlags.None);
			base.OnClosed(e);
		}

		protected override void OnActivated(System.EventArgs e)
		{
			base.OnActivated(e);
			// If the conversation window is no longer a valid window, its adapter is disposed and
			// the bar closes itself.
			if (!conversationWnd.IsWindow)
			{
				conversationWnd.Dispose();
				Close();
			}
		}
		#endregion


		#region Properties

		public Ixdario.Workflow.Adapters.ConversationWindowBase ConversationWindow
		{
			get { return conversationWnd; }
		}

		public ContextMenuStrip OptionMenuStrip
		{
			get{ return optionMenuStrip; }
			set{ optionMenuStrip = value; }
		}

		protected override CreateParams CreateParams 
		{
			[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
			get 
			{
				const int WS_EX_TOOLWINDOW = 0x00000080;
				CreateParams cp = base.CreateParams;
				// WS_EX_TOOLWINDOW gives a tool window, which Windows keeps out of the taskbar and
				// the Alt+Tab list.
				cp.ExStyle = (cp.ExStyle | WS_EX_TOOLWINDOW);
				return cp;
			}
		}
		
		protected override bool ShowWithoutActivation
		{
			get 
			{
				// Showing the bar does not take focus away from the active window.
				return true;
			}
		}


		#endregion

		private void InitializePluginButtons( IList<IPlugin> plugins )
		{
			// The dictionary is created here, so it must run before any AddPlugin call.
			this.pluginFormsRegistered = new Dictionary<IPlugin, PluginForm>();
			this.pluginToolStripC.SuspendLayout();
			// Only plugins whose CanInvoke is true get a button.
			foreach ( IPlugin plugin in ConversationWindow.Plugins )
				if ( plugin.CanInvoke )
					AddPlugin( plugin );
			this.pluginToolStripC.ResumeLayout();
		}

		private void InitializeOptionButtons()
		{
			this.optionToolStripC.SuspendLayout();
			AddOptionButton( Resources.MoreToolBarButton, Resources.MoreToolBarButton_Tooltip, new MouseEventHandler(MoreToolBarButton_MouseUp) );
			AddOptionButton( Resources.HelpToolbarButton, Resources.HelpButton_Tooltip, new MouseEventHandler(HelpButton_MouseUp) );
			AddOptionButton( Resources.OptionToolbarButton, Resources.OptionButton_Tooltip, new MouseEventHandler(OptionButton_MouseUp) );
			this.optionToolStripC.ResumeLayout();
		}

		private void AddOptionButton( Image image, string tooltip, MouseEventHandler mouseUpHandler )
		{
			MultistateCanva sc = new MultistateCanva( components );
			sc.IconStateImage = image;
			sc.MouseUp += mouseUpHandler;
			// The image is treated as five frames of equal width, so the button is one frame wide:
			// a 120 pixel wide image gives a 24 pixel button.
			sc.Size = new Size(image.Width/5, image.Height);
			sc.ToolTipText = tooltip;
			this.optionToolStripC.Children.Add(sc);
		}
		
		private void AddPlugin(IPlugin plugin)
		{
			// BarNotVisible plugins get neither a button nor a form.
			if ((plugin.Behaviour & PluginBehaviour.BarNotVisible) != PluginBehaviour.BarNotVisible)
			{
				MultistateCanva pluginCanva = new MultistateCanva(components);
				pluginCanva.Tag = plugin;
				pluginCanva.ToolTipText = plugin.DisplayInfo.Description;
				pluginCanva.MouseUp += new MouseEventHandler(this.PluginButton_MouseUp);
				pluginCanva.IconStateImage = plugin.DisplayInfo.ToolBarButtonImage;
				pluginCanva.Size = new Size(pluginCanva.IconStateImage.Width/5, pluginCanva.IconStateImage.Height);
				pluginCanva.Enabled = plugin.Enabled;

				this.pluginToolStripC.Children.Add(pluginCanva);

				plugin.EnabledChanged += new EventHandler(this.PluginButton_EnabledChanged);
				// NoControl plugins keep their button but get no form and no
				// ControlShowingRequested handler; the ContainsKey check keeps one form per
				// plugin.
				if ((plugin.Behaviour & PluginBehaviour.NoControl) != PluginBehaviour.NoControl)
				{
					if (!this.pluginFormsRegistered.ContainsKey(plugin))
						pluginFormsRegistered.Add( plugin, CreatePluginForm(plugin) );
					plugin.ControlShowingRequested += new EventHandler(this.PluginButton_ControlShowingRequested);
				}
			}
		}

		/// <summary>
		/// Invoke the plugin or show the plugin.
		/// </summary>
		/// <param name="plugin">
		/// The plugin instance.
		/// </param>
		private void ShowPlugin(IPlugin plugin, int yOffset)
		{
			// yOffset is the button's Y inside the bar, added to the bar's screen Y so that the
			// form opens level with the button.
			if ((plugin.Behaviour & PluginBehaviour.NoControl) == PluginBehaviour.NoControl)
				plugin.Invoke();
			else
			{
				PluginForm pluginForm = GetPluginForm(plugin);
				pluginForm.Location = GetPluginFormLocation( pluginForm, this.Location.Y + yOffset );
				pluginForm.Show();
			}
		}

		private PluginForm CreatePluginForm(IPlugin plugin)
		{
			PluginForm pluginForm = new PluginForm();
			pluginForm.AddPlugin(plugin);
			// Forces the form's handle and child controls to be created before it is first shown.
			pluginForm.CreateControl();
			return pluginForm;
		}

		/// <summary>
		/// Missing entries are created and stored, and disposed forms are replaced; a null entry is
		/// returned unchanged.
		/// </summary>
		private PluginForm GetPluginForm(IPlugin plugin)
		{
			PluginForm pluginForm;
			if (!this.pluginFormsRegistered.ContainsKey(plugin))
			{
				pluginForm = CreatePluginForm(plugin);
				this.pluginFormsRegistered.Add(plugin, pluginForm);	
			}
			else
			{
				pluginForm = this.pluginFormsRegistered[plugin];
				if(pluginForm != null && pluginForm.IsDisposed)
				{
					pluginForm = CreatePluginForm(plugin);
					this.pluginFormsRegistered[plugin] = pluginForm;
				}
			}
			return pluginForm;
		}

		private Point GetPluginFormLocation( Form pluginForm, int yScreen )
		{
			// FindForm on a form returns that form itself, so the position is computed relative to
			// this bar.
			Form conversationWindowForm = FindForm();
			int x = conversationWindowForm.Left - pluginForm.Width;
			// Example: bar Left 100, plugin form width 300 gives x = -200; with a working area
			// starting at 0, the form moves to the bar's right edge instead.
			if (x < Screen.GetWorkingArea(this).Left)
				x = conversationWindowForm.Left + conversationWindowForm.Width;
			return new Point(x, yScreen);
		}


		private Canva GetPluginButton( IPlugin plugin )
		{
			// Linear search over the plugin strip only; returns null when no button carries this
			// plugin in its Tag.
			foreach ( Canva sc in this.pluginToolStripC.Children ) 
				if (sc.Tag.Equals(plugin))
					return sc;
			return null;
		}


		private void ResetCanvasLocation()
		{
			// Place l'OptionToolBar en bas.
			int yOptionToolStripC = (this.Height - (this.optionToolStripC.Height + 4));
			// Example: height 380 and option strip height 24 give y = 352, four pixels above the
			// bottom.
			this.optionToolStripC.Location = new Point(this.optionToolStripC.Location.X, yOptionToolStripC);

			// Place le PluginToolStrip au centre de l'espace restant.
			int yPluginToolStripC = (this.optionToolStripC.Top - this.pluginToolStripC.Height) / 2;
			// Example: option strip top 352 and plugin strip height 71 give (352 - 71) / 2 = 140.
			this.pluginToolStripC.Location = new Point(this.pluginToolStripC.Location.X, yPluginToolStripC);


		}


		public void CreatePluginForms()
		{
			lock( this )
			{
				// Iterates over a copy of the keys because the loop assigns into the dictionary.
				if (creatingForms == false && formsCreated == false )
				{
					// Déclenche la création des formulaires apr défaut.
					foreach (IPlugin registeredPlugin in new List<IPlugin>(this.pluginFormsRegistered.Keys))
						this.pluginFormsRegistered[registeredPlugin] = GetPluginForm(registeredPlugin);
                    
					creatingForms = true;
				}
				creatingForms = false;
				formsCreated = true;
			}
		}

		private void RetractedBarForm_SizeChanged(object sender, System.EventArgs e)
		{
			ResetCanvasLocation();
		}

		/// <summary>
		/// Keeps the button's Enabled state in step with the plugin; sender must be the IPlugin.
		/// </summary>
		private void PluginButton_EnabledChanged(object sender, System.EventArgs e)
		{
			IPlugin plugin = (IPlugin)sender;
			Canva pluginCanva = GetPluginButton(plugin);
			if (pluginCanva != null) 
				pluginCanva.Enabled = plugin.Enabled;
		}
		
		private void PluginButton_ControlShowingRequested(object sender, System.EventArgs e)
		{
			// Plugin events can arrive after the bar is torn down, so nothing is shown then.
			if (!(this.Disposing || this.IsDisposed))
			{
				IPlugin plugin = (IPlugin)sender;
				// The conversation window is activated before the plugin form is positioned and
				// shown.
				plugin.ConversationWindow.Activate();
				ShowPlugin(plugin, GetPluginButton(plugin).BoundsToOwner.Y);
			}
		}

		private void PluginButton_MouseUp(object sender, MouseEventArgs e)
		{
			Canva pluginCanva = sender as Canva;
			// Tag holds the plugin set in AddPlugin.
			IPlugin plugin = pluginCanva.Tag as IPlugin;
			ShowPlugin(plugin, pluginCanva.BoundsToOwner.Y);
		}

		private void OptionButton_MouseUp(object sender, MouseEventArgs e)
		{
			// The menu opens at the click point converted to screen coordinates; nothing happens
			// if no menu has been assigned.
			if( optionMenuStrip != null )
				optionMenuStrip.Show( this.PointToScreen(e.Location) );
		}

		private void NewsButton_MouseUp(object sender, MouseEventArgs e)
		{
			ImNewsForm.DisplayMe();
		}

		private void HelpButton_MouseUp(object sender, MouseEventArgs e)
		{
			IxdarioContext.Instance.LaunchMemberWebPage("HelpUri", Application.CurrentCulture.LCID);
		}

		private void MoreToolBarButton_MouseUp(object sender, MouseEventArgs e)
		{
			ServicesManager.Instance.ManagementContentForm.Show();
			ServicesManager.Instance.ManagementContentForm.Activate();
			// Tells the shared management form which conversation window it was opened for.
			ServicesManager.Instance.ManagementContentForm.ConversationWindowActivate = this.ConversationWindow;
		}

		private void ExpandButton_MouseUp(object sender, MouseEventArgs e)
		{
			// Raises Toogle asking for the expanded bar for the same conversation window.
			OnToogle(new ToogleEventArgs(ToolBarBehaviour.Expanded, this.ConversationWindow));
		}

		#region Event Handlers

		/// <summary>
		/// The Toggle event. Occurs when the toolbar form is changed from retracted to open.
		/// </summary>
		public event System.EventHandler<ToogleEventArgs> Toogle;
		private void OnToogle(ToogleEventArgs e)
		{ 
			// Raised only when at least one handler is attached.
			if (Toogle != null)
				Toogle(this, e);
		}

		#endregion

		#region IToolBarInterface Membres

		public ToolBarBehaviour Behaviour
		{
			get
			{
				// This bar always reports the retracted state.
				return ToolBarBehaviour.Retracted;
			}
		}


		void IToolBarInterface.Close()
		{
			// Goes through Form.Close, so OnClosed also unregisters the window handle.
			this.Close();
		}
		#endregion
	}
	#endregion

}
