/*
 * Creates a new ExcelPackage from a workbook embedded as a manifest resource in the executing
 * assembly, so each call returns a separate copy.
 */
using System.Reflection;
using OfficeOpenXml;

namespace ZALRANEX.Spreadsheet.Util 
{
    public class ExcelUtilities{
        public ExcelUtilities()
        {
        }
        public static ExcelPackage GetEmptyZALRANEXTablePackage()
        {
            return new ExcelPackage(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Author.zalranex.spreadsheet.Resource.tabella_esempio.xlsx"));
        }
    }
}
