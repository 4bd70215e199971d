/*
 * STAND-IN for the messenger host program, which can't run here and has no COM under Mono.
 * It is a connection-point container for the messenger's two event interfaces, DMSNMessengerEvents
 * and DMessengerContentEvents: it keeps the advised sinks by cookie, unadvises them, and raises
 * events on every sink still advised.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Ixdario.ExternalApi.Wlm;
using Ixdario.ExternalApi.Wlm.ContentInstaller;

namespace Stubs.Messenger
{
    public partial class StandInMessenger : IConnectionPointContainer
    {
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        class ConnectionPoint : IConnectionPoint
        {
            readonly StandInMessenger container;
            readonly Guid iid;
            internal readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            int nextCookie;

            public ConnectionPoint(StandInMessenger container, Guid iid)
            {
                this.container = container;
                this.iid = iid;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                lock (Sinks)
                {
                    pdwCookie = ++nextCookie;
                    Sinks.Add(pdwCookie, pUnkSink);
                }
            }

            public void Unadvise(int dwCookie)
            {
                lock (Sinks)
                    if (!Sinks.Remove(dwCookie))
                        throw new COMException("No such connection.", CONNECT_E_NOCONNECTION);
            }

            public void GetConnectionInterface(out Guid pIID) { pIID = iid; }

            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = container; }

            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        readonly ConnectionPoint messengerEvents;
        readonly ConnectionPoint contentEvents;

        public StandInMessenger()
        {
            messengerEvents = new ConnectionPoint(this, typeof(DMSNMessengerEvents).GUID);
            contentEvents = new ConnectionPoint(this, typeof(DMessengerContentEvents).GUID);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (riid == typeof(DMSNMessengerEvents).GUID)
                ppCP = messengerEvents;
            else if (riid == typeof(DMessengerContentEvents).GUID)
                ppCP = contentEvents;
            else
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }

        /// <summary>How many sinks are advised on the messenger events and on the content events.</summary>
        public int MessengerSinkCount { get { lock (messengerEvents.Sinks) return messengerEvents.Sinks.Count; } }
        public int ContentSinkCount { get { lock (contentEvents.Sinks) return contentEvents.Sinks.Count; } }

        /// <summary>Raises a messenger event on every advised sink.</summary>
        public void RaiseMessengerEvent(Action<DMSNMessengerEvents> raise)
        {
            foreach (object sink in Snapshot(messengerEvents))
                raise((DMSNMessengerEvents)sink);
        }

        /// <summary>Raises a content-installer event on every advised sink.</summary>
        public void RaiseContentEvent(Action<DMessengerContentEvents> raise)
        {
            foreach (object sink in Snapshot(contentEvents))
                raise((DMessengerContentEvents)sink);
        }

        static List<object> Snapshot(ConnectionPoint point)
        {
            lock (point.Sinks)
                return new List<object>(point.Sinks.Values);
        }
    }
}
