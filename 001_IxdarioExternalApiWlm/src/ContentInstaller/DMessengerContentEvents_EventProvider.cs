/*
 * Connects .NET handlers to a COM object's content-installed event through the connection-point
 * protocol. The provider casts the object it is given to IConnectionPointContainer. The first
 * handler added makes it look up the event's connection point. Each handler gets its own sink
 * helper, advised on that point, and the helper keeps its cookie for Unadvise. When the only
 * remaining helper is removed, the point is released so a later add runs Init again. Add, remove
 * and the finalizer (also reached through Dispose) all lock on the provider instance.
 */
namespace Ixdario.ExternalApi.Wlm.ContentInstaller {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Receives the event from the COM source and passes its int argument on to the one delegate it
    /// holds; if no delegate is set, the call is ignored.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class DMessengerContentEvents_SinkHelper : DMessengerContentEvents {
        
        public DMessengerContentEvents_OnContentInstalledEventHandler m_OnContentInstalledDelegate;
        
        /// <summary>
        /// Cookie returned by Advise for this helper, or 0 until it is advised; remove and the
        /// finalizer pass it to Unadvise to detach just this sink.
        /// </summary>
        public int m_dwCookie;
        
        public void OnContentInstalled(int param0) {
            if ((null != this.m_OnContentInstalledDelegate)) {
                this.m_OnContentInstalledDelegate(param0);
            }
        }
        
        internal DMessengerContentEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnContentInstalledDelegate = null;
        }
    }
    
    internal sealed class DMessengerContentEvents_EventProvider : DMessengerContentEvents_Event, System.IDisposable {
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            // The IID of the event interface, built from raw bytes, is what the container is asked
            // to find, so changing it asks for a different connection point.
            System.Guid tmpGuid = new System.Guid(new byte[] { 56, 30, 160, 81, 5, 117, 27, 64, 171, 201, 244, 96, 225, 73, 151, 40 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out pICP);
            this.m_ConnectionPoint = pICP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        public void add_OnContentInstalled(DMessengerContentEvents_OnContentInstalledEventHandler param0) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((null == this.m_ConnectionPoint)) {
                    this.Init();
                }
                DMessengerContentEvents_SinkHelper helper = new DMessengerContentEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the delegate is stored, so an event that arrives in between
                // finds a null delegate and the helper's check drops it.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnContentInstalledDelegate = param0;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnContentInstalled(DMessengerContentEvents_OnContentInstalledEventHandler param0) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((null != this.m_aEventSinkHelpers)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        DMessengerContentEvents_SinkHelper helper = ((DMessengerContentEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Delegate equality picks the first helper with a matching handler; a
                        // handler added twice has two helpers and needs two removes.
                        if (((null != helper.m_OnContentInstalledDelegate) 
                                    && helper.m_OnContentInstalledDelegate.Equals(param0))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so a value of 1 here means the list
                            // is now empty; nulling both fields makes the next add call Init.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public DMessengerContentEvents_EventProvider(object param0) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(param0));
        }
        
        ~DMessengerContentEvents_EventProvider() {
            System.Threading.Monitor.Enter(this);
            try {
                if ((null != this.m_ConnectionPoint)) {
                    foreach (DMessengerContentEvents_SinkHelper helper in this.m_aEventSinkHelpers) {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    this.m_aEventSinkHelpers.Clear();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (System.Exception) {
            }
            finally {
                // Runs whether or not Unadvise or the release threw, because the empty catch
                // swallows those errors; with the point nulled, a second call does nothing.
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void Dispose() {
            // Invokes Object.Finalize through reflection, which dispatches to the override and
            // runs the same cleanup now, then stops the collector from running it again.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
