/*
 * Adds a File-menu entry that, when run, first asks the main window to show the EKB view and then
 * broadcasts MF_MENU_FILE_EKB_OPEN with an empty payload.
 */
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuEkbOpen : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_EKB_OPEN"; } }

        RelayCommand _command;

        public override ICommand Command { 
            get {
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            const string pluginName = "MF_MENU_FILE_EKB_OPEN";
                            // The view message goes out before the open message, so colleagues
                            // handling the open find the EKB view already requested.
                            Mediator.NotifyColleagues<object[]>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "EKB", "..." });
                            Mediator.NotifyColleagues<string>(pluginName, "");
                        });
                }

                return _command;
            } }
    }
}
