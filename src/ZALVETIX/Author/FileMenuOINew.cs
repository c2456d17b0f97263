/*
 * Adds a File-menu entry that creates a new OI document and announces it with Add.Document. It
 * listens to the same NewDoc mediator message as the EKB entry and acts only when the named type
 * is oi, passing the message's second item to its command.
 */
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.ViewModel;
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuOINew : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_OI_NUOVO"; } }
        RelayCommand _command;

        public override ICommand Command { 
            get {
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            // A parameter that is not a string reaches the OI constructor as null.
                            IPluginDocument doc = new ZALVETIX.Author.UserControl.OI(xx as string);
                            Mediator.NotifyColleagues<IPluginDocument>("Add.Document", doc);
                        });
                }

                return _command;
            } }

        [MediatorMessageSink("ZALVETIX.Author.MainWindow.NewDoc")]
        private void AddDocument(object param)
        {
            // The payload must be a string array with at least two items: the type, then the value
            // for the command. The match is case-insensitive, so {"OI", "x"} runs the command with
            // "x", while {"ekb", ...} is left to the EKB entry.
            string[] prm = param as string[];
            if (prm != null)
            {
                string type = prm[0];
                string action = prm[1];
                if (type != null && type.ToLower().Equals("oi"))
                {
                    this.Command.Execute(action);
                }
            }

        }
    }
}
