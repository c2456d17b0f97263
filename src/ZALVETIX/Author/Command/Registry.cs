namespace ZALVETIX.Author.Command
{
    /// <summary>
    /// The Author's command registrations; the commands themselves are the menu item plug-ins that
    /// MenuItemRegistry registers, so nothing is added here.
    /// </summary>
    public class Registry : StructureMap.Registry
    {
    }
}
