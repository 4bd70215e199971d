/*
 * The program's main window. It registers the skins once, before any skinned form is made; for
 * each conversation window that the messenger opens it docks a RetractedBarForm beside it, whose
 * option menu opens About and News or exits, and closes that bar when the conversation ends. It
 * shows the news at the start when ImNewsForm.CanFirstShow. Closing it ends the program.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.Booster.Skins;
using Ixdario.Windows.Forms;
using Ixdario.Workflow;
using Ixdario.Workflow.Adapters;

namespace Ixdario.Booster
{
	public class MainForm : ExtendedForm
	{
		/// <summary>
		/// Holds one bar per conversation window. OpenBar writes with the indexer, so a second bar
		/// for the same window replaces the earlier entry rather than throwing.
		/// OnConversationClosed removes entries, and UpdateStatus reports how many there are.
		/// </summary>
		private readonly Dictionary<ConversationWindowBase, RetractedBarForm> bars = new Dictionary<ConversationWindowBase, RetractedBarForm>();
		/// <summary>
		/// A single menu that every bar is given. Its handlers act on this form or open shared
		/// windows, so the menu does the same thing from whichever bar it is opened.
		/// </summary>
		private readonly ContextMenuStrip optionMenuStrip;
		private readonly Label statusLabel;

		static MainForm()
		{
			SkinBase.Register(typeof(ExtendedForm), new DefaultFormSkin());
			SkinBase.Register(typeof(ManagementContentForm), new ManagementContentFormSkin());
		}

		public MainForm()
		{
			Text = "IM Booster";
			ForeColor = Color.White;
			FormBehaviour = FormBehaviour.Closable | FormBehaviour.Moveable;
			CaptionHeight = 30;
			ClientSize = new Size(260, 90);
			StartPosition = FormStartPosition.Manual;
			Location = new Point(10, 110);

			statusLabel = new Label { Bounds = new Rectangle(12, 40, 236, 40), BackColor = Color.Transparent };
			Controls.Add(statusLabel);

			// Exit calls Close on this form, not on the bar the menu was opened from.
			optionMenuStrip = new ContextMenuStrip();
			optionMenuStrip.Items.Add("About", null, (s, e) => new AboutForm().Show());
			optionMenuStrip.Items.Add("News", null, (s, e) => ImNewsForm.DisplayMe());
			optionMenuStrip.Items.Add("Exit", null, (s, e) => Close());

			// Handlers are attached before the loop over Conversations. Windows already open get
			// their bars from the loop, and windows opened later get them from the handler.
			InterProcessController.Instance.ConversationOpened += OnConversationOpened;
			InterProcessController.Instance.ConversationClosed += OnConversationClosed;
			foreach (ConversationWindowBase conversation in InterProcessController.Instance.Conversations)
				OpenBar(conversation);
			UpdateStatus();
		}

		/// <summary>The bar docked beside each open conversation window.</summary>
		public IDictionary<ConversationWindowBase, RetractedBarForm> Bars
		{
			get { return bars; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (ImNewsForm.CanFirstShow)
				ImNewsForm.DisplayMe();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			InterProcessController.Instance.ConversationOpened -= OnConversationOpened;
			InterProcessController.Instance.ConversationClosed -= OnConversationClosed;
			// Detaching the handlers first stops new bars from opening during teardown. The loop
			// walks a copy of the values, so a change to bars while a bar closes cannot break it.
			foreach (RetractedBarForm bar in new List<RetractedBarForm>(bars.Values))
				bar.Close();
			base.OnFormClosed(e);
		}

		private void OnConversationOpened(object sender, ConversationEventArgs e)
		{
			// The controller may raise this event on another thread. BeginInvoke posts the same
			// handler to the form's thread, where InvokeRequired is false and OpenBar runs there.
			if (InvokeRequired)
				BeginInvoke(new EventHandler<ConversationEventArgs>(OnConversationOpened), sender, e);
			else
				OpenBar(e.ConversationWindow);
		}

		private void OnConversationClosed(object sender, ConversationEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler<ConversationEventArgs>(OnConversationClosed), sender, e);
				return;
			}
			RetractedBarForm bar;
			// A window that has no bar is skipped, but the status line is still refreshed.
			if (bars.TryGetValue(e.ConversationWindow, out bar))
			{
				bars.Remove(e.ConversationWindow);
				bar.Close();
			}
			UpdateStatus();
		}

		private void OpenBar(ConversationWindowBase conversation)
		{
			RetractedBarForm bar = new RetractedBarForm(conversation);
			bar.OptionMenuStrip = optionMenuStrip;
			// Each bar takes the shared menu before it is shown, so its options work from the
			// start.
			bars[conversation] = bar;
			bar.Show();
			UpdateStatus();
		}

		private void UpdateStatus()
		{
			// With a member titled "Sales" and two bars, the text is "Sales\n2 conversation(s)".
			// With no member signed in, the first line is empty.
			statusLabel.Text = string.Format("{0}\n{1} conversation(s)",
				MemberController.Instance.Member == null ? string.Empty : MemberController.Instance.Member.Title, bars.Count);
		}
	}
}
