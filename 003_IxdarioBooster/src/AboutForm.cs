using System;
using System.Reflection;
using System.Windows.Forms;
using Ixdario.Windows.Forms;
using Ixdario.Business;
using Ixdario.Workflow;
using Ixdario.Workflow.Adapters;
using System.Text;

namespace Ixdario.Booster
{
        public partial class AboutForm : ExtendedForm
        {
                public AboutForm()
                {
                        InitializeComponent();
                }
                protected override void OnLoad(EventArgs e)
                {
                        base.OnLoad(e);

                        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
                        Assembly assembly = Assembly.GetExecutingAssembly();

                        AssemblyTitleAttribute assemblyTitle = Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
                        if (assemblyTitle != null)
                        {
                                Text = assemblyTitle.Title;
                        }

                        AssemblyCopyrightAttribute copyright = Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
                        if (copyright != null)
                        {
                                copyrightLabel.Text = copyright.Copyright;
                        }

                        Version version = assembly.GetName().Version;

                        versionLabel.Text = string.Format(resources.GetString("versionLabel.Text"), version.ToString(2), version.ToString());
                }

                private void okButton_Click(object sender, EventArgs e)
                {
                        Close();
                }

                /// <summary>
                /// Reads the controller singletons at the moment of the click and writes one line
                /// per identity and per conversation, followed by the two controllers' ToString
                /// output.
                /// </summary>
                private void Dump()
                {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("Member : {0}", MemberController.Instance.Member.Uid.ToString());
                        sb.AppendLine();

                        foreach (Identity identity in MemberController.Instance.LivingIdentities.AllIdentities)
                        {
                                sb.AppendFormat("Identity : {0} -  {1}", identity.NetworkType, identity.Value);
                                sb.AppendLine();
                        }

                        foreach (ConversationWindowBase conv in InterProcessController.Instance.Conversations)
                        {
                                sb.AppendFormat("Conversation : {0} ", conv.ToString());
                                sb.AppendLine();
                        }

                        sb.Append(NotificationController.Instance.ToString());
                        sb.AppendLine();

                        sb.Append(InterProcessController.Instance.ToString());

                        MessageBox.Show(sb.ToString());
                }

                /// <summary>
                /// Wired to the label's MouseClick, so a click with any mouse button opens the
                /// report.
                /// </summary>
                private void copyrightLabel_Click(object sender, MouseEventArgs e)
                {
                        Dump();
                        
                }
        }
}
