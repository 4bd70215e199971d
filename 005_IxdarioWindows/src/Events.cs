/*
 * Event argument types passed between forms and their handlers. Most expose public fields that
 * start empty and are read or filled in by the code handling the event.
 */
namespace Ixdario.Windows
{
    using System;
    using System.Globalization;


	/// <summary>
	/// ResultCulture starts null until assigned.
	/// </summary>
	public class CultureEventArgs : EventArgs
	{
		public CultureInfo ResultCulture;


		public CultureEventArgs()
		{
		}
	}

    public class UpdateEventArgs : EventArgs
    {
        public Uri SetupUri;
        public Uri InfoUri;


        /// <summary>
        /// A null or empty string leaves its Uri null, while a non-empty string that is not a valid
        /// absolute URI makes the Uri constructor throw.
        /// </summary>
        public UpdateEventArgs(string setupUri, string infoUri)
        {
            if (string.IsNullOrEmpty(setupUri) == false)
            {
                this.SetupUri = new Uri(setupUri);
            }

            if (string.IsNullOrEmpty(infoUri) == false)
            {
                this.InfoUri = new Uri(infoUri);
            }
        }
    }

	public class LoginEventArgs : EventArgs
	{
		public Business.Identity Identity;
        public bool Close;


		public LoginEventArgs()
		{
		}
	}

	/// <summary>
	/// The Composite stays settable after construction.
	/// </summary>
	public class CompositeEventArgs : EventArgs
	{
        private Business.Composite composite;

        public Business.Composite Composite
		{
            get { return this.composite; }
            set { this.composite = value; }
		}


        public CompositeEventArgs(Business.Composite obj)
		{
            this.composite = obj;
		}
	}

    public class CompositeMapEventArgs : EventArgs
    {
        public Business.Composite Child;
        public Business.Composite Parent;


        public CompositeMapEventArgs()
        {
        }

        public CompositeMapEventArgs(Business.Composite child, Business.Composite parent)
        {
            this.Child = child;
            this.Parent = parent;
        }
    }

    /// <summary>
    /// Inherits Cancel, so handlers can veto the tab selection.
    /// </summary>
    public class SelectedTabEventArgs : System.ComponentModel.CancelEventArgs
    {
        public Business.Composite Composite;

        public SelectedTabEventArgs(Business.Composite composite)
        {
            this.Composite = composite;
        }
    }
}
