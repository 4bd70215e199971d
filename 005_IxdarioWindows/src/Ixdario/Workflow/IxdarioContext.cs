/*
 * The program's context: the application context that the Booster runs, and the trace that every
 * part writes its errors and information to (System.Diagnostics.Trace, so any listener sees them).
 * Initialize asks the add-on's service for the catalog and the member, keeps the catalog's page
 * addresses as Properties and the plug-ins it describes, then connects to the messenger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Business.Services;
using Ixdario.Business.Services.Methods;
using Ixdario.Windows.Forms;
using Ixdario.Windows.Properties;
using Ixdario.Workflow;

namespace Ixdario
{
    public partial class IxdarioContext : ApplicationContext
    {
        private static readonly IxdarioContext instance = new IxdarioContext();

        private readonly StartUpMode startUpMode;
        private CultureInfo culture;
        private bool cancel;
        private PropertyList properties;
        private readonly List<Type> pluginTypes = new List<Type>();

        public static IxdarioContext Instance
        {
            get { return instance; }
        }

        /// <summary>The file that names the process of the copy that runs.</summary>
        internal static string InstanceFile
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "Ixdario"), "Booster.pid"); }
        }

        private IxdarioContext()
        {
            // "/warmup" is the switch of the automatic start (RegistrySettings.RunOnStartup).
            startUpMode = Array.Exists(Environment.GetCommandLineArgs(), a => string.Equals(a, "/warmup", StringComparison.OrdinalIgnoreCase))
                ? StartUpMode.Auto : StartUpMode.Manual;
            culture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// True when another copy of the program runs; otherwise this copy becomes the one that runs.
        /// </summary>
        public bool AlreadyStarted
        {
            get
            {
                int current = Process.GetCurrentProcess().Id;
                int other;
                if (File.Exists(InstanceFile) && int.TryParse(File.ReadAllText(InstanceFile), out other) && other != current)
                {
                    try
                    {
                        if (!Process.GetProcessById(other).HasExited)
                            return true;
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(InstanceFile));
                File.WriteAllText(InstanceFile, current.ToString(CultureInfo.InvariantCulture));
                return false;
            }
        }

        public StartUpMode StartUpMode
        {
            get { return startUpMode; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public int LCID
        {
            get { return culture.LCID; }
        }

        /// <summary>The catalog's page addresses by name (NewsUri, HelpUri, ...); null before Initialize.</summary>
        public PropertyList Properties
        {
            get { return properties; }
        }

        /// <summary>The plug-in classes that the catalog describes, made anew for each conversation window.</summary>
        public IList<Type> PluginTypes
        {
            get { return pluginTypes; }
        }

        public void CheckCulture()
        {
            culture = RegistrySettings.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Starts the add-on with the service and connects to the messenger; false when either
        /// can't be done yet, so that it is tried again.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                InitialyseAddonMethod method = new InitialyseAddonMethod();
                method.AddonUid = Settings.Default.AddonCatalogUid;
                method.BagKey = RegistrySettings.BagKey;
                method.FirstLoad = RegistrySettings.FirstLoad;
                method.CultureId = LCID;
                method.Tx = new Tx();
                method.Tx.AppInstanceUid = RegistrySettings.AppInstanceUid;

                InitialyseAddonResult result;
                using (IServiceProxy proxy = ProxyFactory.CreateProxy())
                    result = method.Invoke(proxy);
                if (result == null || result.AddonSettings == null || result.ExternalRegisteredMember == null)
                {
                    TraceInfo("The add-on's service did not answer.");
                    return false;
                }

                PropertyList pages = new PropertyList();
                foreach (FieldInfo field in typeof(CatalogData).GetFields())
                    if (field.FieldType == typeof(string))
                        pages[field.Name] = (string)field.GetValue(result.AddonSettings.Data);
                properties = pages;

                pluginTypes.Clear();
                foreach (Composite plugin in result.AddonSettings.Children[typeof(PluginInfo)])
                {
                    Type type = Type.GetType(plugin.Properties["Type"] ?? string.Empty, false);
                    if (type != null)
                        pluginTypes.Add(type);
                    else
                        TraceInfo("Plug-in {0} not found: {1}", plugin.Title, plugin.Properties["Type"]);
                }

                MemberController.Instance.Member = result.ExternalRegisteredMember;
                RegistrySettings.FirstLoad = false;

                return InterProcessController.Instance.Connect();
            }
            catch (Exception ex)
            {
                TraceError(ex, "Unexpected exception while initializing.");
                return false;
            }
        }

        /// <summary>Opens, in the browser, the page of that name with the culture put into it.</summary>
        public void LaunchMemberWebPage(string name, int lcid)
        {
            Process.Start(string.Format(CultureInfo.InvariantCulture, properties[name], lcid));
        }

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
