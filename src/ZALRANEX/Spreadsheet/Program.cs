/*
 * Starts the spreadsheet window as a WinForms application on an STA thread, opening a workbook
 * file if one is named on the command line.
 */
using System;
using System.Windows.Forms;

namespace ZALRANEX.Spreadsheet
{
    static class Program
    {
        /// <summary>
        /// Punto di entrata principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm form = new MainForm();
            // Only an existing path in the first argument is loaded. An empty or missing first
            // argument leaves the form without a file, and extra arguments are ignored.
            if (args.Length > 0 && !string.IsNullOrEmpty(args[0]) && System.IO.File.Exists(args[0]))
                form.workbook.SetExcelPackage(args[0]);
            Application.Run(form);
        }
    }
}
