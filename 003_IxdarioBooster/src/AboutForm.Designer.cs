using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.Windows.Forms;

namespace Ixdario.Booster
{
        partial class AboutForm
        {
                private IContainer components;
                private ImageButton okButton;
                private Label versionLabel;
                private Label copyrightLabel;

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
                        ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
                        this.okButton = new ImageButton();
                        this.versionLabel = new Label();
                        this.copyrightLabel = new Label();
                        this.SuspendLayout();
                        // 
                        // okButton
                        // 
                        resources.ApplyResources(this.okButton, "okButton");
                        this.okButton.BackColor = Color.Transparent;
                        this.okButton.ForeColor = Color.Black;
                        this.okButton.ForeGradientColor = Color.Empty;
                        this.okButton.MultistateImage = Properties.Resources.OkButton;
                        this.okButton.Name = "okButton";
                        this.okButton.SizeMode = ImageButtonSizeMode.AutoSize;
                        this.okButton.Click += new System.EventHandler(this.okButton_Click);
                        // 
                        // versionLabel
                        // 
                        this.versionLabel.BackColor = Color.Transparent;
                        resources.ApplyResources(this.versionLabel, "versionLabel");
                        this.versionLabel.Name = "versionLabel";
                        // 
                        // copyrightLabel
                        // 
                        this.copyrightLabel.BackColor = Color.Transparent;
                        resources.ApplyResources(this.copyrightLabel, "copyrightLabel");
                        this.copyrightLabel.Name = "copyrightLabel";
                        this.copyrightLabel.MouseClick += new MouseEventHandler(this.copyrightLabel_Click);
                        // 
                        // AboutForm
                        // 
                        resources.ApplyResources(this, "$this");
                        this.AutoScaleMode = AutoScaleMode.Font;
                        this.Controls.Add(this.okButton);
                        this.Controls.Add(this.copyrightLabel);
                        this.Controls.Add(this.versionLabel);
                        this.ForeColor = Color.White;
                        this.FormBehaviour = FormBehaviour.Closable;
                        this.IconSize = new Size(32, 32);
                        this.MaximizeBox = false;
                        this.MinimizeBox = false;
                        this.Name = "AboutForm";
                        this.ShowInTaskbar = false;
                        this.ResumeLayout(false);
                }
        }
}
