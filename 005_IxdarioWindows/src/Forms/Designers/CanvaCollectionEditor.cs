/*
 * Design-time collection editor for Canva items. It offers five fixed types for new entries and
 * builds one collection form per editor instance, then reuses it. EditValue needs a context, a
 * provider, a value and a Windows Forms editor service; if any is missing it returns the value
 * unchanged. Otherwise the base editor runs the dialog, the cached form's DialogResult is read,
 * and the designer is notified of a component change.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Ixdario.Windows.Forms.Designers
{
    public class CanvaCollectionEditor : CollectionEditor
    {
        #region Methods
        public CanvaCollectionEditor(Type type)
            : base(type)
        {
            // Built once per editor. CreateNewItemTypes returns this same array rather than a
            // copy.
            types = new Type[] {
                typeof(Canva),
                typeof(TextCanva),
                typeof(LineCanva),
                typeof(CompositeListBox),
                typeof(MultistateCanva)
            };
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // The style is Modal only when an instance is being edited. With no context or no
            // instance, the base class decides.
            if (context != null && context.Instance != null)
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            if (form == null)
            {
                // Created lazily and kept in form, so every later call returns the same form. That
                // lets EditValue read its DialogResult after the base editor closes it.
                form = new CanvaCollectionEditorForm(this);
                form.Text = "Collection editor : Canvas Type";
            }
            return form;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null && value != null)
            {
                IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                // Without the editor service no dialog can be shown, so the incoming value goes
                // back untouched.
                if (wfes == null)
                {
                    return value;
                }

                if (form == null)
                {
                    form = CreateCollectionForm() as CanvaCollectionEditorForm;
                }
                // The base editor shows the form, once, and gives back the edited value.
                value = base.EditValue(context, provider, value);
                // Reads the result of the dialog that just closed on the cached form.
                DialogResult result = form.DialogResult;
                // Both branches raise OnComponentChanged, so the designer is told of a change
                // whether or not the dialog ended with OK.
                if (result == DialogResult.OK)
                {
                    context.OnComponentChanged();
                }
                else { context.OnComponentChanged(); }
            }
            return value;
        }
        #endregion

        #region Privates
        private Type[] types;
        private CanvaCollectionEditorForm form;
        #endregion

        /// <summary>
        /// Form created by CreateCollectionForm. ShowEditorDialog passes the service straight to
        /// the base form.
        /// </summary>
        protected class CanvaCollectionEditorForm : CollectionEditor.CollectionForm
        {
            public CanvaCollectionEditorForm(CanvaCollectionEditor editor)
                : base(editor)
            {}

            protected override DialogResult ShowEditorDialog(IWindowsFormsEditorService edSvc)
            {
                return base.ShowEditorDialog(edSvc);
            }

            public event System.ComponentModel.CancelEventHandler BeforeAddItem;
            public event EventHandler AfterAddItem;
            public event System.ComponentModel.CancelEventHandler BeforeRemoveItem;
            public event EventHandler AfterRemoveItem;
            public event EventHandler SelectedIndexChanged;

            protected override void OnEditValueChanged()
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
    }
}
