/*
 * Holds a spreadsheet as an EPPlus ExcelPackage, together with the file it came from, for binding
 * from a view. The SetExcelPackage overloads load the package from a file, a stream or a byte
 * array. Any exception while loading is swallowed and replaced by a new empty package. Each
 * overload then raises a change notification named "ExcelWorkbook". Reads of the ExcelPackage
 * property never return null and always give a workbook with at least one worksheet.
 */
using System;
using System.IO;
using MVVm.Core;
using OfficeOpenXml;

namespace ZALRANEX.Spreadsheet.ViewModel
{
    public class WorkBook : MVVm.Core.MediatorEnabledViewModel<string>
    {
        private FileInfo _file;
        public FileInfo File
        {
            get
            {
                return _file;
            }
            set
            {
                // Null assignments are ignored, so File keeps its previous value and no
                // notification is raised.
                if (value != null)
                {
                    _file = value;
                    OnPropertyChanged("File");
                }
            }
        }
        private ExcelPackage _pkg;
        public ExcelPackage ExcelPackage
        {
            get
            {
                // The package is created lazily, so this getter works before any SetExcelPackage
                // call.
                if (_pkg == null)
                {
                    _pkg = new ExcelPackage();
                }
                // This check runs on every read: an empty workbook, such as the fallback package
                // from a failed load, gets a worksheet named "Sheet" with cell A1 set to an empty
                // string before it is returned.
                if (_pkg.Workbook.Worksheets.Count < 1)
                {
                    _pkg.Workbook.Worksheets.Add("Sheet");
                    _pkg.Workbook.Worksheets["Sheet"].Cells[1, 1].Value = "";
                }
                return _pkg;
            }
            private set
            {
                if (value != null)
                {
                    _pkg = value;
                    OnPropertyChanged("ExcelPackage");
                }
            }
        }
        public void SetExcelPackage()
        {
            try
            {
                // If File was never set, reading Exists throws a NullReferenceException, which the
                // catch turns into an empty package.
                if (this.File.Exists)
                {
                    this.ExcelPackage = new ExcelPackage(this.File);
                }
                else
                {
                    this.ExcelPackage = new ExcelPackage();
                }
            }
            catch(Exception ex)
            {
                this.ExcelPackage = new ExcelPackage();
            }
            finally
            {
                this.OnPropertyChanged("ExcelWorkbook");
            }
            
        }
        public void SetExcelPackage(FileInfo file)
        {
            try
            {
                // A null file leaves File unchanged; file.Exists then throws, and the catch falls
                // back to an empty package.
                this.File = file;
                if (file.Exists)
                {
                    this.ExcelPackage = new ExcelPackage(this.File);
                }
                else
                {
                    this.ExcelPackage = new ExcelPackage();
                }
            }
            catch (Exception ex)
            {
                this.ExcelPackage = new ExcelPackage();
            }
            finally
            {
                this.OnPropertyChanged("ExcelWorkbook");
            }
        }
        public void SetExcelPackage(Stream pkg)
        {
            try
            {
                this.ExcelPackage = new ExcelPackage(pkg);
            }
            catch (Exception ex)
            {
                this.ExcelPackage = new ExcelPackage();
            }
            finally
            {
                this.OnPropertyChanged("ExcelWorkbook");
            }
        }
        public void SetExcelPackage(Stream pkg, bool ignoreCheck)
        {
            try
            {
                this.ExcelPackage = new ExcelPackage(pkg);
            }
            catch (Exception ex)
            {
                this.ExcelPackage = new ExcelPackage();
            }
            finally
            {
                this.OnPropertyChanged("ExcelWorkbook");
            }
        }
        public void SetExcelPackage(byte[] bytes)
        {
            try
            {
                // A null array makes the MemoryStream constructor throw an ArgumentNullException,
                // which is caught below.
                using (var stream = new MemoryStream(bytes))
                {
                    this.ExcelPackage = new ExcelPackage(stream);
                }
            }
            catch (Exception ex)
            {
                this.ExcelPackage = new ExcelPackage();
            }
            finally
            {
                this.OnPropertyChanged("ExcelWorkbook");
            }
        }
    }
}
