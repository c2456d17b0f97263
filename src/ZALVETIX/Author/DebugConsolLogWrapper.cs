using System.IO;
using ZALRANEX.Logger;

namespace ZALVETIX.Author
{
    /// <summary>
    /// The Author's logger while it runs: each entry is echoed to the console and appended to
    /// %LOCALAPPDATA%\ZALRANEX\zalvetix.author.console.log.
    /// </summary>
    public class DebugConsolLogWrapper : LogWrapper
    {
        public DebugConsolLogWrapper()
            : base("zalvetix.author.console", Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ZALRANEX", "zalvetix.author.console.log"), LogLevel.Debug, false, true)
        {
        }
    }
}
