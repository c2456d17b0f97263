using System.Windows.Forms.Integration;

namespace ZALRANEX.Spreadsheet.WPF
{
    /// <summary>
    /// A workbook tab part that shows a WPF view through its element host.
    /// </summary>
    public class Control : System.Windows.Forms.UserControl
    {
        // Held as object: under Mono a class with a field of a WindowsFormsIntegration type fails to load.
        private object _host;

        public ElementHost wpfElementHost
        {
            get
            {
                if (_host == null)
                {
                    var host = new ElementHost();
                    Controls.Add(host);
                    _host = host;
                }
                return (ElementHost)_host;
            }
        }
    }
}
