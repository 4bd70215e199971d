namespace Ixdario.Windows.Forms.Designers
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;

	class PageContainerDesigner : ControlDesigner
	{
		/// <summary>
		/// Reference to the associated <see cref="PageContainer"/> 
		/// object.
		/// </summary>
		protected PageContainer PageContainer;

		/// <summary>
		/// This function is called by the framework to associate 
		/// the designer with its component.
		/// </summary>
		/// <param name="component">The <see cref="PageContainer"/> 
		/// object to be associated. It is checked that it inherits from 
		/// <see cref="PageContainer"/>.
		/// </param>
		public override void Initialize(IComponent component)
		{
			// Anything that is passed to a designer will always be 
			// a component, so you don't need to check it.
			PageContainer = component as PageContainer;
			
			if(PageContainer == null)
			{
				// This is a safeguard, in case the PageContainerDesigner 
				// is ever used to design something that isn't an 
				// PageContainer object.
				DisplayError(
					new ArgumentException(
					"Tried to use the PageContainerDesigner" + 
					" with a class that does not inherit from" + 
					" PageContainer.","component"));
			}
			else
			{
				// Let the designer hook in 
				base.Initialize(component);

				// Subscribe to the ComponentRemoved event. 
				IComponentChangeService svc = 
					(IComponentChangeService)GetService(
					typeof(IComponentChangeService));
				if (svc!=null) 
					svc.ComponentRemoved +=new 
						ComponentEventHandler(ComponentRemoved);
			}
		}

		protected override void Dispose(bool disposing)
		{
			IComponentChangeService svc = disposing ? (IComponentChangeService)GetService(typeof(IComponentChangeService)) : null;
			if (svc != null)
				svc.ComponentRemoved -= new ComponentEventHandler(ComponentRemoved);
			base.Dispose(disposing);
		}

		protected DesignerVerbCollection verbs;

		/// <summary>
		/// Override Verbs.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if(verbs == null)
				{
					verbs = new DesignerVerbCollection();
					verbs.Add(
						new DesignerVerb(
						"Add Tab",new EventHandler(AddPage)));
					verbs.Add(
						new DesignerVerb(
						"Remove Tab",new EventHandler(RemovePage)));
				}
				return verbs;
			}
		}

		/// <summary>
		/// Override Double Click action.
		/// </summary>
		public override void DoDefaultAction(){}

		protected void ComponentRemoved(object sender, 
			ComponentEventArgs cea){}

		/// <summary>
		/// Adds a new page.
		/// </summary>
		protected void AddPage(object sender, EventArgs ea)
		{
    		// Access the designer host
			IDesignerHost host =
				(IDesignerHost)GetService
				(typeof(IDesignerHost));

			if(host != null)
			{	
				int selStart = 
					this.PageContainer.SelectedIndex;

				string pageName = GetNewPageName();

				// Create a new page object using the
				// designer host.
				DockedPage page =
					host.CreateComponent
					(typeof(DockedPage),
					pageName) as DockedPage;
				
                //change default page text
                page.Text = pageName;

				// Raise SelectedIndex changing events, before the change.
				RaiseComponentChanging(
					TypeDescriptor.GetProperties(this.Control)
					["SelectedIndex"]);

				// Add the page to the owner container.
				this.PageContainer.Controls.Add(page);
				
				// Change the selected Page to the newly added page.
				this.PageContainer.SelectedPage =
					page;

				RaiseComponentChanged(
					TypeDescriptor.GetProperties(this.Control)
					["SelectedIndex"],selStart,
					this.PageContainer.SelectedIndex);
			}
		}

		/// <summary>
		/// Remove the selected page.
		/// </summary>
		protected void RemovePage(object sender, EventArgs ea)
		{
			// Access the designer host
			IDesignerHost host =
				(IDesignerHost)GetService
				(typeof(IDesignerHost));		

			if(host != null)
			{
				int selStart = 
					this.PageContainer.SelectedIndex;
				if (selStart > -1)
				{
					// Store the selected page
					DockedPage tabPage = this.PageContainer.SelectedPage;

					// Fire the SelectedIndex Changing event, before the change
					RaiseComponentChanging(
						TypeDescriptor.GetProperties(this.Control)
						["SelectedIndex"]);

					// Remove the selected page from the Controls collection
					this.PageContainer.Controls.Remove(tabPage);

					// Destroy the selected page
					host.DestroyComponent(tabPage);

					RaiseComponentChanged(
						TypeDescriptor.GetProperties(this.Control)
						["SelectedIndex"],selStart,0);
				}
			}
		}

		/// <summary>
		/// Provides a new name for creating pages.
		/// </summary>
		protected string GetNewPageName()
		{
			int defaultInt = 1;
			System.Collections.Hashtable hash = 
				new System.Collections.Hashtable
				(this.PageContainer.Controls.Count);

			foreach(System.Windows.Forms.Control c in 
				this.PageContainer.Controls)
				hash[c.Name] = null;

			while(hash.ContainsKey("page"+defaultInt))
				++defaultInt;

			return "page"+defaultInt;
		}	
	}
}
