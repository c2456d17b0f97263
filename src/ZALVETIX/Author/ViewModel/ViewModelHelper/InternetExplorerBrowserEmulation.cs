/*
 * Reads and writes the current user's FEATURE_BROWSER_EMULATION registry value for the running
 * executable, picking the mode from the Internet Explorer version found under the local machine
 * key. SetBrowserEmulationVersion reads that version, maps it to a BrowserEmulationVersion and
 * stores it as a DWORD named after the executable. IsBrowserEmulationSet reads the stored value
 * back. Registry errors are caught and come back as Default, 0 or false rather than being thrown.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
    /// <summary>
    /// The per-user FEATURE_BROWSER_EMULATION entry for this program, which makes its WebBrowser
    /// controls render as the installed Internet Explorer instead of IE7.
    /// </summary>
    public static class InternetExplorerBrowserEmulation
    {
        private const string BrowserEmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const string InternetExplorerKey = @"Software\Microsoft\Internet Explorer";

        /// <summary>
        /// The registry value name is the executable's file name without its folder, e.g. a process
        /// started from some folder's App.exe uses "App.exe".
        /// </summary>
        private static string ProgramName
        {
            get { return Path.GetFileName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName); }
        }

        private static BrowserEmulationVersion GetBrowserEmulationVersion()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BrowserEmulationKey))
                {
                    // OpenSubKey returns null when the key does not exist, which here counts the
                    // same as having no entry.
                    object value = key == null ? null : key.GetValue(ProgramName);
                    // The stored integer is cast to the enum without a range check; a missing
                    // value gives Default.
                    return value == null ? BrowserEmulationVersion.Default : (BrowserEmulationVersion)Convert.ToInt32(value);
                }
            }
            catch (Exception)
            {
                return BrowserEmulationVersion.Default;
            }
        }

        public static bool IsBrowserEmulationSet()
        {
            // A missing key, a missing value and a read error all give Default, so each one counts
            // as not set.
            return GetBrowserEmulationVersion() != BrowserEmulationVersion.Default;
        }

        /// <summary>
        /// The installed IE's major version ("svcVersion" from IE10 on, else "Version"), 0 if unknown.
        /// </summary>
        private static int GetInternetExplorerMajorVersion()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(InternetExplorerKey))
                {
                    // svcVersion is tried first, and Version only when svcVersion is absent.
                    object value = key == null ? null : (key.GetValue("svcVersion") ?? key.GetValue("Version"));
                    int major;
                    // Only the text before the first dot is parsed, e.g. "11.0.9600.16428" gives
                    // 11; text that does not start with a number gives 0.
                    return value != null && int.TryParse(value.ToString().Split('.')[0], out major) ? major : 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the mode matching the installed IE (7 and older need no entry); false when nothing
        /// was written.
        /// </summary>
        public static bool SetBrowserEmulationVersion()
        {
            int ie = GetInternetExplorerMajorVersion();
            BrowserEmulationVersion version;
            switch (ie)
            {
                case 8: version = BrowserEmulationVersion.Version8; break;
                case 9: version = BrowserEmulationVersion.Version9; break;
                case 10: version = BrowserEmulationVersion.Version10; break;
                // An unknown version (0) and versions below 8 reach this branch and write nothing;
                // any version above 10, e.g. 12, gets Version11.
                default:
                    if (ie < 8) return false;
                    version = BrowserEmulationVersion.Version11;
                    break;
            }
            try
            {
                // CreateSubKey opens the key, or creates it if it is missing, with write access
                // under the current user only.
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(BrowserEmulationKey))
                    key.SetValue(ProgramName, (int)version, RegistryValueKind.DWord);
                return true;
            }
            catch (Exception)
            {
                // An access or registry failure means nothing was written.
                return false;
            }
        }
    }
}
