/*
 * Event data for a drag-and-drop request. A handler can set Cancel to stop the request, or change
 * the data object and allowed effects it carries.
 */
using System;
using System.Windows.Forms;
namespace Ixdario.Windows.Forms
{
    public class DragDropRequestEventArgs : EventArgs
    {
        private bool cancel;
        private IDataObject dataObject;
        private DragDropEffects allowedEffects;

        public bool Cancel { get { return cancel; } set { cancel = value; } }

        public IDataObject DataObject { get { return dataObject; } set { dataObject = value; } }

        public DragDropEffects AllowedEffects { get { return allowedEffects; } set { allowedEffects = value; } }

        /// <summary>
        /// With no arguments the data object stays null and every effect is allowed. Cancel starts
        /// false in both constructors.
        /// </summary>
        public DragDropRequestEventArgs()
        {
            AllowedEffects = DragDropEffects.All;
        }

        public DragDropRequestEventArgs(IDataObject dataObject, DragDropEffects allowedEffects)
        {
            this.dataObject = dataObject;
            this.allowedEffects = allowedEffects;
        }
    }
}
