/*
 * View model contract around an OfficeOpenXml ExcelPackage: SetExcelPackage overloads take
 * nothing, a file, a stream or a byte array, and the workbook and save and open commands are
 * exposed.
 */
using System.IO;
using System.Windows.Input;

namespace ZALVETIX.Author.ViewModel.Spreadsheet
{
    using OfficeOpenXml;

    // http://excelpackage.codeplex.com/

    public interface IWorkBook
    {
        void SetExcelPackage();
        void SetExcelPackage(FileInfo file);
        void SetExcelPackage(Stream pkg);
        void SetExcelPackage(byte[] bytes);

        FileInfo File { get; set; }

        ExcelWorkbook ExcelWorkbook { get; }

        ExcelPackage ExcelPackage { get; }

        ICommand SaveCommand { get; }
        ICommand OpenCommand { get; }
    }
}
