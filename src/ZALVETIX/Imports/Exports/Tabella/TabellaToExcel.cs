/*
 * Exports one table of an OI or EKB XML document into an Excel package built from the embedded
 * tabella_esempio.xlsx template. Each export writes metadata into column B of the INFO sheet, rows
 * 1 to 17, drawn from the settings, the table object and the XML around the table. FillTable then
 * writes the rows into the DATI sheet. GetBloccoTestoContent turns rich text blocks into one
 * marker-separated string, and GetActualCurrentCell skips columns already taken by merges.
 * SaveExcelToFile writes a finished package to disk, using a time-stamped name when the target is
 * locked.
 */
using OfficeOpenXml;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using System.Xml.XPath;
using Microsoft.Win32;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Imports.Exports.Tabella
{
    public class TabellaToExcel
    {
        internal static ISettings _settings;
        /// <summary>
        /// Settings are resolved from the shared container on first use and cached in a static
        /// field for all later exports, so the container must be initialized before then.
        /// </summary>
        internal static ISettings SettingsStatic
        {
            get { if (_settings == null) { _settings = EntryPoint.Instance.Container.GetInstance<ISettings>(); } return _settings; }
        }
        /// <summary>
        /// Every XPath query here uses the ns prefix, which is bound once in the static constructor
        /// to the schema's namespace URI. A query with an unbound prefix throws, so this manager
        /// must be passed to each call.
        /// </summary>
        private static XmlNamespaceManager nsman;

        static TabellaToExcel()
        {
            nsman = new XmlNamespaceManager((new XmlDocument()).NameTable);
            nsman.AddNamespace("ns", "http://new.webservice.namespace");
        }

        /// <summary>
        /// Returns a fresh package per call, read from the manifest resource. t must be non-null,
        /// because t.id is read before the later null check.
        /// </summary>
        public static ExcelPackage OIToExcel(ZALVETIX.Schema.OI.tabella t, XmlDocument oiDoc)
        {
            
            ExcelPackage xl = new ExcelPackage(Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Author.zalranex.spreadsheet.Resource.tabella_esempio.xlsx"));
            ExcelWorksheets sheets = xl.Workbook.Worksheets;
            ExcelWorksheet sheetI = sheets["INFO"];
            // Finds the first riferimento_oi element in the document that contains a tabella whose
            // id attribute equals t.id. That element and its id and tipo children must exist,
            // since their InnerText is read without checks.
            XmlElement riferimenti = oiDoc.SelectSingleNode(string.Format("descendant::ns:riferimento_oi[descendant::ns:tabella/@id='{0}']", t.id), nsman) as XmlElement;
            #region "Info"
            sheetI.Cells["B1"].Value = SettingsStatic["Mandante"];
            sheetI.Cells["B2"].Value = t.id;
            // In the EKB export, rows B3 to B6 hold the EKB code, the logical group id and type,
            // and the version id; this export leaves them empty.
            sheetI.Cells["B3"].Value = "";
            sheetI.Cells["B4"].Value = "";
            sheetI.Cells["B5"].Value = "";
            sheetI.Cells["B6"].Value = "";
            sheetI.Cells["B7"].Value = riferimenti.SelectSingleNode("child::ns:id", nsman).InnerText;
            sheetI.Cells["B8"].Value = riferimenti.SelectSingleNode("child::ns:tipo", nsman).InnerText;
            if(t != null)
            {
                sheetI.Cells["B9"].Value = t.tipo;
                sheetI.Cells["B10"].Value = t.mostra_intestazione;
                sheetI.Cells["B11"].Value = t.preset_righe;
                sheetI.Cells["B12"].Value = t.preset_contenuti_colonne;
                sheetI.Cells["B13"].Value = t.preset_percentuali_colonne;
                string titolo = "";
                string sottotitolo = "";
                string descrizionePrima = "";
                string descrizioneDopo = "";
                // Blocco Testo
                XmlNode titoloNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Titolo']/descendant::ns:UNI/text()", nsman);
                XmlNode sottotitoloNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Sottotitolo']/descendant::ns:UNI/text()", nsman);
                // The Testo and Nota blocks are selected as whole blocco_testo elements and
                // deserialized, so GetBloccoTestoContent can encode every paragraph and element
                // with its markers. The EKB export reads only their first UNI text instead.
                XmlNode descrizionePrimaNode = riferimenti.SelectSingleNode("descendant::ns:componente/ns:blocco_testo[@tipo='Testo']", nsman);
                XmlNode descrizioneDopoNode = riferimenti.SelectSingleNode("descendant::ns:componente/ns:blocco_testo[@tipo='Nota']", nsman);
                if (titoloNode != null)
                {
                    titolo = titoloNode.Value;
                }
                if (sottotitoloNode != null)
                {
                    sottotitolo = sottotitoloNode.Value;
                }
                if (descrizionePrimaNode != null)
                {
                    // Deserialization uses the same namespace URI as nsman; a null result leaves
                    // the description empty.
                    blocco_testo descrizionePrimaBlocco = ZALRANEX.Utils.Deserialize(descrizionePrimaNode.OuterXml, typeof(blocco_testo), "http://new.webservice.namespace") as blocco_testo;
                    if (descrizionePrimaBlocco != null)
                    {
                        descrizionePrima = GetBloccoTestoContent(descrizionePrimaBlocco);
                    }
                }
                if (descrizioneDopoNode != null)
                {
                    blocco_testo descrizioneDopoBlocco = ZALRANEX.Utils.Deserialize(descrizioneDopoNode.OuterXml, typeof(blocco_testo), "http://new.webservice.namespace") as blocco_testo;
                    if (descrizioneDopoBlocco != null)
                    {
                        descrizioneDopo = GetBloccoTestoContent(descrizioneDopoBlocco);
                    }
                }
                sheetI.Cells["B14"].Value = titolo;
                sheetI.Cells["B15"].Value = sottotitolo;
                sheetI.Cells["B16"].Value = descrizionePrima;
                sheetI.Cells["B17"].Value = descrizioneDopo;
                #endregion
                #region "Dati"
                // The data rows go to the DATI sheet of the same package.
                FillTable(sheets["DATI"], t);
            }
            #endregion
            return xl;
        }

        /// <summary>
        /// Uses the same layout as the OI export, but B3 to B6 are filled from the EKB structure,
        /// and all four text rows come from plain UNI text nodes.
        /// </summary>
        public static ExcelPackage EKBToExcel(ZALVETIX.Schema.OI.tabella t, XmlDocument ekbDoc)
        {
            ExcelPackage xl = new ExcelPackage(Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Author.zalranex.spreadsheet.Resource.tabella_esempio.xlsx"));
            ExcelWorksheets sheets = xl.Workbook.Worksheets;
            ExcelWorksheet sheetI = sheets["INFO"];
            XmlElement riferimenti = ekbDoc.SelectSingleNode(string.Format("descendant::ns:riferimento_oi[descendant::ns:tabella/@id='{0}']", t.id), nsman) as XmlElement;
            // versione is the first versione element containing the table. gruppoLogico is the
            // first gruppo_logico whose versione/contenuto/riferimento_oi contains it. Both must
            // exist, because their attributes are read without checks.
            XmlElement versione = ekbDoc.SelectSingleNode(string.Format("descendant::ns:versione[descendant::ns:tabella/@id='{0}']", t.id), nsman) as XmlElement;
            XmlElement gruppoLogico = ekbDoc.SelectSingleNode(string.Format("descendant::ns:gruppo_logico[child::ns:versione/ns:contenuto/ns:riferimento_oi[descendant::ns:tabella/@id='{0}']]", t.id), nsman) as XmlElement;
            string codice = "";
            // The code is the value of the first text node under EKB_piatto/codice; if that node
            // is missing or empty, B3 gets an empty string.
            if (ekbDoc.SelectSingleNode("descendant::ns:EKB_piatto/ns:codice/text()", nsman) != null && !string.IsNullOrEmpty(ekbDoc.SelectSingleNode("descendant::ns:EKB_piatto/ns:codice/text()", nsman).Value))
            {
                codice = ekbDoc.SelectSingleNode("descendant::ns:EKB_piatto/ns:codice/text()", nsman).Value;
            }
            #region "Info"
            sheetI.Cells["B1"].Value = SettingsStatic["Mandante"];
            sheetI.Cells["B2"].Value = t.id;
            sheetI.Cells["B3"].Value = codice;
            sheetI.Cells["B4"].Value = gruppoLogico.SelectSingleNode("@id", nsman).InnerText;
            sheetI.Cells["B5"].Value = gruppoLogico.SelectSingleNode("@tipo", nsman).InnerText;
            sheetI.Cells["B6"].Value = versione.SelectSingleNode("@id", nsman).InnerText;
            sheetI.Cells["B7"].Value = riferimenti.SelectSingleNode("child::ns:id", nsman).InnerText;
            sheetI.Cells["B8"].Value = riferimenti.SelectSingleNode("child::ns:tipo", nsman).InnerText;
            if (t != null)
            {
                sheetI.Cells["B9"].Value = t.tipo;
                sheetI.Cells["B10"].Value = t.mostra_intestazione;
                sheetI.Cells["B11"].Value = t.preset_righe;
                sheetI.Cells["B12"].Value = t.preset_contenuti_colonne;
                sheetI.Cells["B13"].Value = t.preset_percentuali_colonne;
                string titolo = "";
                string sottotitolo = "";
                string descrizionePrima = "";
                string descrizioneDopo = "";
                // Blocco Testo
                XmlNode titoloNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Titolo']/descendant::ns:UNI/text()", nsman);
                XmlNode sottotitoloNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Sottotitolo']/descendant::ns:UNI/text()", nsman);
                XmlNode descrizionePrimaNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Testo']/descendant::ns:UNI/text()", nsman);
                XmlNode descrizioneDopoNode = riferimenti.SelectSingleNode("descendant::ns:componente[ns:blocco_testo/@tipo='Nota']/descendant::ns:UNI/text()", nsman);
                if (titoloNode != null)
                {
                    titolo = titoloNode.Value;
                }
                if (sottotitoloNode != null)
                {
                    sottotitolo = sottotitoloNode.Value;
                }
                if (descrizionePrimaNode != null)
                {
                    descrizionePrima = descrizionePrimaNode.Value;
                }
                if (descrizioneDopoNode != null)
                {
                    descrizioneDopo = descrizioneDopoNode.Value;
                }
                sheetI.Cells["B14"].Value = titolo;
                sheetI.Cells["B15"].Value = sottotitolo;
                sheetI.Cells["B16"].Value = descrizionePrima;
                sheetI.Cells["B17"].Value = descrizioneDopo;
                #endregion
                #region "Dati"
                FillTable(sheets["DATI"], t);
                #endregion
            }
            return xl;
        }

        /// <summary>
        /// An existing file is overwritten only when it can be opened exclusively; otherwise the
        /// package is saved next to it under a new name. The s format yields yyyy-MM-ddTHH:mm:ss,
        /// and its colons, which Windows file names reject, become dots. So report.xlsx is saved as
        /// report_yyyy-MM-ddTHH.mm.ss.xlsx.
        /// </summary>
        public static void SaveExcelToFile(string file, ExcelPackage xl)
        {
            try
            {
                if (File.Exists(file))
                {
                    if(!ZALRANEX.Utils.IsFileUsedbyAnotherProcess(file))
                    {
                        xl.SaveAs(new FileInfo(file));
                    }
                    else
                    {
                        string path = Path.GetDirectoryName(file);
                        string extension = Path.GetExtension(file);
                        string name = Path.GetFileNameWithoutExtension(file);
                        name += string.Format("_{0:s}", DateTime.Now);
                        name = name.Replace(":", ".");
                        xl.SaveAs(new FileInfo(Path.Combine(path, name+extension)));
                    }
                }
                else
                {
                    xl.SaveAs(new FileInfo(file));
                }
            }
            catch (Exception)
            {
                // Any failure is logged under the Tabella source and the method returns normally,
                // so the call itself gives the caller no sign of whether the file was written.
                ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella", string.Format("Il File {0} non è stato salvato.", file));
                return;
            }
            
            
        }

        /// <summary>
        /// Row i of the table goes to sheet row i+1, because worksheet indices start at 1. Column 1
        /// holds the row's extra style, and the cells start at column 2.
        /// </summary>
        private static void FillTable(ExcelWorksheet sheetD, ZALVETIX.Schema.OI.tabella t)
        {
            ObservableCollection<tabellaRiga> rows = t.riga;
            for (int i = 0; i < rows.Count; i++)
            {
                int actualRow = i + 1;
                tabellaRiga v = rows[i];
                //  Extra Stile riga !
                sheetD.Cells[actualRow, 1].Value = v.extra_stile_riga;
                ObservableCollection<tabellaRigaCella> cells = v.cella;
                int currentCell = 2;
                for (int j = 0; j < cells.Count; j++)
                {
                    // Spans are stored as strings: null or empty means 1, and a non-numeric value
                    // makes Convert.ToInt32 throw.
                    int col_span = 1; int row_span = 1;

                    tabellaRigaCella mCell = cells[j];
                    if (!string.IsNullOrEmpty(mCell.col_span))
                    {
                        col_span = Convert.ToInt32(mCell.col_span);
                    }
                    if (!string.IsNullOrEmpty(mCell.row_span))
                    {
                        row_span = Convert.ToInt32(mCell.row_span);
                    }
                    // Contenuto !
                    string cellText = "";
                    // Only a flusso item produces text, made by joining the encoded content of its
                    // blocco_testo components; any other item leaves the cell text empty. Item
                    // must be non-null, since GetType is called on it.
                    if (mCell.Item.GetType().Equals(typeof(flusso)))
                    {
                        foreach (flussoComponente mFlusso in (mCell.Item as flusso).componente)
                        {
                            if (mFlusso.Item.GetType().Equals(typeof(blocco_testo)))
                            {
                                cellText += GetBloccoTestoContent(mFlusso.Item as blocco_testo);
                            }
                        }
                    }
                    // Worked trace: row 1 has a cell with row_span 2 and then a cell with col_span
                    // 2. The first lands in column 2 and merges rows 1 to 2 of that column, making
                    // the next column 3. The second lands in column 3 and merges columns 3 to 4,
                    // making the next column 5. On row 2, column 2 is already merged, so its first
                    // cell moves to column 3.
                    currentCell = GetActualCurrentCell(sheetD, actualRow, currentCell);
                    sheetD.Cells[actualRow, currentCell].Value = cellText;
                    if (row_span > 1 || col_span > 1)
                    {
                        int rowOffset = (row_span - 1);
                        int columnOffset = (col_span - 1);
                        // If setting the merge throws, the message and the failing method are
                        // logged, and the loop goes on with the text left in the single cell.
                        try
                        {
                            sheetD.Cells[actualRow, currentCell, actualRow + rowOffset, currentCell + columnOffset].Merge = true;
                        }
                        catch(Exception ee)
                        {
                            StringBuilder sb = new StringBuilder(); sb.Append("Error: "); sb.Append(ee.Message);
                            sb.Append(ee.TargetSite); ZALRANEX.Logger.EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella", sb.ToString());
                        }
                    }
                    // The next column is counted on from where the cell actually landed, so a
                    // shift made by GetActualCurrentCell carries over to the later cells in the
                    // row.
                    currentCell += col_span;
                }
            }
        }

        

        /// <summary>
        /// Encodes a text block as one string. Paragraphs are joined by |P| and elements within a
        /// paragraph by |E|. Icons become _L_ plus their substitution string, inline images become
        /// _I_href*Lwidth*Aheight, and text is its UNI value, followed by |MD| and the meaning
        /// description when that is not blank. For example, paragraphs [text A, icon x] and [text
        /// B] give A|E|_L_x|P|B, and an empty block gives an empty string.
        /// </summary>
        private static string GetBloccoTestoContent(blocco_testo bt)
        {
            string content = "";
            int cPar = 0; int tCount = bt.paragrafo.Count;
            foreach (paragrafo p in bt.paragrafo)
            {
                int cEle = 0; int eleTot = p.elemento.Count;
                foreach (elemento ele in p.elemento)
                {
                    // Items of any other type add no content but still get a separator after them.
                    if (ele.Item.GetType().Equals(typeof(IconaTipo)))
                    {
                        content += "_L_" + (ele.Item as IconaTipo).stringa_img_x_sost;
                    }
                    else if (ele.Item.GetType().Equals(typeof(immagine_inline)))
                    {
                        immagine_inline ii = ele.Item as immagine_inline;
                        string pathF = ii.file.href;
                        // Width and height go through Convert.ToInt32 before being formatted into
                        // the marker.
                        int w = Convert.ToInt32(ii.larghezza); int h = Convert.ToInt32(ii.altezza);
                        content += string.Format("_I_{0}*L{1}*A{2}", pathF, w, h);
                    }
                    else if (ele.Item.GetType().Equals(typeof(TestoTipo)))
                    {
                        content += (ele.Item as TestoTipo).UNI;
                        if (!string.IsNullOrWhiteSpace(ele.meaning_description))
                        {
                            content += string.Format("|MD|{0}", ele.meaning_description);
                        }
                    }
                    // Separators go only between items: an index equal to count minus 1 marks the
                    // last item, which gets none.
                    if (!(cEle.Equals(eleTot - 1)))
                    {
                        content += "|E|";
                    }
                    cEle++;
                }
                if (!(cPar.Equals(tCount - 1)))
                {
                    content += "|P|";
                }
                cPar++;
            }
            return content;
        }
        
        /// <summary>
        /// Moves right one column at a time while the cell is part of a merge, and returns the
        /// first column that is not merged. With columns 2 and 3 merged, a start of 2 returns 4.
        /// </summary>
        private static int GetActualCurrentCell(ExcelWorksheet sheetD, int row, int currentCell)
        {
            if (sheetD.Cells[row, currentCell].Merge)
            {
                currentCell += 1;
                currentCell = GetActualCurrentCell(sheetD, row, currentCell);
            }
            return currentCell;
        }
    }
}
