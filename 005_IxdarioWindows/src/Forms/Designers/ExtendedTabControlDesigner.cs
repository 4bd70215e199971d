namespace Ixdario.Windows.Forms.Designers
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;

	class ExtendedTabControlDesigner : PageContainerDesigner 
	{
		/// <summary>
		/// This function is called by the framework to associate 
		/// the designer with its component.
		/// </summary>
		/// <param name="component">The <see cref="ExtendedTabControl"/> 
		/// object to be associated. It is checked that it inherits from 
		/// <see cref="ExtendedTabControl"/>.
		/// </param>
		public override void Initialize(IComponent component)
		{
			// Anything that is passed to a designer will always be 
			// a component, so you don't need to check it.
			this.PageContainer = component as ExtendedTabControl;
			
			if(this.PageContainer == null)
			{
				// This is a safeguard, in case the ExtendedTabControlDesigner 
				// is ever used to design something that isn't an 
				// ExtendedTabControl object.
				DisplayError(
					new ArgumentException(
					"Tried to use the ExtendedTabControlDesigner" + 
					" with a class that does not inherit from" + 
					" ExtendedTabControl.","component"));
			}
			else
			{
				// Let the designer much in
				base.Initialize(component);
				
				// Subscribe to the ComponentRemoved event. 
				IComponentChangeService svc = 
					(IComponentChangeService)GetService(
					typeof(IComponentChangeService));
				if (svc != null) 
					svc.ComponentRemoved +=new 
						ComponentEventHandler(ComponentRemoved);
             }
		}

        /// <summary>
        /// Selects the clicked tab at design time.
        /// </summary>
        /// <param name="m">The window message.</param>
		protected override void WndProc(ref Message m)
		{
			try
			{
				ExtendedTabControl tabControl = (ExtendedTabControl)this.PageContainer;
				
				int x = 0, y = 0;
				
				if(tabControl.Created)
				{		
					if(m.HWnd == tabControl.Handle)
					{		
						if(m.Msg == 0x201) // If left mouse button down		
						{			
							IntPtr p = m.LParam;			
							
							x = (p.ToInt32() << 16)	>> 16;	// Save the x and y location			
							y = m.LParam.ToInt32() >> 16; 
									
							int oldIndex = tabControl.SelectedIndex;
					
							for(int i=0;i<this.PageContainer.Controls.Count;i++)
							{
								RectangleF recF = (RectangleF)tabControl.GetTabBounds(i);						
								if(recF.Contains(x,y))
								{							
									this.PageContainer.SelectedIndex = i;							
									RaiseComponentChanging(							
										TypeDescriptor.GetProperties(this.Control)							
										["SelectedIndex"]);							
									RaiseComponentChanged(							
										TypeDescriptor.GetProperties(this.Control)							
										["SelectedIndex"],oldIndex,i);							
									break;						
								}		
							}					
						}					
					}				
				}	
			}
			finally
			{
				base.WndProc(ref m);
			}
		}
	}
}
