namespace ZALVETIX.Author
{
    using ZALVETIX.Author.Plugin;

    /// <summary>
    /// Voce di menù come plugin Separator nel menu file
    /// </summary>
    public class FileMenuSep2 : SeparatorBase
    {

        /// <summary>
        /// Same group key as the File menu entries, so the separator is added to that menu.
        /// </summary>
        private string _menuGroup = "MF_MENU_FILE";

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

    }
}
