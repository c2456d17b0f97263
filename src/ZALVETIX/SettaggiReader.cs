/*
 * Holds the process-wide configuration: a settings object read from a config file under local
 * application data, or created from an install config beside the assembly, plus a sorted key/value
 * map of author settings. The first read of Settings calls GetSettaggi. That method reads
 * PimSettings, which loads or creates the file. It copies the "author" entries into the map, fills
 * in defaults and writes any keys still missing back to the file. SaveAllSettings later pushes
 * every map value back. The nested SpecialFolders type builds the program, data, import/export,
 * log, schema and temp folders on first access, and the remaining members work out server URLs and
 * handle mediator messages for configuration pallets and server configuration.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using ZALRANEX;
using ZALRANEX.Plugin;
using ZALVETIX.Schema.ConfigurationPallet;
using MVVm.Core;
using Newtonsoft.Json.Linq;
using SettingsPim = ZALRANEX.Pim.Config.settings;
using System.Text;
using ZALRANEX.Plugin.Http.Client;

namespace ZALVETIX
{
    /// <summary>
    /// One shared instance, reached through Instance, serves as both the settings store and the
    /// IZalvetixSettings implementation; the mediator sinks below are declared on it.
    /// </summary>
    public class SettaggiReader : MediatorEnabledViewModelBase<object>, IZalvetixSettings
    {
        #region SpecialFolders

        /// <summary>
        /// Resolves each folder once on first access and caches it in a field. Most getters create
        /// the folder when it is missing, so reading a property can touch the file system. The only
        /// instance in use is the one SpecialFoldersProperty takes from
        /// Singleton&lt;SpecialFolders&gt;.Instance.
        /// </summary>
        public class SpecialFolders : ViewModelBase, ISettaggiSpecialFolders, INotifyPropertyChanged
        {

            #region Initialization

            /// <summary>
            /// The constructor is private, so the shared instance has to come from
            /// Singleton&lt;SpecialFolders&gt;.
            /// </summary>
            private SpecialFolders() : base()
            {
            }

            #endregion

            #region ISettaggiSpecialFolders Members

            private DirectoryInfo _zalranexProgramsDir;
            /// <summary>
            /// Gives null when no ZALRANEX folder exists under either Program Files root. The field
            /// then stays null, so the lookup runs again on every read until the folder appears.
            /// </summary>
            public DirectoryInfo ZalranexProgramsDir
            {
                get
                {
                    if (_zalranexProgramsDir == null)
                    {
                        _zalranexProgramsDir = GetZALRANEXProgramFilesDir();
                        if (_zalranexProgramsDir != null)
                        {
                            if (!_zalranexProgramsDir.Exists) _zalranexProgramsDir.Create();
                        }
                    }
                    return _zalranexProgramsDir;
                }
            }

            private DirectoryInfo _zalranexAuthorProgramDir;
            /// <summary>
            /// Looks for an existing "Author" subfolder under the program folder and returns its
            /// "bin" child, creating "bin" if needed. When "Author" itself is missing, the result
            /// is null and is looked up again on the next read.
            /// </summary>
            public DirectoryInfo ZalranexAuthorProgramDir
            {
                get
                {
                    if (_zalranexAuthorProgramDir == null)
                    {
                        _zalranexAuthorProgramDir = GetZALRANEXProgramFilesDir("Author");
                        if (_zalranexAuthorProgramDir != null)
                        {
                            _zalranexAuthorProgramDir = new DirectoryInfo(System.IO.Path.Combine(_zalranexAuthorProgramDir.FullName, "bin"));
                            if (!_zalranexAuthorProgramDir.Exists) _zalranexAuthorProgramDir.Create();
                        }
                    }
                    return _zalranexAuthorProgramDir;
                }
            }

            private DirectoryInfo _zalranexSelectorProgramDir;
            /// <summary>
            /// Same lookup as the author folder, but with "Selector" and no "bin" step: the found
            /// folder is returned as it is.
            /// </summary>
            public DirectoryInfo ZalranexSelectorProgramDir
            {
                get
                {
                    if (_zalranexSelectorProgramDir == null)
                    {
                        _zalranexSelectorProgramDir = GetZALRANEXProgramFilesDir("Selector");
                        if (_zalranexSelectorProgramDir != null)
                        {
                            if (!_zalranexSelectorProgramDir.Exists) _zalranexSelectorProgramDir.Create();
                        }
                    }
                    return _zalranexSelectorProgramDir;
                }
            }

            private DirectoryInfo _zalranexAppData;
            /// <summary>
            /// A "ZALRANEX" folder under local application data. The author data, and through it
            /// the utility, log, backup, import/export and schema folders, all sit below this one.
            /// </summary>
            public DirectoryInfo ZalvetixAppData
            {
                get
                {
                    if (_zalranexAppData == null)
                    {
                        string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZALRANEX");
                        _zalranexAppData = new DirectoryInfo(path);
                        if (!_zalranexAppData.Exists)
                        {
                            _zalranexAppData.Create();
                        }
                    }
                    return _zalranexAppData;
                }
            }

            //  LocalApplicationData
            //%userprofile%\AppData\Local
            private DirectoryInfo _zalranexPimConfigDir;
            /// <summary>
            /// A "ZALRANEX-PIM" folder under local application data. SettingsFile places the config
            /// file here.
            /// </summary>
            public DirectoryInfo ZalranexPimConfigDir
            {
                get
                {
                    if (_zalranexPimConfigDir == null)
                    {
                        string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZALRANEX-PIM");
                        _zalranexPimConfigDir = new DirectoryInfo(path);
                        if (!_zalranexPimConfigDir.Exists)
                        {
                            _zalranexPimConfigDir.Create();
                        }
                    }
                    return _zalranexPimConfigDir;
                }
            }

            private DirectoryInfo _zalranexUserDir;
            /// <summary>
            /// A "ZALRANEX" folder directly under the user profile, created on first read.
            /// </summary>
            public DirectoryInfo ZalranexUserDir
            {
                get
                {
                    if (_zalranexUserDir == null)
                    {
                        // UserProfile
                        //%userprofile%
                        string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "ZALRANEX");
                        _zalranexUserDir = new DirectoryInfo(path);
                        if (!_zalranexUserDir.Exists)
                        {
                            _zalranexUserDir.Create();
                        }
                    }
                    return _zalranexUserDir;
                }
            }

            private DirectoryInfo _zalranexAuthorData;
            /// <summary>
            /// The "Author" subfolder of ZalvetixAppData. Reading it first resolves
            /// ZalvetixAppData, creating both folders as needed.
            /// </summary>
            public DirectoryInfo ZalranexAuthorData
            {
                get
                {
                    if (_zalranexAuthorData == null)
                    {
                        string path = System.IO.Path.Combine(ZalvetixAppData.FullName, "Author");
                        _zalranexAuthorData = new DirectoryInfo(path);
                        if (!_zalranexAuthorData.Exists)
                        {
                            _zalranexAuthorData.Create();
                        }
                    }
                    return _zalranexAuthorData;
                }
            }

            private DirectoryInfo _zalranexAuthorBackupDir;
            /// <summary>
            /// A "backup" folder under ZalranexAuthorData. It is created through Directory before
            /// the DirectoryInfo is built, so the cached object already reports Exists as true.
            /// </summary>
            public DirectoryInfo ZalranexAuthorBackupDir
            {
                get
                {
                    if (_zalranexAuthorBackupDir == null)
                    {
                        var bdir = Path.Combine(ZalranexAuthorData.FullName, "backup");
                        if (!Directory.Exists(bdir)) Directory.CreateDirectory(bdir);
                        _zalranexAuthorBackupDir = new DirectoryInfo(bdir);
                    }
                    return _zalranexAuthorBackupDir;
                }

            }

            private DirectoryInfo _zalranexUtilityDbDir;
            /// <summary>
            /// The "utility_DB" folder under ZalranexAuthorData, and the parent of every
            /// import/export folder that follows.
            /// </summary>
            public DirectoryInfo ZalranexUtilityDbDir
            {
                get
                {
                    if (_zalranexUtilityDbDir == null)
                    {
                        string path = ZalranexAuthorData.FullName;
                        path = System.IO.Path.Combine(path, "utility_DB");
                        _zalranexUtilityDbDir = new DirectoryInfo(path);
                        if (!_zalranexUtilityDbDir.Exists)
                        {
                            _zalranexUtilityDbDir.Create();
                        }
                    }
                    return _zalranexUtilityDbDir;
                }
            }

            private DirectoryInfo _zalranexEkbsImportDir;
            /// <summary>
            /// Each import/export property below creates a fixed-name child of
            /// ZalranexUtilityDbDir. Reading any one of them therefore creates the whole chain from
            /// local application data down.
            /// </summary>
            public DirectoryInfo ZalranexEkbsImportDir
            {
                get
                {
                    if (_zalranexEkbsImportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "EKBS_Files_x_import");
                        _zalranexEkbsImportDir = new DirectoryInfo(path);
                        if (!_zalranexEkbsImportDir.Exists)
                        {
                            _zalranexEkbsImportDir.Create();
                        }
                    }
                    return _zalranexEkbsImportDir;
                }
            }

            private DirectoryInfo _zalranexEkbsExportDir;
            public DirectoryInfo ZalranexEkbsExportDir
            {
                get
                {
                    if (_zalranexEkbsExportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "EKBS_Files_da_export");
                        _zalranexEkbsExportDir = new DirectoryInfo(path);
                        if (!_zalranexEkbsExportDir.Exists)
                        {
                            _zalranexEkbsExportDir.Create();
                        }
                    }
                    return _zalranexEkbsExportDir;
                }
            }

            private DirectoryInfo _zalranexHierarchyImportDir;
            public DirectoryInfo ZalranexHierarchyImportDir
            {
                get
                {
                    if (_zalranexHierarchyImportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "GERARCHIA_Files_x_import");
                        _zalranexHierarchyImportDir = new DirectoryInfo(path);
                        if (!_zalranexHierarchyImportDir.Exists)
                        {
                            _zalranexHierarchyImportDir.Create();
                        }
                    }
                    return _zalranexHierarchyImportDir;
                }
            }

            private DirectoryInfo _zalranexHierarchyExportDir;
            public DirectoryInfo ZalranexHierarchyExportDir
            {
                get
                {
                    if (_zalranexHierarchyExportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "GERARCHIA_Files_da_export");
                        _zalranexHierarchyExportDir = new DirectoryInfo(path);
                        if (!_zalranexHierarchyExportDir.Exists)
                        {
                            _zalranexHierarchyExportDir.Create();
                        }
                    }
                    return _zalranexHierarchyExportDir;
                }
            }
             private DirectoryInfo _zalranexPresetsImportDir;
            public DirectoryInfo ZalranexPresetsImportDir
            {
                get
                {
                    if (_zalranexPresetsImportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "PRESETS_IN");
                        _zalranexPresetsImportDir = new DirectoryInfo(path);
                        if (!_zalranexPresetsImportDir.Exists)
                        {
                            _zalranexPresetsImportDir.Create();
                        }
                    }
                    return _zalranexPresetsImportDir;
                }
            }

            private DirectoryInfo _zalranexPresetsExportDir;
            public DirectoryInfo ZalranexPresetsExportDir
            {
                get
                {
                    if (_zalranexPresetsExportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "PRESETS_EX");
                        _zalranexPresetsExportDir = new DirectoryInfo(path);
                        if (!_zalranexPresetsExportDir.Exists)
                        {
                            _zalranexPresetsExportDir.Create();
                        }
                    }
                    return _zalranexPresetsExportDir;
                }
            }

            private DirectoryInfo _zalranexParametersImportDir;
            public DirectoryInfo ZalranexParametersImportDir
            {
                get
                {
                    if (_zalranexParametersImportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "PARAMETRI_IN");
                        _zalranexParametersImportDir = new DirectoryInfo(path);
                        if (!_zalranexParametersImportDir.Exists)
                        {
                            _zalranexParametersImportDir.Create();
                        }
                    }
                    return _zalranexParametersImportDir;
                }
            }

            private DirectoryInfo _zalranexParametersExportDir;
            public DirectoryInfo ZalranexParametersExportDir
            {
                get
                {
                    if (_zalranexParametersExportDir == null)
                    {
                        string path = ZalranexUtilityDbDir.FullName;
                        path = System.IO.Path.Combine(path, "PARAMETRI_EX");
                        _zalranexParametersExportDir = new DirectoryInfo(path);
                        if (!_zalranexParametersExportDir.Exists)
                        {
                            _zalranexParametersExportDir.Create();
                        }
                    }
                    return _zalranexParametersExportDir;
                }
            }

            private DirectoryInfo _zalranexLogDir;
            /// <summary>
            /// A "logs" folder under ZalranexAuthorData, next to "utility_DB" and "backup".
            /// </summary>
            public DirectoryInfo ZalranexLogDir
            {
                get
                {
                    if (_zalranexLogDir == null)
                    {
                        string path = ZalranexAuthorData.FullName;
                        path = System.IO.Path.Combine(path, "logs");
                        _zalranexLogDir = new DirectoryInfo(path);
                        if (!_zalranexLogDir.Exists)
                        {
                            _zalranexLogDir.Create();
                        }
                    }
                    return _zalranexLogDir;
                }
            }

            private string _zalvetixSchemaDir;
            /// <summary>
            /// Held as a string, not a DirectoryInfo. An empty or null field means "use the
            /// default", so the getter falls back to ZalvetixAppData\Schema whenever nothing, or an
            /// empty string, has been stored.
            /// </summary>
            public string ZalvetixSchemaDir
            {
                get
                {
                    if(string.IsNullOrEmpty(_zalvetixSchemaDir))
                    {
                        _zalvetixSchemaDir = System.IO.Path.Combine(ZalvetixAppData.FullName, "Schema");
                        if (!Directory.Exists(_zalvetixSchemaDir))
                        {
                            Directory.CreateDirectory(_zalvetixSchemaDir);
                        }
                    }
                    return _zalvetixSchemaDir;
                }
                set
                {
                    // A null value is ignored and the previous path kept. Any other value is
                    // stored even if creating the folder fails, because the exception is
                    // swallowed.
                    if (value != null)
                    {
                        try
                        {
                            if (!Directory.Exists(value))
                            {
                                Directory.CreateDirectory(value);
                            }
                        }
                        catch (Exception) { }
                        _zalvetixSchemaDir = value;
                    }
                }
            }

            #endregion

            /// <summary>
            /// Picks the installation folder of the program. On a 32-bit system only
            /// ProgramFiles\ZALRANEX is checked. On a 64-bit system the ProgramFilesX86 copy wins
            /// when both exist. The result is null when no candidate exists.
            /// </summary>
            private static DirectoryInfo GetZALRANEXProgramFilesDir()
            {
                DirectoryInfo di = null;
                if (GetOSArchitecture() == 32)
                {
                    string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "ZALRANEX");
                    if (Directory.Exists(path))
                    {
                        di = new DirectoryInfo(path);
                    }
                }
                else
                {
                    string path_x64 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "ZALRANEX");
                    string path_x32 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "ZALRANEX");
                    // Checking the x86 root first means a 32-bit install is preferred over a
                    // 64-bit one on 64-bit Windows.
                    if (Directory.Exists(path_x32))
                    {
                        di = new DirectoryInfo(path_x32);
                    }
                    else if (Directory.Exists(path_x64))
                    {
                        di = new DirectoryInfo(path_x64);
                    }
                }
                return di;
            }

            /// <summary>
            /// Same search as the overload above, but each candidate has the subfolder appended
            /// before the existence check, so "ZALRANEX" alone existing is not enough.
            /// </summary>
            private static DirectoryInfo GetZALRANEXProgramFilesDir(string subfolder)
            {
                DirectoryInfo di = null;
                if (GetOSArchitecture() == 32)
                {
                    string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "ZALRANEX");
                    path = System.IO.Path.Combine(path, subfolder);
                    if (Directory.Exists(path))
                    {
                        di = new DirectoryInfo(path);
                    }
                }
                else
                {
                    string path_x64 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "ZALRANEX");
                    string path_x32 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "ZALRANEX");
                    path_x64 = System.IO.Path.Combine(path_x64, subfolder);
                    path_x32 = System.IO.Path.Combine(path_x32, subfolder);
                    if (Directory.Exists(path_x32))
                    {
                        di = new DirectoryInfo(path_x32);
                    }
                    else if (Directory.Exists(path_x64))
                    {
                        di = new DirectoryInfo(path_x64);
                    }
                }
                return di;
            }

            /// <summary>
            /// Returns 32 or 64 from the PROCESSOR_ARCHITECTURE variable of this process, not from
            /// the operating system.
            /// </summary>
            public static int GetOSArchitecture()
            {
                string pa =
               Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // Compares only the first three characters, ignoring case. "x86" or "X86" gives
                // 32, "AMD64" gives 64, and a missing or empty variable falls back to 32.
                return ((string.IsNullOrEmpty(pa) ||
                         string.Compare(pa, 0, "x86", 0, 3, true) == 0) ? 32 : 64);
            }

            private DirectoryInfo _tempDir;
            /// <summary>
            /// Prefers the TEMP environment variable. Without it, the folder is the internet cache
            /// or, failing that, the system temp path. The result is created if missing and then
            /// cached.
            /// </summary>
            public DirectoryInfo TempDir
            {
                get
                {
                    if (_tempDir == null)
                    {
                        string path = Environment.GetEnvironmentVariable("TEMP");
                        if (!string.IsNullOrEmpty(path))
                        {
                            _tempDir = new DirectoryInfo(path);
                        }
                        else
                        {
                            string cache = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                            // Mono has no internet cache folder: the system's temporary folder stands in.
                            _tempDir = new DirectoryInfo(string.IsNullOrEmpty(cache) ? System.IO.Path.GetTempPath() : cache);
                        }
                        if (!_tempDir.Exists) _tempDir.Create();
                    }
                    return _tempDir;
                }
            }

            /// <summary>
            /// Builds a unique path without creating anything: for "report.xml" it returns
            /// TempDir\&lt;new guid&gt;_report.xml.
            /// </summary>
            public string GetNewTemporyFilePath(string suffix)
            {
                string guid = Guid.NewGuid().ToString();
                suffix = guid + "_" + suffix;
                return System.IO.Path.Combine(TempDir.FullName, suffix);
            }

            /// <summary>
            /// Compares only the name of the file's folder with TempDir's name. A file in any
            /// folder with the same last segment, for example D:\data\Temp\a.txt when TempDir ends
            /// in "Temp", also counts as temporary.
            /// </summary>
            public bool IsFileTemp(string file)
            {
                var fi = new FileInfo(file);
                if (fi.Directory != null)
                {
                    if (fi.Directory.Name != null)
                    {
                        if (fi.Directory.Name.Equals(TempDir.Name)) return true;
                    }
                }
                return false;
            }
        }

        #endregion
        /// <summary>
        /// The address used when the settings hold no server address. It is also the prefix that
        /// ReplaceServerAddress swaps for the configured server.
        /// </summary>
        public const string SERVER_BASE = "http://localhost:8080/axis2-secure/";
        /// <summary>
        /// Filled when the class is first initialised, through Singleton&lt;SettaggiReader&gt;.
        /// Instance returns this field.
        /// </summary>
        private static SettaggiReader _singleton = Singleton<SettaggiReader>.Instance;

        #region singleton

        /// <summary>
        /// Counts constructor runs. It is only incremented and never read here.
        /// </summary>
        private static int instances = 0;

        /// <summary>
        /// Private, so the single instance comes from Singleton&lt;SettaggiReader&gt;.
        /// </summary>
        private SettaggiReader() :
            base()
        {
            instances++;
            // Turns the indexer's "Item[]" notification into a "Settings" notification, so
            // bindings on Settings refresh after any indexer write. "AllItems" and per-key names
            // are deliberately ignored.
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "Item[]")
                {
                    OnPropertyChanged("Settings");
                }
                else if (e.PropertyName == "AllItems" || e.PropertyName == "[ServerResourceDir]" || e.PropertyName == "[ServerRestGroup]")
                {
                    // non faccio niente
                }
            });
        }

        public static SettaggiReader Instance
        {
            get
            {
                return _singleton;
            }
        }

        #endregion

        #region Settaggi variables

        /// <summary>
        /// Fetches configuration pallets asynchronously. GetConfigurationPallets subscribes to its
        /// ConfigurationPalletObjReceived event.
        /// </summary>
        private ConfigurationPallet _cpReader = new ConfigurationPallet();

        /// <summary>
        /// Pallets received so far, keyed by the key the reader reports. GetConfigurationPallets
        /// clears it on every call.
        /// </summary>
        private Dictionary<string, IConfigurationPalletObject> _configurationPallets = null;

        private SettingsPim _pimSettings;

        private string _settingsFile;
        
        private string _installConfigFile;

        private string _contextLang = "it";
        
        /// <summary>
        /// Sorted so that enumeration follows key order. It stays null until the first read of
        /// Settings, which also loads it.
        /// </summary>
        private SortedDictionary<string, StringWrapper> _settings;

        /// <summary>
        /// Server-supplied values merged in by SetServerConfig. Keys are never removed.
        /// </summary>
        private ObservableDictionary<string, string> _serverConfig;

        #endregion
        
        #region Settaggi properties

        /// <summary>
        /// Created empty on first read, so callers never see null.
        /// </summary>
        public Dictionary<string, IConfigurationPalletObject> ConfigurationPallets
        {
            get
            {
                if (_configurationPallets == null)
                {
                    _configurationPallets = new Dictionary<string, IConfigurationPalletObject>();
                }
                return _configurationPallets;
            }
            private set
            {
                _configurationPallets = value;
                OnPropertyChanged(nameof(ConfigurationPallets));
            }
        }

        /// <summary>
        /// Reads through PimSettings, so the first call may load or create the config file.
        /// </summary>
        public string Username
        {
            get { return this.PimSettings.authentication.credentials.username; }
        }

        /// <summary>
        /// Loaded on first read. An existing config file is parsed. Otherwise a new object is
        /// seeded from the install config, if present, and saved at once, so later runs load it
        /// from disk.
        /// </summary>
        public SettingsPim PimSettings
        {
            get
            {
                if (_pimSettings == null)
                {
                    // SettingsFile resolves ZalranexPimConfigDir, so this check also creates the
                    // config folder.
                    if (File.Exists(this.SettingsFile))
                    {
                        _pimSettings = SettingsPim.LoadFromFile(this.SettingsFile);
                    }
                    else
                    {
                        // creo l'eventuale file di configurazione
                        _pimSettings = new SettingsPim();

                        // devo controllare se esiste un file di installazione
                        // se esiste uso il server, le credentials e le impostazioni app come preset di default
                        if (File.Exists(InstallConfigFile))
                        {
                            // Any failure in reading the install config is swallowed. The new
                            // settings keep whatever was copied before the failure and are still
                            // saved below.
                            try
                            {
                                XmlDocument config = new XmlDocument();
                                // A null resolver stops the XML loader from fetching DTDs or other
                                // external resources referenced by the install file.
                                config.XmlResolver = null;

                                config.Load(InstallConfigFile);

                                XmlElement root = config.DocumentElement;

                                // "descendant::" finds the first matching element at any depth
                                // under the root, so the install file's nesting does not matter.
                                XmlNode server_node = root.SelectSingleNode("descendant::server");
                                if (server_node != null)
                                {
                                    _pimSettings.server.address = server_node.InnerText;
                                }

                                XmlNode username_node = root.SelectSingleNode("descendant::username");
                                if (username_node != null)
                                {
                                    _pimSettings.authentication.credentials.username = username_node.InnerText;
                                }

                                XmlNode password_node = root.SelectSingleNode("descendant::password");
                                if (password_node != null)
                                {
                                    _pimSettings.authentication.credentials.password = password_node.InnerText;
                                }

                                // The install file is parsed a second time as a full settings
                                // file, and only its app sections are kept as presets.
                                _pimSettings.app = SettingsPim.LoadFromFile(InstallConfigFile).app;
                            }
                            catch (Exception ) { }
                            
                            
                        }

                        // Runs whether or not an install file was found, so after the first access
                        // the config file always exists.
                        _pimSettings.SaveToFile(this.SettingsFile);
                    }
                   
                }
                return _pimSettings;

            }
            // Writes the file immediately and then notifies. Assigning a new object replaces the
            // whole cached configuration.
            set
            {
                _pimSettings = value;
                _pimSettings.SaveToFile(this.SettingsFile);
                OnPropertyChanged(nameof(PimSettings));
            }


        }

        /// <summary>
        /// Questa proprietà permette di accedere ai settaggi in maniera trasparente.
        /// </summary>
        public string this[string index]
        {
            // Keys starting with "user" or "pass", in any case (for example "Username" or
            // "PASSWORD"), are answered from the credentials rather than the Settings map. Null,
            // empty or unknown keys give null.
            get
            {
                if (string.IsNullOrEmpty(index)) return null;

                if (index.ToLower().StartsWith("user"))
                {
                    return PimSettings.authentication.credentials.username;
                }
                if (index.ToLower().StartsWith("pass"))
                {
                    return PimSettings.authentication.credentials.password;
                }

                // Reading Settings here can trigger the first load through GetSettaggi.
                if (this.Settings.ContainsKey(index)) return this.Settings[index].Value;

                return null;
            }
            // Unlike the getter, the setter has no "user"/"pass" routing. Writing this["Username"]
            // stores a map entry, while reading it still returns the credential.
            set
            {
                if (this.Settings.ContainsKey(index))
                {
                    this.Settings[index].Value = value;
                }
                else
                {
                    var wrapper = new StringWrapper(value);
                    this.Settings.Add(index, wrapper);
                }
                // "[key]" lets a binding on one key refresh. "Item[]" is turned into "Settings" by
                // the handler added in the constructor.
                OnPropertyChanged("[" + index + "]");
                OnPropertyChanged("Item[]");
            }
        }

        /// <summary>
        /// Typed as the interface. SettingsFile casts it back to SpecialFolders to reach
        /// ZalranexPimConfigDir.
        /// </summary>
        public ISettaggiSpecialFolders SpecialFoldersProperty
        {
            get
            {
                return Singleton<SpecialFolders>.Instance;
            }
        }

        public string SettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(_settingsFile))
                {
                    // This reads ZalranexPimConfigDir, which creates the folder but not the file.
                    _settingsFile = System.IO.Path.Combine(((SpecialFolders)this.SpecialFoldersProperty).ZalranexPimConfigDir.FullName, "zalranex-pim.config");
                }
                return _settingsFile;
            }
        }

        /// <summary>
        /// The install config is looked for in the folder of the assembly that defines this class.
        /// </summary>
        public string InstallConfigFile
        {
            get
            {
                if (string.IsNullOrEmpty(_installConfigFile))
                {
                    _installConfigFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location), "zalranex-pim.install.config");
                }
                return _installConfigFile;
            }
        }
        
        /// <summary>
        /// Starts as "it". Nothing in this class reads it.
        /// </summary>
        public string ContextLang
        {
            get { return _contextLang; }
            set { _contextLang = value; }
        }

        /// <summary>
        /// The getter loads on first use. The setter merges: it drops keys absent from the new map,
        /// then adds or replaces entries with the new map's wrapper objects, so old wrappers are
        /// not updated in place.
        /// </summary>
        public IDictionary<string, StringWrapper> Settings
        {
            get
            {
                // The empty map is stored before GetSettaggi runs. GetSettaggi reads Settings
                // again, and that read must see a non-null field instead of starting a second
                // load.
                if (_settings == null)
                {
                    _settings = new SortedDictionary<string, StringWrapper>();
                    GetSettaggi();
                }
                return _settings;
            }
            set
            {
                // ToList takes a snapshot, so removing keys during the loop does not break the
                // enumeration.
                foreach (KeyValuePair<string, StringWrapper> kvp in this._settings.ToList())
                {
                    if (!value.ContainsKey(kvp.Key))
                    {
                        this._settings.Remove(kvp.Key);
                    }
                }
                //aggiorno le nuove settings
                foreach (KeyValuePair<string, StringWrapper> kvp in value)
                {
                    // The new map's wrapper objects are stored, not copied.
                    if (!this._settings.ContainsKey(kvp.Key))
                    {
                        this._settings.Add(kvp.Key, kvp.Value);
                    }
                    else
                    {
                        this._settings[kvp.Key] = kvp.Value;
                    }
                }
                OnPropertyChanged(nameof(Settings));
            }
        }

        public ObservableDictionary<string, string> ServerConfig
        {
            get
            {
                if (_serverConfig == null)
                {
                    _serverConfig = new ObservableDictionary<string, string>();
                }
                return _serverConfig;
            }
        }

        #endregion


        /// <summary>
        ///  Metodo che verifica se la connessione e' possibile con le impostazioni attuali
        /// </summary>
        /// <returns>true se la connessione e' possibile; false altrimenti.
        /// Restituisce false anche nel caso in cui il webservice non sia stato ancora messo in produzione</returns>
        public bool TestConnection()
        {
            var request = new WebRequest();

            // This sends a GET to the server base plus "zalvetixInfo/getInfo" and returns whatever
            // the request reports.
            return request.Request(GetServerRestAPIBase() + "zalvetixInfo/getInfo", "GET", "");
            
        }

        #region Metodi pubblici

        /// <summary>
        ///  Metodo di utilita' che serve per creare un file.
        /// </summary>
        /// <param name="file">percorso del file che dovra' essere creato</param>
        /// <param name="contents">contenuti che dovranno esser presenti nel file <paramref name="file"/></param>
        /// <returns>true se il file e' stato creato con successo; false, in caso di fallimento.</returns>
        public static bool TryCreateFile(string file, string contents)
        {
            // Returns false instead of throwing on any failure, including a null contents string,
            // because ToByteArray throws inside the try. File.Create truncates an existing file.
            bool ok = false;
            try
            {
                byte[] fileContents = ToByteArray(contents);

                // The stream is disposed before returning, so the file is closed whether or not
                // the write succeeded.
                using (FileStream fileStream = File.Create(file))
                {
                    if (fileStream.CanWrite)
                    {
                        fileStream.Write(fileContents, 0, fileContents.Count());
                        ok = true;
                    }
                }

            }
            catch (Exception)
            {
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Encodes as UTF-8. GetBytes writes no byte-order mark.
        /// </summary>
        public static byte[] ToByteArray(String str)
        {
            var encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// True whenever a password is set, even an empty string; only a missing authentication,
        /// missing credentials or a null password give false.
        /// </summary>
        public bool UseAuthorization
        {
            get
            {
                return this.PimSettings.authentication != null && this.PimSettings.authentication.credentials != null &&
                          this.PimSettings.authentication.credentials.password != null;
            }
        }

        /// <summary>
        /// Metodo atto al caricamento da file system di tutte le impostazioni presenti nel file di configurazione di ZALVETIX.
        /// </summary>
        public int GetSettaggi()
        {
            // Returns 0 in every case. When the config file does not yet exist, nothing is loaded
            // and no defaults are added, so Settings stays empty, but the two notifications at the
            // end are still raised.
            var res = 0;

            if (File.Exists(SettingsFile))
            {
                // Polls every 350 ms until the utility reports the file free, so this call blocks
                // the calling thread while another process holds the file.
                while (ZALRANEX.Utils.IsFileUsedbyAnotherProcess(SettingsFile))
                {
                    Thread.Sleep(350);
                }

                // Author settings live in the app section named "author". A missing section is
                // created here, so the copy and the write-back below always have a target.
                var author_settings = PimSettings.app.Where(app => app.name == "author").FirstOrDefault();

                if (author_settings == null)
                {
                    author_settings = new ZALRANEX.Pim.Config.settingsApp { name = "author" };
                    PimSettings.app.Add(author_settings);
                }

                // Writes straight into the map, so no per-key change notifications fire. When the
                // file repeats a key, the last value wins.
                foreach (var s in author_settings.add)
                {
                    this.Settings[s.key] = new StringWrapper(s.value);
                }

                // Pushes a stored schema folder into SpecialFolders before the defaults run, so
                // the SchemaDir default below only applies when the file has none.
                if (this.Settings.ContainsKey("SchemaDir"))
                    SpecialFoldersProperty.ZalvetixSchemaDir = Settings["SchemaDir"].Value;

                // Adds any missing default keys to the map. It runs after the file values, so
                // values from the file always win over defaults.
                CheckSettingsKeysExist();

                // save in the context
                // and to file
                {
                    // Orders by key so that new entries are appended to the file in alphabetical
                    // order.
                    var sortedSettings = from xx in Settings orderby xx.Key select xx;
                    foreach (var kvp in sortedSettings)
                    {
                        var add = new ZALRANEX.Pim.Config.settingsAppAdd
                        {
                            key = kvp.Key,
                            value = kvp.Value.Value
                        };
                        // Only keys the author section does not yet contain are appended. Values
                        // of keys already in the file are left as loaded; SaveAllSettings is what
                        // overwrites them.
                        if (!author_settings.ContainsAdd(add.key))
                            author_settings.add.Add(add);
                    }

                    // Saving happens on every load, so defaults added in this call reach the file
                    // at once.
                    this.PimSettings.SaveToFile(this.SettingsFile);
                }

            }

            // "AllItems" is ignored by the constructor's handler. "Item[]" becomes a "Settings"
            // notification.
            OnPropertyChanged("AllItems");
            OnPropertyChanged("Item[]");
            return res;
        }

        #endregion

        #region Metodi Privati

        /// <summary>
        /// Triggered by the mediator message of this name. The message payload is not used.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Settings.GetConfigurationPallets")]
        public void LoadConfigurationPallets(object message)
        {
            this.GetConfigurationPallets();
        }

        /// <summary>
        /// Both requests are asynchronous. Results arrive one by one in the handler below, which
        /// fills the freshly cleared dictionary.
        /// </summary>
        public void GetConfigurationPallets()
        {
            // A new subscription is added on every call, and the handler removes it when the queue
            // count reaches zero.
            _cpReader.ConfigurationPalletObjReceived += new Action<string, IConfigurationPalletObject, int>(_cpReader_ConfigurationPalletObjReceived);

            ConfigurationPallets.Clear();

            _cpReader.GetConfigurationPalletAsync<SettingsLang>("ZALRANEX-PIM_Settings_Translations");
            _cpReader.GetConfigurationPalletAsync<WorkflowSettings>("ZALRANEX-PIM_Settings_Workflow");
        }

        /// <summary>
        /// Stores each received pallet, replacing any earlier one with the same key. When the
        /// reported queue count is 0, it unsubscribes and tells mediator listeners that the pallets
        /// were updated. Any exception is swallowed, so a failed pallet is simply missing.
        /// </summary>
        private void _cpReader_ConfigurationPalletObjReceived(string key, IConfigurationPalletObject cpo, int queue)
        {
            try
            {
                if (queue==0)
                {
                    // Removing a new delegate works because delegates built from the same method
                    // and target compare equal.
                    _cpReader.ConfigurationPalletObjReceived -= new Action<string, IConfigurationPalletObject, int>(_cpReader_ConfigurationPalletObjReceived);
                }
                
                if (!ConfigurationPallets.ContainsKey(key))
                {
                    ConfigurationPallets.Add(key, cpo);
                }
                else
                {
                    ConfigurationPallets[key] = cpo;
                }

                if (queue == 0)
                {
                    Mediator.NotifyColleagues<string>("ZALRANEX.Settings.ConfigurationPalletsUpdated", "OK");
                }
            }
            catch (Exception ) { }
        }


        /// <summary>
        /// Adds each known key with its default only when it is absent, so existing values are
        /// never overwritten, apart from the Schema.RemoteLocation rewrite below. Entries go
        /// straight into the map without notifications; the caller raises them afterwards.
        /// </summary>
        private void CheckSettingsKeysExist()
        {
            if (!this.Settings.ContainsKey("AskBeforeClose"))
            {
                this.Settings.Add("AskBeforeClose", new StringWrapper("1"));
            }

            if (!this.Settings.ContainsKey("BloccoTestoElementoWidth"))
            {
                this.Settings.Add("BloccoTestoElementoWidth", new StringWrapper("700"));
            }

            if (!this.Settings.ContainsKey("CharsToDelimit"))
            {
                this.Settings.Add("CharsToDelimit", new StringWrapper("'"));
            }

            if (!this.Settings.ContainsKey("CommandsExpanded"))
            {
                this.Settings.Add("CommandsExpanded", new StringWrapper("False"));
            }
            

            if (!this.Settings.ContainsKey("CultureOverride"))
            {
                this.Settings.Add("CultureOverride", new StringWrapper("it-IT"));
            }

            if (!this.Settings.ContainsKey("EKBTreeOpen"))
            {
                this.Settings.Add("EKBTreeOpen", new StringWrapper("false"));
            }

            // This key is removed on every load. With the write-back in GetSettaggi appending only
            // missing keys, the entry still stays in the file until SaveAllSettings rewrites it.
            if (Settings.ContainsKey("VirtualizedTreeView"))
            {
                Settings.Remove("VirtualizedTreeView");
            }

            if (!this.Settings.ContainsKey("RefreshAfterSave"))
            {
                this.Settings.Add("RefreshAfterSave", new StringWrapper("false"));
            }
            if (!this.Settings.ContainsKey("SearchResultsSize"))
            {
                this.Settings.Add("SearchResultsSize", new StringWrapper("20"));
            }

            if (!this.Settings.ContainsKey("ContentTextFontSize"))
            {
                this.Settings.Add("ContentTextFontSize", new StringWrapper("14"));
            }

            if (!this.Settings.ContainsKey("Validate"))
            {
                this.Settings.Add("Validate", new StringWrapper("true"));
            }

            if (!this.Settings.ContainsKey("RefreshAfterSave"))
            {
                this.Settings.Add("RefreshAfterSave", new StringWrapper("true"));
            }

            if (!this.Settings.ContainsKey("BA.ContentFontSize"))
                this.Settings.Add("BA.ContentFontSize", new StringWrapper("12"));

            if (!this.Settings.ContainsKey("BA.DefaultPercentage"))
                this.Settings.Add("BA.DefaultPercentage", new StringWrapper("85"));


            if (!this.Settings.ContainsKey("ServerProtocol"))
                this.Settings.Add("ServerProtocol", new StringWrapper("http"));

            if (!this.Settings.ContainsKey("TranslationContext"))
                this.Settings.Add("TranslationContext", new StringWrapper("DEMO"));

            // Takes the current schema folder from SpecialFolders. If that was never set, reading
            // it creates the default Schema folder under ZalvetixAppData.
            if (!this.Settings.ContainsKey("SchemaDir"))
                this.Settings.Add("SchemaDir", new StringWrapper(this.SpecialFoldersProperty.ZalvetixSchemaDir));

            if (!this.Settings.ContainsKey("ServerOICodeVersionDiv"))
            {
                this.Settings.Add("ServerOICodeVersionDiv", new StringWrapper("-|_|-"));
            }

            //Server default Pallet Type
            if (!this.Settings.ContainsKey("Tipo_Pallet_Default"))
            {
                this.Settings.Add("Tipo_Pallet_Default", new StringWrapper("PALLET"));
            }

            //Server default GL Type
            if (!this.Settings.ContainsKey("Tipo_GL_Default"))
            {
                this.Settings.Add("Tipo_GL_Default", new StringWrapper("Standard"));
            }

            //Server default OI Type
            if (!this.Settings.ContainsKey("Tipo_OI_Default"))
            {
                this.Settings.Add("Tipo_OI_Default", new StringWrapper("Standard"));
            }

            if (!Settings.ContainsKey("AuthorTcpPort"))
            {
                Settings.Add("AuthorTcpPort", new StringWrapper("36512"));
            }
            if (!Settings.ContainsKey("SelectorAddress"))
            {
                Settings.Add("SelectorAddress", new StringWrapper("localhost:36513"));
            }
            if (!Settings.ContainsKey("TranslatorAddress"))
            {
                Settings.Add("TranslatorAddress", new StringWrapper("localhost:36514"));
            }
            // A stored value equal to either of the two addresses tested below is replaced with
            // the current default. Any other stored value is kept.
            if (!Settings.ContainsKey("Schema.RemoteLocation"))
            {
                Settings.Add("Schema.RemoteLocation", new StringWrapper(
                    "http://docs.schema-host.example/schema/"
                    ));
            }
            else
            {
                // This write goes through the indexer, so unlike the other defaults it raises
                // change notifications.
                if (this["Schema.RemoteLocation"].Equals ("https://203.0.113.10:8843/schema")
                    ||
                    this["Schema.RemoteLocation"].Equals("http://www.legacy-site.example/schema/")
                    )
                    this["Schema.RemoteLocation"] = "http://docs.schema-host.example/schema/";

            }

            if (!this.Settings.ContainsKey("RestDefaultMimeType"))
                this.Settings.Add("RestDefaultMimeType", new StringWrapper("application/json"));

            if (!this.Settings.ContainsKey("RestDefaultDateFormat"))
                this.Settings.Add("RestDefaultDateFormat", new StringWrapper("yyyy-MM-dd HH:mm:ss.SSSXXX"));

            if (!this.Settings.ContainsKey("AdvancedUnitLog.Enabled"))
                this.Settings.Add("AdvancedUnitLog.Enabled", new StringWrapper("false"));
            if (!this.Settings.ContainsKey("AdvancedUnitLog.EnableHistoryFromToolbar"))
                this.Settings.Add("AdvancedUnitLog.EnableHistoryFromToolbar", new StringWrapper("false"));
            if (!this.Settings.ContainsKey("AdvancedUnitLog.IsFileMandatory"))
                this.Settings.Add("AdvancedUnitLog.IsFileMandatory", new StringWrapper("false"));
            if (!this.Settings.ContainsKey("AdvancedUnitLog.FileUploadPath"))
                this.Settings.Add("AdvancedUnitLog.FileUploadPath", new StringWrapper(""));

            if (!this.Settings.ContainsKey("EnablePopupToEditCellContent"))
                this.Settings.Add("EnablePopupToEditCellContent", new StringWrapper("false"));

            if (!this.Settings.ContainsKey("Special.LocaleSchemOnly"))
                this.Settings.Add("Special.LocaleSchemOnly", new StringWrapper("false"));

            if(!this.Settings.ContainsKey("AlwaysDuplicateUnitsDuringPalletDuplication"))
                this.Settings.Add("AlwaysDuplicateUnitsDuringPalletDuplication", new StringWrapper("false"));

            if (!this.Settings.ContainsKey("DigitsNumeberOfServerGeneratedPalletCode"))
                this.Settings.Add("DigitsNumeberOfServerGeneratedPalletCode", new StringWrapper("4"));

            if (!this.Settings.ContainsKey("EnableTypeMenus"))
                this.Settings.Add("EnableTypeMenus", new StringWrapper("true"));

            if (!this.Settings.ContainsKey("AlwaysShowInfoBar"))
                this.Settings.Add("AlwaysShowInfoBar", new StringWrapper("false"));

            if (!this.Settings.ContainsKey("SaveAsSUThenRefresh"))
                this.Settings.Add("SaveAsSUThenRefresh", new StringWrapper("false"));

            if (!this.Settings.ContainsKey("PalletCodeRoots"))
                this.Settings.Add("PalletCodeRoots", new StringWrapper(""));
        }

        /// <summary>
        /// Reading Settings here can trigger the first load.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return this.Settings.ContainsKey(key);
        }

        /// <summary>
        /// Asks mediator listeners for server information first. It then writes every map value
        /// into the "author" section, updating existing entries and adding new ones, and saves the
        /// whole file. Keys already removed from the map stay in the file.
        /// </summary>
        public bool SaveAllSettings()
        {
            var res = false;
            // 1. save all settings
            Mediator.NotifyColleagues<string>("ZALRANEX.GetServerInfo", "");

            // The "author" entry is added here when it is missing.
            var author_settings = this.PimSettings.app.Where(a => a.name == "author").FirstOrDefault();
            if (author_settings == null)
            {
                author_settings = new ZALRANEX.Pim.Config.settingsApp { name = "author" };
                this.PimSettings.app.Add(author_settings);
            }

            // The map is only read here, so iterating its Keys is unaffected by the changes to the
            // author list.
            foreach (string key in this.Settings.Keys)
            {
                var add = author_settings.add.Where(x => x.key == key).FirstOrDefault();
                if (add == null)
                {
                    add = new ZALRANEX.Pim.Config.settingsAppAdd { key = key, value = this.Settings[key].Value };
                    author_settings.add.Add(add);
                }
                else
                {
                    add.value = this.Settings[key].Value;
                }
            }

            // save file
            this.PimSettings.SaveToFile(this.SettingsFile);

            return res;
        }

        private string GetServerAddressBase()
        {
            this["Server"] = this.PimSettings.server.address;

            string address = this["Server"];
            if (String.IsNullOrEmpty(address))
            {
                address = SERVER_BASE;
            }

            if (!address.EndsWith("/"))
            {
                address = address + "/";
            }

            return address;
        }

        /// <summary>
        /// Gives the same value as GetServerAddressBase, with its side effect on
        /// Settings["Server"].
        /// </summary>
        public string GetServerRestAPIBase()
        {
            return GetServerAddressBase();
        }

        /// <summary>
        /// Swaps every occurrence of SERVER_BASE in the string for the configured base. A URI
        /// without that exact prefix is returned unchanged.
        /// </summary>
        public string ReplaceServerAddress(string uri)
        {
            uri = uri.Replace(SERVER_BASE, GetServerAddressBase());

            return uri;
        }

        /// <summary>
        /// Same swap as above, applied to the URI's string form.
        /// </summary>
        public string ReplaceServerAddress(Uri address)
        {
            string url = address.ToString();

            url = url.Replace(SERVER_BASE, GetServerAddressBase());

            return url;
        }


        protected static string ReplaceServerAddress(Uri address, string newServerAddress)
        {
            var url = address.ToString();
            var urlParts = url.Split(new[] { "//" }, StringSplitOptions.None);

            if (urlParts.Length > 1)
            {
                var serverAndResource = urlParts[1];
                var serverAndResourceArray = serverAndResource.Split('/');

                if (serverAndResourceArray.Length > 1)
                {
                    var server = serverAndResourceArray[0];

                    url = url.Replace(server, newServerAddress);
                }
            }

            return url;
        }

        /// <summary>
        /// Triggered by the mediator message of this name. Only an ObservableDictionary&lt;string,
        /// string&gt; payload is applied; any other payload is ignored.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.SetAllServerConfig")]
        protected void SetServerConfig(object config)
        {
            // The lock covers only the queuing. The merge itself runs later on the calling
            // thread's dispatcher, and only while that dispatcher is processing its queue.
            lock (synclock) //serializzo
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    // Merges key by key, adding or overwriting entries, and then raises one
                    // notification for the whole dictionary.
                    if (config is ObservableDictionary<string, string>)
                    {
                        foreach (var kvp in ((ObservableDictionary<string, string>)config))
                        {
                            ServerConfig[kvp.Key] = kvp.Value;
                        }
                        OnPropertyChanged(nameof(ServerConfig));
                    }
                }));
            }
        }

        #endregion

        #region IZalvetixSettings Members

        /// <summary>
        /// Sets the address in PimSettings and in the Settings map. It returns whether the map now
        /// holds exactly that URL.
        /// </summary>
        bool IZalvetixSettings.SetServerAddress(string url)
        {
            this.PimSettings.server.address = url;
            // The indexer creates the "Server" entry in Settings when it is missing.
            // The new address is kept in memory only until something saves PimSettings.
            this["Server"] = url;
            return this.Settings["Server"].Value.Equals(url);
        }

        #endregion

        /// <summary>
        /// Static, so every instance shares this one lock.
        /// </summary>
        private static object synclock = new object();
    }
}
