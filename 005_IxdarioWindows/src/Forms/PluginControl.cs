/*
 * A UserControl base that displays an attached plugin. It builds its title from the plugin's
 * description and an optional composite. It forwards its form's activation changes to virtual
 * hooks once a handle exists, and lets subclasses ask a host to add a title-bar button through the
 * ButtonRequested event.
 */
namespace Ixdario.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    using Ixdario.Business;
    using Ixdario.Workflow.Plugins;

    public class PluginControl : UserControl
    {
        public PluginControl()
        {
            this.DoubleBuffered = true;
            // Double buffering plus transparent back colour support lets the control paint without
            // flicker over its parent.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Name = "PluginControl";
            this.Size = new Size(238, 200);

            this.ResumeLayout(false);
        }

        private PluginBase plugin;
        /// <summary>
        /// Gets or sets a <see cref="PluginBase"/> assocoiated to this control.
        /// </summary>
        [DefaultValue(null)]
        public virtual PluginBase Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        protected virtual string DefaultTitle
        {
            // Reads Plugin without a null check, so Plugin must be set before this getter runs.
            get
            {
                return (Plugin.DisplayInfo == null) ? string.Empty : Plugin.DisplayInfo.Description;
            }
            // Assignments are ignored; subclasses can override both accessors.
            set { }
        }

        private EventHandler<ButtonRequestedEventArgs> buttonRequested;
        /// <summary>
        /// Occurs when request a custome title bar button.
        /// </summary>
        public virtual event EventHandler<ButtonRequestedEventArgs> ButtonRequested
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { buttonRequested += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { buttonRequested -= value; }
        }

        protected virtual void OnFormDeactivate(object sender, EventArgs e) { }

        protected virtual void OnFormActivated(object sender, EventArgs e) { }

        protected virtual void OnInitialize(EventArgs e) { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            Form f = this.FindForm();
            if (f != null)
            {
                // A recreated handle subscribes once.
                f.Deactivate -= OnFormDeactivate;
                f.Activated -= OnFormActivated;
                f.Deactivate += OnFormDeactivate;
                f.Activated += OnFormActivated;
            }

            // OnInitialize runs after the base handle setup and after any form hookup, including
            // when no form is found.
            this.OnInitialize(e);
        }

        /// <summary>
        /// Example: with DefaultTitle "Orders" and composite title "Draft", Text becomes "Orders -
        /// Draft". A null composite, or one whose relation info contains the filter PlaceHolder
        /// with value Default, shows only DefaultTitle.
        /// </summary>
        protected void SetTextByComposite(Composite composite)
        {
            if (composite != null && !composite.RelationInfo.ContainsFilter("PlaceHolder", "Default"))
            {
                if (!string.IsNullOrEmpty(this.DefaultTitle))
                    this.Text = string.Format("{0} - {1}", this.DefaultTitle, composite.Title);
                else
                    this.Text = composite.Title;
            }
            else
                this.Text = DefaultTitle;
        }

        protected void RequestControlButton(MultistateCanva button)
        {
            // Raised only when at least one handler is subscribed.
            if (this.buttonRequested != null)
                this.buttonRequested(this, new ButtonRequestedEventArgs(button));
        }
    }

}
