/*
 * Shows the member's content from the service, a tab for each of the member's sets, for the
 * conversation window the bar opened it from. ManagementContentFormSkin draws it.
 */
using System.Drawing;
using Ixdario.Business;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.Adapters;

namespace Ixdario.Booster
{
	public class ManagementContentForm : ExtendedForm
	{
		private readonly CompositeTabControl tabs;
		private ConversationWindowBase conversationWindow;

		public ManagementContentForm()
		{
			Text = "My content";
			ForeColor = Color.White;
			FormBehaviour = FormBehaviour.Closable | FormBehaviour.Moveable;
			CaptionHeight = 30;
			ClientSize = new Size(420, 320);

			tabs = new CompositeTabControl { Bounds = new Rectangle(10, 40, 400, 270), ItemTemplate = new CompositeListViewItemTemplate() };
			Controls.Add(tabs);

			Member member = MemberController.Instance.Member;
			if (member != null)
			{
				CatalogDataSource.Instance.LoadChildren(member);
				foreach (Composite set in member.Children)
					tabs.AddTab(set, null, true);
				if (tabs.TabCount > 0)
					tabs.SetSelectedTab(0, true);
			}
		}

		public CompositeTabControl Tabs
		{
			get { return tabs; }
		}

		/// <summary>The conversation window whose content is managed here.</summary>
		public ConversationWindowBase ConversationWindowActivate
		{
			get { return conversationWindow; }
			set
			{
				conversationWindow = value;
				Text = value == null ? "My content" : "My content - " + value;
			}
		}
	}
}
