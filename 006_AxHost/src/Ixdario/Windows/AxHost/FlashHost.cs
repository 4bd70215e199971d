using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualC;

#pragma warning disable

namespace Ixdario.Windows.AxHost
{
    /// <summary>
    /// An ActiveX host for the Macromedia/Adobe Shockwave Flash control.
    /// </summary>
    public partial class FlashHost : IShockwaveFlashEvents, ISupportInitialize, IDisposable
    {
        private unsafe CFlashWnd* m_pFlashWnd;
        private unsafe IConnectionPoint* m_pConnectionPoint;
        private int m_iConnectionCookie;

        /// <summary>
        /// Occurs when Flash makes an ExternalInterface call.
        /// </summary>
        public event EventHandler<FlashCallEventArgs> FlashCall;

        /// <summary>
        /// Raises the FlashCall event.
        /// </summary>
        [SpecialName]
        protected void raise_FlashCall(object sender, FlashCallEventArgs e)
        {
            FlashCall?.Invoke(sender, e);
        }
        /// <summary>
        /// Raised when the ready state of the movie has changed.
        /// </summary>
        public event EventHandler<ReadyStateChangeEventArgs> ReadyStateChange;

        /// <summary>
        /// Raises the ReadyStateChange event.
        /// </summary>
        [SpecialName]
        protected void raise_ReadyStateChange(object sender, ReadyStateChangeEventArgs e)
        {
            ReadyStateChange?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised when the percentage of the file that has been loaded has changed.
        /// </summary>
        public event EventHandler<ProgressEventArgs> Progress;

        /// <summary>
        /// Raises the Progress event.
        /// </summary>
        [SpecialName]
        protected void raise_Progress(object sender, ProgressEventArgs e)
        {
            Progress?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised when Flash sends an FSCommand.
        /// </summary>
        public event EventHandler<FsCommandEventArgs> FsCommand;

        /// <summary>
        /// Raises the FsCommand event.
        /// </summary>
        [SpecialName]
        protected void raise_FsCommand(object sender, FsCommandEventArgs e)
        {
            FsCommand?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets the handle for the Flash shell window.
        /// </summary>
        public unsafe IntPtr Handle
        {
            get { return new IntPtr(m_pFlashWnd->_mHwndFlash); }
        }

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        /// <summary>
        /// Plays the movie from the start.
        /// </summary>
        public unsafe void Play()
        {
            //wireless versions of flash doesn't expose IShockwaveFlash
            if (m_pFlashWnd->_m_pFlash != null)
            {
                Module1.FlashPlay(m_pFlashWnd->_m_pFlash);
            }
        }

        /// <summary>
        /// Stops the movie.
        /// </summary>
        public unsafe void Stop()
        {
            //wireless versions of flash doesn't expose IShockwaveFlash
            if (m_pFlashWnd != null && m_pFlashWnd->_m_pFlash != null)
            {
                Module1.FlashStop(m_pFlashWnd->_m_pFlash);
            }
        }

        /// <summary>
        /// Calls a method on the Flash movie and returns the value returned by the method.
        /// </summary>
        /// <param name="functionName">Name of the function to call.</param>
        /// <param name="request">Arguments to pass.</param>
        /// <returns>Return value.</returns>
        public unsafe string CallFunction(string functionName, object request)
        {
            StringWriter stringWriter = null;
            XmlWriter writer = null;

            try
            {
                //wireless versions
                if (m_pFlashWnd->_m_pFlash != null)
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    settings.Indent = false;

                    stringWriter = new StringWriter();
                    writer = XmlWriter.Create(stringWriter, settings);

                    writer.WriteStartElement("invoke");
                    writer.WriteAttributeString("name", functionName);

                    if (request != null)
                    {
                        writer.WriteStartElement("arguments");
                        if (request is object[])
                            this.WriteArray(writer, (object[])request);
                        else
                            this.WriteObject(writer, request);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Flush();

                    return this.CallFunction(stringWriter.ToString());
                }
                else return null;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }

                if (stringWriter != null)
                {
                    stringWriter.Close();
                }
            }
        }

        /// <summary>
        /// Hides the movie.
        /// </summary>
        public void Hide()
        {
            this.Show(false);
        }

        private unsafe void Show([MarshalAs(UnmanagedType.U1)] bool value)
        {
            int nCmdShow;

            if (value)
            {
                nCmdShow = 5; //SW_SHOW;
            }
            else
            {
                nCmdShow = 0; //SW_HIDE;
            }

            Module1.ShowWindow((HWND__*)Handle.ToPointer(), nCmdShow);
        }

        /// <summary>
        /// Shows the movie.
        /// </summary>
        public void Show()
        {
            this.Show(true);
        }

        // IShockwaveFlashEvents members

        void IShockwaveFlashEvents.FlashCall(string request)
        {
            this.raise_FlashCall(this, new FlashCallEventArgs(request));
        }

        void IShockwaveFlashEvents.FSCommand(string command, string args)
        {
            this.raise_FsCommand(this, new FsCommandEventArgs(command, args));
        }

        void IShockwaveFlashEvents.OnProgress(int percentDone)
        {
            this.raise_Progress(this, new ProgressEventArgs(percentDone));
        }

        void IShockwaveFlashEvents.OnReadyStateChange(int newState)
        {
            this.raise_ReadyStateChange(this, new ReadyStateChangeEventArgs(newState));
        }

        private void WriteValue(XmlWriter writer, object v)
        {
            if (v == null)
            {
                writer.WriteStartElement("null");
                writer.WriteEndElement();
            }
            else
            {
                Type type = v.GetType();

                if (type == typeof(Boolean))
                {
                    Boolean flag = (Boolean)v;

                    if (flag == true)
                    {
                        writer.WriteStartElement("true");
                    }
                    else
                    {
                        writer.WriteStartElement("false");
                    }

                    writer.WriteEndElement();
                }
                else if (type == typeof(Int32) ||
                        type == typeof(UInt32) ||
                        type == typeof(Double) ||
                        type == typeof(Single))
                {
                    // The movie reads numbers with a point, whatever the culture.
                    writer.WriteElementString("number", Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    writer.WriteElementString("string", v.ToString());
                }
            }
        }

        private void WriteObject(XmlWriter writer, object o)
        {
            FieldInfo[] fields = o.GetType().GetFields();

            writer.WriteStartElement("object");

            for (int i = 0; i < fields.Length; i++)
            {
                string name = fields[i].Name;
                object value = fields[i].GetValue(o);

                writer.WriteStartElement("property");
                writer.WriteAttributeString("id", name);

                this.WriteValue(writer, value);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        private void WriteArray(XmlWriter writer, object[] a)
        {
            writer.WriteStartElement("array");

            for (int i = 0; i < a.Length; i++)
            {
                writer.WriteStartElement("property");
                writer.WriteAttributeString("id", i.ToString());

                this.WriteValue(writer, a[i]);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        // Dispose pattern

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Destroy();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
