using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Xml;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Author.Converter.Tabella
{
    public class TabellaToDataGridConverter : IValueConverter
    {

        /// <summary>
        /// un namespaceManager per gestire il namespace di default
        /// </summary>
        private XmlNamespaceManager nsman
        {
            get
            {
                XmlNamespaceManager xnm = new XmlNamespaceManager(new XmlDocument().NameTable);
                xnm.AddNamespace("ns", "http://new.webservice.namespace");
                return xnm;
            }
        }

        #region IValueConverter Members

        public object Convert(
            object value,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // An empty view is the fallback, so the grid binding never receives null.
            DataView dt = new DataView();
            if (value != null)
            {    
                ReadOnlyObservableCollection<XmlNode> nodes
                    = value as ReadOnlyObservableCollection<XmlNode>;

                // Only the first node of the collection is used, and only when its local name is
                // "tabella", compared case-insensitively.
                if (nodes != null && nodes.Count > 0)
                {
                    XmlElement tabellaXml = nodes[0] as XmlElement;

                    if (tabellaXml != null && tabellaXml.LocalName.ToLower().Equals("tabella"))
                    {
                        dt = GetDataView(tabellaXml);
                    }
                }
            }

            return dt;            
        }

        public object ConvertBack(
            object value,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Costruisce la vista dati a partire dal blocco tabella xml
        /// </summary>
        /// <param name="tabella"></param>
        /// <returns></returns>
        private DataView GetDataView(XmlElement tabella)
        {
            //la tabella ritornata
            DataTable dt = null;

            // il blocco tabella deserializzato
            ZALVETIX.Schema.OI.tabella tab = null;

            try
            {
                // The element is deserialized into the schema type from its outer XML; a failed
                // cast leaves tab null and yields an empty view.
                tab= ZALRANEX.Utils.DeserializeObject(
                    tabella.OuterXml, typeof(ZALVETIX.Schema.OI.tabella)) as ZALVETIX.Schema.OI.tabella;

                if (tab != null)
                {
                    //parto dal presupposto che una tabella abbia lo stesro numero di colonne per ogni riga
                    //quindi, nella fase di creazione delle colonne uso il numero di colonne della riga
                    //con il maggior numero di colonne

                    int numeroColonne = 0;

                    //dalle righe della tabella prendiamo quella con il numero di colonne maggiore
                    foreach (tabellaRiga item in tab.riga)
                    {
                        // The column count is the highest sum of column spans of any row, so a
                        // spanned cell counts once for each column it covers.
                        int numeroMax = item.cella.Sum(c => System.Convert.ToInt32(c.col_span));

                        if (numeroMax > numeroColonne)
                        {
                            numeroColonne = numeroMax;
                        }

                    }

                    //creo dataTable che diventerà la origine dati del controllo usato per visualizzare il tutto
                    dt = new DataTable(tab.id);

                    for (int i = 0; i < numeroColonne; i++)
                    {
                        DataColumn dc = new DataColumn();
                        // Columns are strings with no name, so the DataTable assigns default names
                        // such as Column1 and Column2.
                        dc.DataType = typeof(String);
                        //imposto la lunghezza massima per una cella a 1000, per sicurezza
                        dc.MaxLength = 1000;
                        dt.Columns.Add(dc);
                    }

                    //cicliamo le righe delle tabella
                    foreach (tabellaRiga item in tab.riga)
                    {

                        // j is the target column and moves apart from i2, the source cell index.
                        int j = 0;

                        DataRow dataRow = dt.NewRow();

                        for (int i2 = 0; i2 < item.cella.Count; i2++)
                        {
                            // col_span is compared as text, so the value must be exactly "1" to
                            // take this branch.
                            if (item.cella[i2].col_span.Equals("1"))
                            {
                                dataRow[dt.Columns[j]] = GetCellContent(item.cella[i2]);
                                j++;
                            }
                            else
                            {
                                // col_span is parsed as an integer; a non-numeric value makes
                                // Convert.ToInt32 throw a FormatException, which the
                                // NullReferenceException handler does not catch. Text is written
                                // only at k equal to 0, and j moves past every spanned column.
                                for (int k = 0; k < System.Convert.ToInt32(item.cella[i2].col_span); k++)
                                {
                                    if(k.Equals(0))
                                    {
                                        dataRow[dt.Columns[j]] = GetCellContent(item.cella[i2]);
                                    }
                                    j++;
                                }
                            }
                        }

                        // Rows are added in document order, one DataRow per riga.
                        dt.Rows.Add(dataRow);

                    }
                }

                if (dt != null)
                { 
                    return dt.DefaultView;
                }
                else
                {
                    return new DataTable().DefaultView;
                }
            }
            catch (NullReferenceException)
            {
                return new DataTable().DefaultView;
            }

        }

        /// <summary>
        /// Ritorna il testo di una cella della tabella passata come objeto di tipo tabella (vedi schenma OI)
        /// </summary>
        /// <param name="tc"></param>
        /// <returns></returns>
        private string GetCellContent(tabellaRigaCella tc)
        {
            string cellContent = "";

            // Only cells holding a flusso produce text; other cell content gives an empty string.
            if (tc.Item.GetType() == typeof(flusso))
            {
                //Trattiamo i flussi componenti
                foreach (flussoComponente fc in (tc.Item as flusso).componente)
                {
                    // Within the flusso, only blocco_testo components are read; TestoTipo elements
                    // are joined with a leading space, and each paragrafo ends with a newline. For
                    // example, two paragraphs "A" and "B" give " A\n B\n" before trimming.
                    if (fc.Item.GetType() == typeof(blocco_testo))
                    {
                        foreach (paragrafo paragrafo in (fc.Item as blocco_testo).paragrafo)
                        {
                            foreach (elemento elemento in paragrafo.elemento)
                            {
                                if (elemento.Item.GetType() == typeof(TestoTipo))
                                {
                                    TestoTipo testoTipo = elemento.Item as TestoTipo;
                                    cellContent = cellContent + " " + testoTipo.UNI;
                                }
                            }
                            cellContent = cellContent + Environment.NewLine;
                        }
                    }
                }
            }

            // Escaped backslash-n sequences from the stored text are turned into real line breaks.
            if (cellContent.Contains("\\n"))
            {
                cellContent = cellContent.Replace("\\n", Environment.NewLine);
            }

            // The final trim removes the leading space and the trailing newline added above.
            cellContent = cellContent.Trim();

            return cellContent;
        }

        #endregion




    }
}
