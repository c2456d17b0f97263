using System.IO;

namespace ZALRANEX.Plugin
{
    /// <summary>
    /// The per-user folders of the ZALVETIX programs; each is created on first use.
    /// </summary>
    public interface ISettaggiSpecialFolders
    {
        DirectoryInfo ZalranexAuthorData { get; }

        DirectoryInfo ZalranexAuthorBackupDir { get; }

        string ZalvetixSchemaDir { get; set; }

        string GetNewTemporyFilePath(string suffix);

        bool IsFileTemp(string file);
    }
}
