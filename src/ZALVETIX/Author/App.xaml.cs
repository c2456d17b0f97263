using System.Windows;

namespace ZALVETIX.Author
{
    /// <summary>
    /// The Author's start: builds the container, then shows the main window.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            DIBootstrapper.Restart();
            new MainWindow().Show();
        }
    }
}
