/*
 * Extension helpers that turn a worksheet's list of merged-cell addresses into ranges, and find
 * the merged range that holds a given cell. Both lookups return the cell itself when it is not
 * merged. Otherwise they scan the merged ranges in order, stop at the first match, and return null
 * if no range matches.
 */
using System.Collections.Generic;
using System.Linq;
using OfficeOpenXml;

namespace ZALRANEX.Spreadsheet.ViewModel { 
    public static class Extensions {
        public static IEnumerable<ExcelRange> GetMergedRanges(this ExcelWorksheet sheet) {
            return sheet.MergedCells.Select(xxx => sheet.Cells[xxx]);
        }

        public static ExcelRangeBase GetMergeRangeBase(this ExcelRangeBase cell, ExcelWorksheet sheet) {
            ExcelRangeBase result = null;
            if(!cell.Merge) {
                result = cell;
            } else {
                var allMergedRanges = GetMergedRanges(sheet);
                foreach(var range in allMergedRanges) {
                    // Matches by address string: the merged range is enumerated cell by cell, and
                    // each address is compared with the cell's own, such as "B2".
                    if(range.Select(xxxx => xxxx.Address).Contains(cell.Address)) {
                        result = range;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Like GetMergeRangeBase, typed for ExcelRange, but the merged range is found by the cell's
        /// row and column, so a cell without a value inside a merge is found too.
        /// </summary>
        public static ExcelRange GetMergeRange(this ExcelRange cell, ExcelWorksheet sheet) {
            ExcelRange result = null;
            if(!cell.Merge) {
                result = cell;
            } else {
                var allMergedRanges = GetMergedRanges(sheet);
                foreach(var range in allMergedRanges) {
                    // Tests that the cell's start lies inside the range on both axes. For merge
                    // A1:C3 (rows 1-3, columns 1-3) and cell B2, 1<=2<=3 holds for both, so A1:C3
                    // is returned.
                    if(range.Start.Row <= cell.Start.Row && cell.Start.Row <= range.End.Row && range.Start.Column <= cell.Start.Column && cell.Start.Column <= range.End.Column) {
                        result = range;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
