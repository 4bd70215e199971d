/*
 * Static accessors for settings stored as registry values under Software\Ixdario and the Windows
 * Run and RunOnce keys. GetKey reads the current-user hive first and then local machine. It
 * returns the default when the value is absent or any exception occurs, and traces the error
 * through IxdarioContext. SetKey and DeleteKey touch only the current-user hive. Flags are written
 * as the integers 1 and 0, and a flag reads true only when the stored object equals the int 1.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Ixdario.Configuration;

namespace Ixdario.Windows.Forms
{
    public static class RegistrySettings
    {
        private const string BagkeyEntry = "BagKey";        
        private const string FirstLoadEntry = "FirstLoad";        
        private const string HomePageAlreadySetEntry = "HomePageAlreadySet";
        private const string CurrentCultureEntry = "CurrentLcid";
        private const string CurrentUidEntry = "CurrentUid";
        private const string AppInstanceUidEntry = "AppInstanceUid";
        private const string InstallationOwnerEntry = "InstallationOwner";
        private const string SearchEngineOptinEntry = "SearchEngineOptin";
        private const string RegistrySubKeyEntry = @"Software\Ixdario";
        private const string RegistryWindowRunOnce = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        private const string RegistryWindowRun = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string IMbooster = "IMBooster";

        public static string BagKey
        {
            get 
            {
                string bagkey = GetKey(BagkeyEntry, null) as String;
                // Limits the value to its first 24 characters; a missing value stays null.
                if ( !string.IsNullOrEmpty(bagkey) && bagkey.Length > 24)
                {
                    bagkey = bagkey.Substring(0, 24);
                }
                return bagkey;
            }
        }

        public static Guid AppInstanceUid
        {
            get
            {
                // Read from local machine only, with Guid.Empty text as the default. A stored
                // value that is not valid GUID text makes the Guid constructor throw.
                string s = GetKeyLM(RegistrySubKeyEntry, AppInstanceUidEntry, Guid.Empty.ToString()) as string;
                return new Guid(s);
            }
        }

        public static string CurrentUid
        {
            set { SetKey(CurrentUidEntry, value); }
        }
        
        public static bool HomePageAlreadySet
        {
            get 
            { 
                object o = GetKey(HomePageAlreadySetEntry, 0); 
                // A value stored in any form other than the integer 1, such as the string "1",
                // reads as false.
                return (o!=null)&&(o.Equals(1));
            }
            set { SetKey(HomePageAlreadySetEntry, value ? 1 : 0); }
        }

        public static CultureInfo CurrentCulture
        {
            get
            {
                object lcid = GetKey(CurrentCultureEntry, null);
                if (lcid != null)
                {
                    try
                    {
                        // The stored value must be an integer LCID. A wrong type or an unknown
                        // culture is caught, and the current thread's UI culture is returned
                        // instead.
                        return new CultureInfo((int) lcid);
                    }
                    catch
                    {
                    }
                }
                return Thread.CurrentThread.CurrentUICulture;
            }
            // Stores the culture's LCID as an integer, the form the getter casts back.
            set { SetKey(CurrentCultureEntry, value.LCID); }
        }

        public static bool InstallationOwner
        {
            get
            {
                object isOwner = GetKey(InstallationOwnerEntry, 0);
                return (isOwner != null) && (isOwner.Equals(1));                
            }
        }

        public static bool SearchEngineOptin
        {
            get
            {
                object o = GetKey(SearchEngineOptinEntry, 0);
                return (o != null) && (o.Equals(1));                
            }
            set { SetKey(SearchEngineOptinEntry, value ? 1: 0); }
        }
        
        public static bool AutoUpdating
        {
            get 
            { 
                // True when a RunOnce value named by IMbooster exists in either hive.
                string path = GetKey(RegistryWindowRunOnce, IMbooster, null) as String;
                return !String.IsNullOrEmpty(path);
            }
        }
        
        public static string RunOnce
        {
            get 
            {
                // Reading also deletes the value, so a second read returns null. The delete acts
                // on the current-user hive only, so a value found under local machine is returned
                // again on the next read.
                string path = GetKey(RegistryWindowRunOnce, IMbooster, null) as String;
                if (!string.IsNullOrEmpty(path))
                {
                    DeleteKey(RegistryWindowRunOnce, IMbooster);
                }                
                return path;
            }
            set { SetKey(RegistryWindowRunOnce, IMbooster, value); }
        }

        public static bool RunOnStartup
        {
            get
            {
                string path = GetKey(RegistryWindowRun, IMbooster, null) as String;
                return !String.IsNullOrEmpty(path);
            }
            set
            {
                if (value)
                {
                    // The startup entry runs the current executable with the /warmup argument;
                    // turning the option off deletes the entry.
                    SetKey(RegistryWindowRun, IMbooster, string.Format("{0} {1}", Application.ExecutablePath, "/warmup"));
                }
                else
                {
                    DeleteKey(RegistryWindowRun, IMbooster);
                }
            }
        }

        public static bool FirstLoad
        {
            get 
            {
                // Defaults to 1, so a missing value means this is the first load.
                object firstLoad = GetKey(FirstLoadEntry, 1);
                return (firstLoad == null) || (firstLoad.Equals(1));
            }
            set { SetKey(FirstLoadEntry, value ? 1 : 0); }
        }        

        private static object GetKey(string key, object defaultValue)
        {
            return GetKey(RegistrySubKeyEntry, key, defaultValue);
        }
        /// <summary>
        /// Reads local machine only, with the same default-on-absence and default-on-exception
        /// rules as GetKey.
        /// </summary>
        private static object GetKeyLM(string entry, string key, object defaultValue)
        {
            object value = null;
            try
            {
                using(RegistryKey subkey = Registry.LocalMachine.OpenSubKey(entry, false))
                {
                    if (subkey != null)
                    {
                        value = subkey.GetValue(key);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }
                return defaultValue;
            }
            catch (Exception e)
            {
                IxdarioContext.TraceError(e, "Unexpecting exception while reading value from registry");
                return defaultValue;
            }

        }
        private static object GetKey(string entry, string key, object defaultValue)
        {
            object value = null;
            try
            {
                // A current-user value takes precedence over the same value under local machine.
                using (RegistryKey subkey = Registry.CurrentUser.OpenSubKey(entry, false))
                {
                    if (subkey != null)
                    {
                        value = subkey.GetValue(key);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }

                using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(entry, false))
                {
                    if (subkey != null)
                    {
                        value = subkey.GetValue(key);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }
                return defaultValue;
            }
            catch (Exception e)
            {
                IxdarioContext.TraceError(e, "Unexpecting exception while reading value from registry");
                return defaultValue;
            }

        }

        private static void SetKey(string key, object value)
        {
            SetKey(RegistrySubKeyEntry, key, value);            
        }

        private static void SetKey(string entry, string key, object value)
        {
            // CreateSubKey opens the key, or creates it when missing, with write access. Unlike
            // reads, exceptions from writing reach the caller.
            RegistryKey subKey = Registry.CurrentUser.CreateSubKey(entry);
                        
            try
            {
                subKey.SetValue(key, value);
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
            }
        }

        private static void DeleteKey(string entry, string key)
        {
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(entry, true);

            try
            {
                // A missing key is skipped. DeleteValue with false does not throw when the value
                // is absent.
                if (subKey != null)
                    subKey.DeleteValue(key, false);
            }
            finally
            {
                if (subKey != null)
                    subKey.Close();
            }
        }
    }
}
