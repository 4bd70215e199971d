/*
 * The finaliser of the event provider, which Dispose runs: every connection still advised is
 * unadvised by its cookie, and the connection point is released.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ixdario.ExternalApi.Wlm
{
    sealed internal partial class DMSNMessengerEvents_EventProvider
    {
        ~DMSNMessengerEvents_EventProvider()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (DMSNMessengerEvents_SinkHelper tmpSinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                    m_aEventSinkHelpers.Clear();
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                Monitor.Exit(this);
            }
        }
    }
}
