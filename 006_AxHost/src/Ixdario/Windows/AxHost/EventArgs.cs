using System;

namespace Ixdario.Windows.AxHost
{
    /// <summary>
    /// Provides data for the Progress event.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Percentage that has been loaded.
        /// </summary>
        public int PercentDone
        {
            get { return m_nPercentDone; }
        }

        private int m_nPercentDone;

        /// <summary>
        /// Initializes a new instance of the ProgressEventArgs class.
        /// </summary>
        /// <param name="percentDone">Percentage that has been loaded.</param>
        internal ProgressEventArgs(int percentDone)
        {
            m_nPercentDone = percentDone;
        }
    }

    /// <summary>
    /// Provides data for the ReadyStateChange event.
    /// </summary>
    public class ReadyStateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The ready state.
        /// </summary>
        public int NewState
        {
            get { return m_iNewState; }
        }

        private int m_iNewState;

        /// <summary>
        /// Initializes a new instance of the ReadyStateChangeEventArgs class.
        /// </summary>
        /// <param name="newState">The ready state.</param>
        internal ReadyStateChangeEventArgs(int newState)
        {
            m_iNewState = newState;
        }
    }

    /// <summary>
    /// Provides data for the FlashCall event.
    /// </summary>
    public class FlashCallEventArgs : EventArgs
    {
        /// <summary>
        /// XML request which has been sent from Flash.
        /// </summary>
        public string Request
        {
            get { return m_szRequest; }
        }

        private string m_szRequest;

        /// <summary>
        /// Initializes a new instance of the FlashCallEventArgs class.
        /// </summary>
        /// <param name="request">XML request which has been sent from Flash.</param>
        internal FlashCallEventArgs(string request)
        {
            m_szRequest = request;
        }
    };

    /// <summary>
    /// Provides data for the FsCommand event.
    /// </summary>
    public class FsCommandEventArgs : EventArgs
    {
        /// <summary>
        /// The command sent from Flash.
        /// </summary>
        public string Command
        {
            get { return m_szCommand; }
        }

        /// <summary>
        /// The arguments sent from Flash.
        /// </summary>
        public string Args
        {
            get { return m_szArgs; }
        }

        private string m_szCommand, m_szArgs;

        /// <summary>
        /// Initializes a new instance of the FsCommandEventArgs class.
        /// </summary>
        /// <param name="command">The command sent from Flash.</param>
        /// <param name="args">The arguments sent from Flash.</param>
        internal FsCommandEventArgs(string command, string args)
        {
            m_szCommand = command;
            m_szArgs = args;
        }
    }
}
