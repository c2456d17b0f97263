namespace ZALVETIX.Author
{
    using System.Windows.Input;

    using ZALVETIX.Author.Plugin;

    using MVVm.Core;

    /// <summary>
    /// Voce di menù come plugin per apertura dati da Backup
    /// </summary>
    public class FileMenuOiOpenBackup : MenuItemBase
    {
        /// <summary>
        /// Il comando (commmand) di routing associato
        /// </summary>
        private RelayCommand _command;

        /// <summary>
        /// The group key places this entry under the File menu; the menu key must be unique among
        /// menu plugins.
        /// </summary>
        private string _menuGroup = "MF_MENU_FILE";
        private string _menuKey = "MF_MENU_FILE_OI_OPEN_BACKUP";

        /// <summary>
        /// Ritorna il menu di riferimento
        /// </summary>
        public override string MenuGroup
        {
            get
            {
                return this._menuGroup;
            }
        }

        /// <summary>
        /// Ritorna la chiave del menu
        /// </summary>
        public override string MenuKey
        {
            get
            {
                return this._menuKey;
            }
        }

        /// <summary>
        /// Ritorna il comando associato
        /// </summary>
        public override ICommand Command
        {
            get
            {
                // The command is built on first read and reused after, so every binding gets the
                // same instance.
                if (this._command == null)
                {

                    this._command = new RelayCommand(
                        xx =>
                        {

                            // Selecting the entry brings a "..." OI document forward, then sends the
                            // "BACKUP" argument on the shared open message to it, as the EKB entry does.
                            Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "OI", "..." });
                            Mediator.NotifyColleagues("MF_MENU_FILE_OI_OPEN", "BACKUP");

                        }
                        );

                }

                return this._command;

            }


        }
    }
}
