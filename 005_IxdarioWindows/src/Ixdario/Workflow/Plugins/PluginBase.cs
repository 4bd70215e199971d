/*
 * The base of the add-on's plug-ins: what the toolbar shows of a plug-in.
 */
using System.Drawing;

namespace Ixdario.Workflow.Plugins
{
    public class PluginDisplayInfo
    {
        private string description;
        private Image toolBarButtonImage;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>The toolbar button, a strip of five states side by side.</summary>
        public Image ToolBarButtonImage
        {
            get { return toolBarButtonImage; }
            set { toolBarButtonImage = value; }
        }
    }

    public abstract partial class PluginBase
    {
        private PluginDisplayInfo displayInfo;

        public PluginDisplayInfo DisplayInfo
        {
            get { return displayInfo; }
            protected set { displayInfo = value; }
        }
    }
}
