/*
 * Command-line entry point that imports an Excel table workbook through ExcelToTabella. It forces
 * the en-US culture and initializes the dependency container, then takes the file path from the
 * arguments. With no arguments it falls back to tabella_esempio.xlsx in the working directory. A
 * -f path is tried first relative to the working directory and then as given; a missing directory
 * or file prints a message, and some of these cases also log an error. Row and Cell are plain
 * holders for a row's style and for cells with a value, an address and spans.
 */
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZALVETIX.Imports.Exports.Tabella
{
    public class Import
    {
        /// <summary>
        /// Shared en-US culture that Main installs on the thread before anything else runs, so
        /// culture-dependent formatting and parsing on this thread follow en-US rules.
        /// </summary>
        public static System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// Tries an exclusive read open, and any IOException gives true. FileNotFoundException
        /// derives from IOException, so a missing file also reports true; other exceptions, such as
        /// UnauthorizedAccessException, propagate.
        /// </summary>
        private static bool IsFileUsedbyAnotherProcess(string filename)
        {
            try
            {
                using (
                    FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }

        public static void Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            ZALRANEX.Plugin.DI.EntryPoint.Instance.Initialize();
            // With no arguments the usage text is printed, but the import still runs on
            // tabella_esempio.xlsx in the working directory.
            if (args.Length == 0)
            {
                string fileName = Directory.GetCurrentDirectory() + "\\tabella_esempio.xlsx";
                Console.Out.WriteLine("Uso: -f percorso/nomeFile");
                ExcelToTabella xlToT = new ExcelToTabella();
                xlToT.ImportEKBSTabellaNew(fileName);
                return;
            }
            // Any first argument containing the letter f is accepted as the flag; a lone flag
            // with no path after it prints the usage.
            if (args[0].Contains("f"))
            {
                Console.Out.WriteLine(args[0] + " : " + (args.Length > 1 ? args[1] : ""));
                // File.Exists resolves a relative path against the working directory, so both
                // relative and absolute paths pass here; a missing path or file prints the usage.
                if (args.Length > 1 && File.Exists(args[1]))
                {
                    Console.Out.WriteLine(args[1] + " Exists...");
                    string fileName = args[1];
                    // The relative case is tried first: for -f data\t.xlsx in working directory W,
                    // this checks W\data and then W\data\t.xlsx. A bare name such as t.xlsx has an
                    // empty directory name, so the check falls on W itself.
                    if (    Directory.Exists(Directory.GetCurrentDirectory() + "\\" + Path.GetDirectoryName(fileName)))
                    {
                        if(File.Exists(Directory.GetCurrentDirectory() + "\\" + fileName))
                        {
                            ExcelToTabella xlToT = new ExcelToTabella();
                            fileName = Directory.GetCurrentDirectory() + "\\" + fileName;
                            xlToT.ImportEKBSTabellaNew(fileName);
                            return;
                        }
                        else
                        {
                            Console.Out.WriteLine("Check the file: " + Directory.GetCurrentDirectory() + "\\" + fileName);
                            Console.Out.WriteLine("It doesn't seem to be a valid file");
                            return;
                        }
                    }
                    else if (Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        if(File.Exists(fileName))
                        {
                            Console.Out.WriteLine(fileName + " Exists...");
                            ExcelToTabella xlToT = new ExcelToTabella();
                            xlToT.ImportEKBSTabellaNew(fileName);
                            return;
                        }
                        else
                        {
                            Console.Out.WriteLine("Check the file: " + Directory.GetCurrentDirectory() + "\\" + fileName);
                            Console.Out.WriteLine("It doesn't seem to be a valid file");
                            ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella", "The file: " + Directory.GetCurrentDirectory() + "\\" + fileName + " isn't a valid file.");
                            return;
                        }
                        
                    }
                    else
                    {
                        Console.Out.WriteLine("Check the directory: " + Directory.GetCurrentDirectory() + "\\" + Path.GetDirectoryName(fileName));
                        Console.Out.WriteLine("It doesn't seem to be a valid directory");
                        ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella", "The file: " + Directory.GetCurrentDirectory() + "\\" + fileName + " isn't a valid file.");
                        return;
                    }
                }
                else
                {
                    Console.Out.WriteLine("Uso: -f percorso/nomeFile");
                    return;
                }
                
            }
        }
    }

    /// <summary>
    /// One imported table row, holding its style text and its cells in order; the cell list starts
    /// empty.
    /// </summary>
    public class Row
    {
        public string stile { get; set; }
        public List<Cell> cells = new List<Cell>();
    }
    public class Cell
    {
        public string cell_value { get; set; }
        public string address { get; set; }
        public int row_span { get; set; }
        public int col_span { get; set; }

        /// <summary>
        /// Single-cell form, where both spans default to 1.
        /// </summary>
        public Cell(string val, string address)
        {
            cell_value = val;
            row_span = 1;
            col_span = 1;
            this.address = address;
        }

        /// <summary>
        /// Spanning form; the row and column spans are stored as given, without range checks.
        /// </summary>
        public Cell(string val, int rowspan, int colspan, string address)
        {
            cell_value = val;
            row_span = rowspan;
            col_span = colspan;
            this.address = address;
        }
    }
}
