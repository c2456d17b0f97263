/*
 * Declares a separator placed among the File menu items that share the MF_MENU_FILE group.
 */
using ZALVETIX.Author.ViewModel.Mediator;
using MVVm.Core;

namespace ZALVETIX.Author
{
    public class FileMenuSep1 : ZALVETIX.Author.Plugin.SeparatorBase
    {
        public override string MenuGroup { get { return "MF_MENU_FILE"; } }
    }
}
