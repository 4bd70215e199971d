using System;
using System.ComponentModel;

#pragma warning disable

namespace Ixdario.Windows.AxHost
{
    /// <summary>
    /// The part of FlashHost that creates the player's window, connects to the player's events and
    /// passes calls to the movie, through the native module.
    /// </summary>
    public partial class FlashHost
    {
        /// <summary>
        /// Signals the object that initialization is complete: creates the Flash window and connects
        /// this host to the player's events.
        /// </summary>
        public virtual unsafe void EndInit()
        {
            m_pFlashWnd = Module1.CreateFlashWnd();
            m_pConnectionPoint = m_pFlashWnd->_m_pConnectionPoint;
            m_iConnectionCookie = Module1.Advise(m_pConnectionPoint, this, m_pFlashWnd->_m_pFlash);
        }

        /// <summary>
        /// Passes the &lt;invoke&gt; request to the movie and returns its answer.
        /// </summary>
        public unsafe string CallFunction(string request)
        {
            _bstr_t bstrRequest = Module1.FromString(request);
            _bstr_t bstrResult = default(_bstr_t);
            try
            {
                Module1.CallFunction(m_pFlashWnd->_m_pFlash, &bstrRequest, &bstrResult);
                return Module1.ToString(&bstrResult);
            }
            finally
            {
                _bstr_t.Release(&bstrRequest);
                _bstr_t.Release(&bstrResult);
            }
        }

        /// <summary>
        /// The reverse of EndInit: disconnects from the player's events and destroys the Flash window.
        /// </summary>
        private unsafe void Destroy()
        {
            if (m_pFlashWnd == null)
                return;
            Module1.Unadvise(m_pConnectionPoint, m_iConnectionCookie);
            Module1.DestroyFlashWnd(m_pFlashWnd);
            m_pFlashWnd = null;
            m_pConnectionPoint = null;
            m_iConnectionCookie = 0;
        }
    }
}
