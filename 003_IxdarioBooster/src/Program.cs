/*
 * Starts the add-on once. It quits if another run is active, or if an automatic start comes during
 * an auto-update. Otherwise it retries IxdarioContext.Instance.Initialize every five seconds until
 * that succeeds, then runs the message loop on that context.
 */
using System;
using Ixdario.Windows.Forms;
using System.Threading;
using System.Windows.Forms;

namespace Ixdario.Booster
{
	static class Program
	{
		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			if (IxdarioContext.Instance.AlreadyStarted)
			{
				IxdarioContext.TraceInfo("Application already started.");
				return;
			}

			if ((IxdarioContext.Instance.StartUpMode == StartUpMode.Auto) && (RegistrySettings.AutoUpdating))
			{
				IxdarioContext.TraceInfo("Warmup and Auto Update on the run");
				return;
			}


			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// CatchException routes UI-thread exceptions to Application_ThreadException, which
			// only logs them, so the message loop keeps running.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

			IxdarioContext.Instance.CheckCulture();

			bool initialized = false;
			while (!initialized)
			{
				initialized = IxdarioContext.Instance.Initialize();
				if (initialized && !IxdarioContext.Instance.Cancel)
				{
					IxdarioContext.Instance.MainForm = new MainForm();
					try
					{
						Application.Run(IxdarioContext.Instance);
					}
					catch (Exception ex)
					{
						IxdarioContext.TraceError(ex, "Unhandled exception catched in thread.");
					}
				}

				// This sleep also runs after a successful run or a Cancel; the loop then ends
				// because initialized is true.
				Thread.Sleep(5000);
			}
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			IxdarioContext.TraceError(e.Exception, "Unhandled exception catched in thread.");
		}

	}



}
