/*
 * Adds a File-menu entry whose command broadcasts MF_MENU_FILE_EKB_SALVA with an empty payload,
 * leaving the save itself to the mediator colleagues subscribed to that key.
 */
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuEkbSave : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_EKB_SALVA"; } }

        RelayCommand _command;

        public override ICommand Command { 
            get {
                // The command is built once on first access and reused; the command parameter is
                // ignored.
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            const string pluginName = "MF_MENU_FILE_EKB_SALVA";

                            Mediator.NotifyColleagues<string>(pluginName, "");
                        });
                }

                return _command;
            } }
    }
}
