/*
 * Adds a File-menu entry that shows the EKB view and then sends the same open message as the plain
 * open entry, with BACKUP as the payload.
 */
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuEkbOpenBackup : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_EKB_OPEN_BACKUP"; } }

        RelayCommand _command;

        public override ICommand Command { 
            get {
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            // The broadcast key is the plain open key, not this item's MenuKey, so
                            // receivers can tell a backup open from a normal one only by the
                            // payload.
                            const string pluginName = "MF_MENU_FILE_EKB_OPEN";
                            Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "EKB", "..." });
                            Mediator.NotifyColleagues<string>(pluginName, "BACKUP");
                        });
                }

                return _command;
            } }
    }
}
