/*
 * Adds a File-menu entry that creates a new EKB document and announces it with the Add.Document
 * mediator message. The same command also runs when a NewDoc mediator message names the ekb type,
 * using the message's second item as the command parameter.
 */
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.ViewModel;
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;
using System;
using System.Windows.Input;

namespace ZALVETIX.Author
{
    public class FileMenuEkbNew : ZALVETIX.Author.Plugin.MenuItemBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
        public override string MenuKey { get { return "MF_MENU_FILE_EKB_NUOVO"; } }
        RelayCommand _command;

        public override ICommand Command { 
            get {
                if(_command==null)
                {
                    _command = new RelayCommand(
                        (xx) =>
                        {
                            // The parameter is passed on only if it is a string; anything else
                            // reaches the EKB constructor as null.
                            IPluginDocument doc = new ZALVETIX.Author.UserControl.EKB(xx as string);
                            Mediator.NotifyColleagues<IPluginDocument>("Add.Document", doc);
                        });
                }

                return _command;
            } }

        [MediatorMessageSink("ZALVETIX.Author.MainWindow.NewDoc")]
        private void AddDocument(object param)
        {
            // The payload must be a string array with at least two items; any other payload is
            // ignored, and a shorter array fails at the second index. The type match is
            // case-insensitive, so {"EKB", "x"} runs the command with "x".
            string[] prm = param as string[];
            if (prm != null)
            {
                string type = prm[0];
                string action = prm[1];
                if (type != null && type.ToLower().Equals("ekb"))
                {
                   this.Command.Execute(action);
                }
            }
        }
    }
}
