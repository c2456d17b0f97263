/*
 * Holds the state and commands behind the PIM configuration view. It reads and writes the server
 * address and credentials directly on the shared PIM settings object, and it also covers the
 * connection status, a password-change flow and the proxy default-credentials flag in the
 * assembly's configuration file. Saving runs GetSettaggi on a BackgroundWorker. On success it
 * flags authorization as used, stores the server address and sends ZALRANEX.Login.Change, which
 * Status receives to test the connection again. A successful password change stores the new
 * password and runs the same save. SaveEnabled follows whether ServerAddress has non-blank text
 * and gates SaveCommand.
 */
using System.Collections.Generic;
using ZALVETIX.Author.Plugin.ViewModel;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using System;
using ZALVETIX.Author.DataModel;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using MVVm.Core;
using System.Configuration;
using System.Reflection;
using System.Net.Configuration;
using System.Security;
using System.Resources;
using System.Runtime.InteropServices;

namespace ZALVETIX.Author.PIM.Config.ViewModel
{
    /// <summary>
    ///     ViewModel of the PIM configuration.
    /// </summary>
    public class ConfigVM : AuthorViewModelBase
    {
        /// <summary>
        /// Raised by the Username setter only when the name actually changes. The view handles it
        /// by clearing its password box.
        /// </summary>
        public event EventHandler ClearPassword;

        /// <summary>
        /// Fetched from the container on every read rather than cached in a field.
        /// </summary>
        protected User _userDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<User>();
            }
        }

        #region ChangePassword
        private string _oldPassword;
        /// <summary>
        /// Like NewPassword and RepeatPassword, a null value reads as an empty string. The
        /// SaveNewPassword check therefore compares against "" before anything has been typed.
        /// </summary>
        public string OldPassword
        {
            get
            {
                return _oldPassword == null ? "" : _oldPassword;
            }
            set
            {
                _oldPassword = value;
                OnPropertyChanged("OldPassword");
            }
        }

        private string _newPassword;
        public string NewPassword
        {
            get
            {
                return _newPassword == null ? "" : _newPassword;
            }
            set
            {
                _newPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        private string _repeatPassword;
        public string RepeatPassword
        {
            get
            {
                return _repeatPassword == null ? "" : _repeatPassword;
            }
            set
            {
                _repeatPassword = value;
                OnPropertyChanged("RepeatPassword");
            }
        }

        private bool _onChangePassword = false;
        public bool OnChangePassword
        {
            get
            {
                return _onChangePassword;
            }
            set
            {
                _onChangePassword = value;
                OnPropertyChanged("OnChangePassword");
                // NotOnChangePassword is computed from this flag, so its change is announced here
                // too.
                OnPropertyChanged("NotOnChangePassword");

                // Leaving the change-password view also forgets the last change result, so
                // PasswordChanged and NotPasswordChanged both read false again.
                if (!_onChangePassword)
                {
                    _pwdChanged = null;
                    OnPropertyChanged("PasswordChanged");
                    OnPropertyChanged("NotPasswordChanged");
                }
            }
        }

        public bool NotOnChangePassword
        {
            get
            {
                return !OnChangePassword;
            }
        }

        public string Url
        {
            get
            {
                // Built by appending the console path to the configured address: an address A
                // gives A/console/change-password.html.
                return pimConfig.server.address + "/console/change-password.html";
            }
        }
        #endregion

        #region Info Server

        /// <summary>
        /// The connection is tested lazily. The first read of Connected calls TestConnection once
        /// and caches the result. Later reads return the cached value until the setter or Status
        /// replaces it.
        /// </summary>
        private bool _first = true;
        public bool Connected
        {
            get
            {
                if (_first)
                {
                    _first = false;
                    _connected = Settings.TestConnection();
                    OnPropertyChanged("Connected");
                    OnPropertyChanged("NotConnected");
                }

                return _connected;
            }
            set
            {
                _connected = value;
                OnPropertyChanged("Connected");
                OnPropertyChanged("NotConnected");
            }
        }
        private bool _connected = false;

        public bool NotConnected
        {
            get
            {
                return !Connected;
            }
        }

        /// <summary>
        /// Null until a password change reports back; after that it holds the last UserChange
        /// result.
        /// </summary>
        private bool? _pwdChanged = null;
        public bool PasswordChanged
        {
            get
            {
                // With no result yet, both PasswordChanged and NotPasswordChanged are false, so
                // neither success nor failure feedback shows. After a result, exactly one of them
                // is true.
                return !_pwdChanged.HasValue ? false : _pwdChanged.Value;
            }
        }

        public bool NotPasswordChanged
        {
            get
            {
                return !_pwdChanged.HasValue ? false : !_pwdChanged.Value;
            }
        }

        #endregion

        #region Config Pim
        /// <summary>
        /// Every property in this region works on the object returned by Settings.PimSettings, so
        /// edits change that object directly and no copy is kept here.
        /// </summary>
        private ZALRANEX.Pim.Config.settings pimConfig
        {
            get
            {
                return Settings.PimSettings;
            }
        }

        public string ServerAddress
        {
            get
            {
                return pimConfig.server.address;
            }
            set
            {
                pimConfig.server.address = value;
                OnPropertyChanged("ServerAddress");
                // Save stays disabled while the address is null, empty or whitespace.
                SaveEnabled = !string.IsNullOrWhiteSpace(ServerAddress);
            }
        }

        public string Username
        {
            get
            {
                return pimConfig.authentication.credentials.username;
            }
            set
            {
                // Only a real change of name wipes the stored password and the view's password
                // box. Assigning the same name keeps both.
                if (pimConfig.authentication.credentials.username != value)
                {
                    Password = "";
                    ClearPassword(this, new EventArgs());
                }
                pimConfig.authentication.credentials.username = value;
                OnPropertyChanged("Username");
                OnPropertyChanged("NoAuth");
                SaveEnabled = !string.IsNullOrWhiteSpace(ServerAddress);
            }
        }

        /// <summary>
        /// Builds an HTTP Basic header from the settings entries username and password. The text
        /// username:password is turned into ISO-8859-1 bytes and then Base64. For user u and
        /// password p, the text u:p yields Authorization: Basic dTpw.
        /// </summary>
        public string Auth
        {
            get 
            {
                var username = ((ISettings)Settings)["username"];
                var password = ((ISettings)Settings)["password"].ToCharArray();
                var pass = new StringBuilder();
                pass.Append(password);

                var hash = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(username + ":" + pass.ToString()));
                return ("Authorization: Basic " + hash);
            }
        }

        /// <summary>
        /// Copies the secure string into unmanaged memory to build a managed string. The finally
        /// block zeroes and frees that memory even when the conversion throws.
        /// </summary>
        private string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        public string Password
        {
            get
            {
                return pimConfig.authentication.credentials.password;
            }
            set
            {
                pimConfig.authentication.credentials.password = value;
                OnPropertyChanged("Password");
                OnPropertyChanged("NoAuth");
                SaveEnabled = !string.IsNullOrWhiteSpace(ServerAddress);
            }
        }
        #endregion

        #region SaveCommand
        private bool _saveEnabled;
        public bool SaveEnabled
        {
            get { return _saveEnabled; }
            set
            {
                // Returns early when the value is unchanged, so repeated assignments from the
                // setters above raise no PropertyChanged.
                if (_saveEnabled.Equals(value)) return;
                _saveEnabled = value;
                OnPropertyChanged("SaveEnabled");
            }
        }

        private RelayCommandNoView _saveCommand;
        private BackgroundWorker worker;

        /// <summary>
        /// Filled on first read with the strings 0 through 40 (41 entries). Later reads return the
        /// same list.
        /// </summary>
        public List<string> Number
        {
            get
            {
                if (_number.Count == 0)
                {
                    for (var i = 0; i <= 40; i++)
                    {
                        _number.Add(i.ToString());
                    }

                    OnPropertyChanged("Number");
                }

                return _number;
            }
        }

        private List<string> _number = new List<string>();

        /// <summary>
        /// Same pattern with the strings 0 through 100 (101 entries).
        /// </summary>
        public List<string> Percentage
        {
            get
            {
                if (_percentage.Count == 0)
                {
                    for (var i = 0; i <= 100; i++)
                    {
                        _percentage.Add(i.ToString());
                    }

                    OnPropertyChanged("Percentage");
                }

                return _percentage;
            }
        }
        private List<string> _percentage = new List<string>();

        public ICommandNoView SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // Execute starts the background save, which returns at once, and then writes
                    // the proxy settings on the calling thread. The proxy file is therefore saved
                    // before the background work finishes. CanExecute mirrors SaveEnabled.
                    _saveCommand = new RelayCommandNoView(
                        param =>
                        {
                            _saveCommandCmd();
                            SaveProxySettings();
                        },
                        param => SaveEnabled);
                }
                return _saveCommand;
            }
        }

        public ConfigVM()
        {
		    // Starts with Save enabled only when a non-blank server address is already configured.
		    SaveEnabled = !string.IsNullOrWhiteSpace(ServerAddress);                        
        }

        void _saveCommandCmd()
        {
            // A new worker is created on each call and replaces the one stored by the previous
            // call.
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(
              delegate(object sender, DoWorkEventArgs e)  
              {
                  // Save is disabled while GetSettaggi runs. Any exception it throws arrives as
                  // e.Error in the completed handler.
                  SaveEnabled = false;
                  ((ISettings)Settings).GetSettaggi();
              });
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
              delegate(object sender, RunWorkerCompletedEventArgs e)  
              {
                  // Save is enabled again whatever the outcome.
                  SaveEnabled = true;

                  if (e.Cancelled)
                  {
                      MessageBox.Show("Salvataggio annullato.");
                  }
                  else if (e.Error != null)
                  {
                      MessageBox.Show(String.Format("Salvataggio fallito.\n{0}", e.Error.Message));
                  }
                  else
                  {
                      // il salvataggio va a buon fine
                      ((ISettings)Settings)["UseAuthorization"] = true.ToString();
                      // Reached only when GetSettaggi finished without error or cancellation. The
                      // login-change message sent next reaches Status, which runs TestConnection
                      // again.
                      Settings.SetServerAddress(pimConfig.server.address);
                      Mediator.NotifyColleaguesAsync<string>("ZALRANEX.Login.Change", "success");
                  }

                  // Makes WPF re-query CanExecute, so buttons bound to SaveCommand pick up the
                  // restored SaveEnabled.
                  CommandManager.InvalidateRequerySuggested();
              });
            worker.RunWorkerAsync();
        }
        #endregion

        #region RestoreSettingsCommand
        private RelayCommandNoView _restoreSettingsCommand;

        public ICommandNoView RestoreSettingsCommand
        {
            get
            {
                if (_restoreSettingsCommand == null)
                {
                    _restoreSettingsCommand = new RelayCommandNoView(
                        param => 
                        {
                            // Writes the value returned by GetSettaggi to the console; no property
                            // of this class is updated from it.
                            Console.Write(((ISettings)Settings).GetSettaggi());
                        },
                        param => true);
                }
                return _restoreSettingsCommand;
            }
        }
        #endregion

        #region ChangePasswordViewCommand
        private RelayCommandNoView _changePasswordViewCommand;

        public ICommandNoView ChangePasswordViewCommand
        {
            get
            {
                if (_changePasswordViewCommand == null)
                {
                    // Only switches the view into change-password mode. CancelChangePassword sets
                    // the flag back, which also clears the last result.
                    _changePasswordViewCommand = new RelayCommandNoView(
                        param => OnChangePassword = true,
                        param => true);
                }
                return _changePasswordViewCommand;
            }
        }
        #endregion

        #region CancelChangePassword
        private RelayCommandNoView _cancelChangePassword;

        public ICommandNoView CancelChangePassword
        {
            get
            {
                if (_cancelChangePassword == null)
                {
                    _cancelChangePassword = new RelayCommandNoView(
                        param => OnChangePassword = false,
                        param => true);
                }
                return _cancelChangePassword;
            }
        }
        #endregion

        #region SaveNewPassword
        private RelayCommandNoView _saveNewPassword;

        public ICommandNoView SaveNewPassword
        {
            get
            {
                if (_saveNewPassword == null)
                {
                    // CanExecute needs three things: the old password equals the stored Password,
                    // the new one equals its repeat, and the new one is not empty. With Password
                    // abc, old abc, new x1 and repeat x1 it is enabled; with repeat x2 it is not.
                    _saveNewPassword = new RelayCommandNoView(
                        param =>
                        {
                            // The handler is attached to the User instance before UserChange is
                            // called, so the result reaches _userDM_ChangeUserCompleted.
                            _userDM.ChangeUserCompleted += _userDM_ChangeUserCompleted;
                            _userDM.UserChange(OldPassword, NewPassword, RepeatPassword, null);
                        },
                        param => (@OldPassword == Password && NewPassword == RepeatPassword && NewPassword != string.Empty));
                }
                return _saveNewPassword;
            }
        }

        void _userDM_ChangeUserCompleted(bool result)
        {
            // The outcome is published first. On success, the new password goes into the settings
            // and the full save runs again. Leaving the change view then resets _pwdChanged to
            // null, so after a success both flags read false. After a failure, NotPasswordChanged
            // stays true and the view stays open.
            _pwdChanged = result;
            OnPropertyChanged("PasswordChanged");
            OnPropertyChanged("NotPasswordChanged");
            if (result)
            {
                Password = NewPassword;
                _saveCommandCmd();
                OnChangePassword = false;
            }
        }
        #endregion

        #region SaveSettingsCommand
        private RelayCommandNoView _saveSettingsCommand;

        public ICommandNoView SaveSettingsCommand
        {
            get
            {
                if (_saveSettingsCommand == null)
                {
                    // Unlike SaveCommand, this writes all settings synchronously through
                    // SaveAllSettings, with no background worker and no login-change message, and
                    // then saves the proxy section. It is always enabled.
                    _saveSettingsCommand = new RelayCommandNoView(
                        param => 
                        {
                            ((ISettings)Settings).SaveAllSettings();
                            SaveProxySettings();
                        },
                        param => true);
                }
                return _saveSettingsCommand;
            }
        }
        #endregion

        #region Proxy
        private Configuration _config;
        private DefaultProxySection _proxySection;

        public bool ProxyUseDefaultCredentials
        {
            get
            {
                // The configuration and its defaultProxy section are opened on first use. The
                // setter changes only the in-memory section until SaveProxySettings writes it.
                if (_config == null || _proxySection == null)
                {
                    OpenProxySettings();
                }
                return _proxySection.UseDefaultCredentials;
            }
            set 
            {
                if (_config == null || _proxySection == null)
                {
                    OpenProxySettings(); 
                }
                _proxySection.UseDefaultCredentials = value;
            }
        }

        private void OpenProxySettings()
        {
            // Opens the .config file that belongs to the assembly containing this class.
            _config = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            _proxySection = (DefaultProxySection)_config.GetSection("system.net/defaultProxy");
        }

        private void SaveProxySettings()
        {
            Console.WriteLine(_proxySection.UseDefaultCredentials);
            // Writes only modified values and refreshes the section so later reads in this process
            // see them. A read-only section is not written; instead the user sees the CurrentValue
            // of T for PC_UNABLE_TO_SAVE_PROXY_SETTINGS.
            if (!_proxySection.IsReadOnly())
            {
                _config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("system.net/defaultProxy");
            }
            else
            {
                System.Windows.MessageBox.Show(T["PC_UNABLE_TO_SAVE_PROXY_SETTINGS"].CurrentValue);
            }
        }
        #endregion

        #region DialogSettings
        private RelayCommandNoView _dialogSettingsCommand;

        public ICommandNoView DialogSettingsCommand
        {
            get
            {
                if (_dialogSettingsCommand == null)
                {
                    _dialogSettingsCommand = new RelayCommandNoView(
                        param =>
                        {
                            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                            folderBrowserDialog.SelectedPath = ((ISettings)Settings)["SchemaDir"];

                            // The folder browser opens at the current SchemaDir. The setting is
                            // replaced only when the dialog result is OK, so Cancel leaves it
                            // unchanged.
                            if (folderBrowserDialog.ShowDialog().ToString() == "OK")
                            {
                                ((ISettings)Settings)["SchemaDir"] = folderBrowserDialog.SelectedPath;
                            }
                        },
                        param => true);
                }
                return _dialogSettingsCommand;
            }
        }
        #endregion

        /// <summary>
        /// Called through the mediator for ZALRANEX.Login.Change, including the message sent after
        /// a successful save. It tests the connection again, and the Connected setter raises both
        /// Connected and NotConnected.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Login.Change")]
        public void Status(object obj)
        {
            Connected = Settings.TestConnection();
        }
    }
}
