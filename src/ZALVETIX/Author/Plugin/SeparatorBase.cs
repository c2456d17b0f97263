namespace ZALVETIX.Author.Plugin
{
    /// <summary>
    /// A separator line in the menu named by MenuGroup; it has no key and no command.
    /// </summary>
    public abstract class SeparatorBase : MenuItemBase
    {
        public override string MenuKey { get { return ""; } }

        public override bool IsSeparator { get { return true; } }
    }
}
