/*
 * The window of a plug-in's control, which the conversation bar shows beside itself.
 */
using System.Windows.Forms;
using Ixdario.Windows.Forms;
using Ixdario.Workflow.Plugins;

namespace Ixdario.Booster
{
	public class PluginForm : Form
	{
		public PluginForm()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// The window always takes the plug-in's description as its title. Only a PluginBase whose
		/// Control is not null adds content: the client area first takes the control's size, then
		/// the control is docked to fill it, so the window fits the control.
		/// </summary>
		public void AddPlugin(IPlugin plugin)
		{
			Text = plugin.DisplayInfo.Description;
			PluginBase pluginBase = plugin as PluginBase;
			PluginControl control = pluginBase == null ? null : pluginBase.Control;
			if (control != null)
			{
				ClientSize = control.Size;
				control.Dock = DockStyle.Fill;
				Controls.Add(control);
			}
		}
	}
}
