// Just set IE mode
// http://stackoverflow.com/questions/6798657/using-latest-ie-version-in-ie-webbrowser-control-through-wow64-dll-embedding-de
namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
    /// <summary>
    /// <para>
    /// This enum defines different modes for the WebBrowser control as specified at the following
    /// site:
    /// http://msdn.microsoft.com/en-us/library/ee330730%28VS.85%29.aspx#browser_emulation
    /// </para>
    /// </summary>
    public enum BrowserEmulationVersion
    {
        /// <summary>
        /// Values are explicit because the control reads the number itself; renaming is harmless,
        /// renumbering changes the emulation mode.
        /// </summary>
        Default = 0,
        Version7 = 7000,
        Version8 = 8000,
        Version8Standards = 8888,
        Version9 = 9000,
        Version9Standards = 9999,
        Version10 = 10000,
        Version10Standards = 10001,
        Version11 = 11000,
        Version11Edge = 11001
    }
}
