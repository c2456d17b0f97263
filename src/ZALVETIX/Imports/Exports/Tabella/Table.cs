using System.Collections.Generic;

namespace ZALVETIX.Imports.Exports.Tabella
{
    /// <summary>
    /// The DATI sheet read by ExcelToTabella: its rows in sheet order.
    /// </summary>
    public class Table
    {
        public List<Row> rows = new List<Row>();
    }
}
