/*
 * The program's context: the application context that the Booster runs, and the trace that every
 * part writes its errors and information to (System.Diagnostics.Trace, so any listener sees them).
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Ixdario
{
    public partial class IxdarioContext : ApplicationContext
    {
        public static void TraceError(Exception exception, string message)
        {
            Trace.TraceError("{0} {1}", message, exception);
        }

        public static void TraceInfo(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }
    }
}
