/*
 * Adds a File-menu entry whose command broadcasts the MF_MENU_FILE_EKB_DUPLICA_C message with an
 * empty string through the mediator, leaving the work to whichever colleagues subscribe to that
 * key.
 */
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuControlledEkbDuplicate : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_EKB_DUPLICA_C"; } }

        RelayCommand _command;

        public override ICommand Command { 
            get {
                // The command is built on first access and cached, so every later get returns the
                // same RelayCommand; the command parameter is ignored.
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            const string pluginName = "MF_MENU_FILE_EKB_DUPLICA_C";

                            Mediator.NotifyColleagues<string>(pluginName, "");
                        });
                }

                return _command;
            } }
    }
}
