/*
 * A panel that holds DockedPage children and makes only the selected one visible. Selection is
 * kept as selectedIndex plus selectedPage. Both setters clamp or check the selection, update child
 * visibility, run layout and raise SelectedPageChanged. Adding the first page selects it, and
 * removing a page reselects through SelectedIndex. A custom control collection rejects every child
 * that is not a DockedPage, which the casts in this class rely on.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Ixdario.Windows.Forms
{
    [Designer(typeof(Designers.PageContainerDesigner))]
    public class PageContainer : NoFlickerPanel
    {
        protected const int DEFAULT_VALUE_SELECTED_INDEX = -1;
        protected const string DEFAULT_VALUE_TEXT = "";
        /// <summary>
        /// -1 while there are no pages; otherwise the index of selectedPage in Controls.
        /// </summary>
        private int selectedIndex;
        private DockedPage selectedPage;
        
        public event EventHandler SelectedPageChanged;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(DEFAULT_VALUE_TEXT)]
        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            // Text is always empty: the setter ignores the value it receives.
            set { base.Text = DEFAULT_VALUE_TEXT;}
        }

        [DefaultValue(null)]
        public DockedPage SelectedPage
        {
            get
            {
                // Read from Controls by index rather than from selectedPage, so the getter gives
                // null when the index is out of range.
                if (selectedIndex >= 0 && selectedIndex < Controls.Count)
                {
                    return Controls[selectedIndex] as DockedPage;
                }
                return null;
            }
            set
            {
                // Null is accepted only when there are no pages, and then nothing changes.
                if (value == null && Controls.Count > 0)
                {
                    throw new ArgumentNullException("value", "Tried to set the SelectedTab property to a null value.");
                }
                else if (value != null && !Controls.Contains(value))
                {
                    throw new ArgumentException("Tried to set the SelectedTab property to a ExtendedTabPage that has not been added to this ExtendedTabControl.");
                }

                if (Controls.Count > 0)
                {
                    selectedIndex = Controls.IndexOf(value);
                    selectedPage = value;

                    for (int i = 0; i < Controls.Count; i++)
                    {
                        Controls[i].Visible = (selectedPage == Controls[i]);
                    }

                    PerformLayout();

                    // Raised on every set while pages exist, even when the same page is set again.
                    OnSelectedPageChanged(EventArgs.Empty);
                }
            }
        }
        
        [DefaultValue(DEFAULT_VALUE_SELECTED_INDEX)]
        public virtual int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                int oldSelectedIndex = selectedIndex;
                // Clamps instead of throwing. With 3 pages, 7 becomes 2 and -4 becomes 0; with no
                // pages the index is always -1.
                if (Controls.Count <= 0)
                {
                    selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
                }
                else if (value < 0)
                {
                    selectedIndex = 0;
                }
                else if (value >= Controls.Count)
                {
                    selectedIndex = Controls.Count - 1;
                }
                else
                {
                    selectedIndex = value;
                }
                if (Controls.Count > 0)
                {
                    // The cast relies on PageContainerControlCollection admitting only DockedPage
                    // children.
                    selectedPage = (DockedPage)Controls[selectedIndex];

                    // Update all the tabs to make sure the correct one is displayed
                    for (int i = 0; i < Controls.Count; i++)
                    {
                        Controls[i].Visible = (selectedPage == Controls[i]);
                    }

                    PerformLayout();

                    OnSelectedPageChanged(EventArgs.Empty);
                }
                else
                {
                    selectedPage = null;
                }
                // Invalidate runs only when the index actually changed, but the event above is
                // raised either way.
                if (selectedIndex != oldSelectedIndex)
                {
                    Invalidate();
                }
            }
        }
        
        public PageContainer()
            : base()
        {
            selectedIndex = DEFAULT_VALUE_SELECTED_INDEX;
            this.Text = DEFAULT_VALUE_TEXT;
        }

        protected virtual void OnSelectedPageChanged(EventArgs e)
        {
            if (SelectedPageChanged != null)
            {
                SelectedPageChanged(this, e);
            }
        }
                
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Visibility is set again after the base layout, so only the selected page is shown.
            for (int i = 0; i < Controls.Count; i++)
            {
                Controls[i].Visible = (selectedPage == Controls[i]);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Only the first page added becomes selected; later pages keep the current selection.
            if (selectedIndex < 0)
            {
                SelectedIndex = 0;
            }
            PerformLayout();
            Invalidate();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // Runs after the base removal, so Controls no longer holds the page. Example: with
            // pages A, B, C and C selected at 2, removing C sets 2, which clamps to 1 (B).
            // Removing A while B is selected gives IndexOf(B) = 0.
            base.OnControlRemoved(e);
            // The selected page keeps its selection wherever it moved; when it is the one removed, the page now at its index is shown.
            SelectedIndex = e.Control == selectedPage ? selectedIndex : Controls.IndexOf(selectedPage);
        }

        protected override ControlCollection CreateControlsInstance()
        {
            // Replaces the standard collection so that only DockedPage controls can be added.
            return new PageContainerControlCollection(this);  
        }

        class PageContainerControlCollection : ControlCollection
        {
            PageContainer owner;
            public PageContainerControlCollection(Control owner) : base(owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner", "Tried to create a PageContainer.ControlCollection with a null owner.");
                }
                // The owner must be a PageContainer; any other control type is rejected.
                this.owner = owner as PageContainer;
                if (this.owner == null)
                {
                    throw new ArgumentException("Tried to create a PageContainer.ControlCollection with a non PageContainer owner.", "owner");
                }
            }

            public override void Add(Control value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Tried to add a null value to the PageContainer.ControlCollection.");
                }

                if (!(value is DockedPage))
                {
                    throw new ArgumentException("Tried to add a non DockedPage control to the PageContainer.ControlCollection.", "value");
                }
                value.SendToBack();
                base.Add(value);
            }
        }
    }

}
