/*
 * Turns a value that is an XML element named tabella, in any letter case, into a scrolling
 * FlowDocumentReader holding one WPF Table. GetTable deserializes the element into the schema type
 * and builds one row group, with a TableRow for each riga and a bordered TableCell for each cella.
 * GetCellContent turns each cell's flow content into paragraphs of text runs and inline images.
 * Any other value gives a reader with an empty document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace ZALVETIX.Author.Converter.Tabella {
	public class TabellaToTableDocumentConverter : IValueConverter {
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.XmlNamespaceManager.#ctor(System.Xml.XmlNameTable)")]
		private XmlNamespaceManager nsman {
			get {
				XmlNamespaceManager result = new XmlNamespaceManager(new XmlDocument().NameTable);
				result.AddNamespace("ns", "http://new.webservice.namespace");
				return result;
			}
		}
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Documents.TableCell.#ctor()")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Documents.TableRowGroup.#ctor()")]
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			FlowDocumentReader result = new FlowDocumentReader();

			// Makes sure a FlowDocument exists before the table block is added to it.
			if (result.Document == null) {
				FlowDocument doc = new FlowDocument();
				result.Document = doc;
			}

			if (value != null) {
				XmlElement tabella = value as XmlElement;
				if (tabella != null && tabella.LocalName.ToLower().Equals("tabella")) {
					result.Document.Blocks.Add(GetTable(tabella));
				}
			}
			result.ViewingMode = FlowDocumentReaderViewingMode.Scroll;

			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Builds the table from the deserialized object rather than from the raw XML. A
		/// NullReferenceException, such as from a null deserialization result or a null list, ends
		/// the build and returns the table with the rows added so far; other exceptions propagate
		/// out of Convert.
		/// </summary>
		private Table GetTable(XmlElement tabella) {
			Table table = new Table();
			table.CellSpacing = 0.0;
			table.FontSize = 11;
			try {
				Schema.OI.tabella tb = ZALRANEX.Utils.DeserializeObject(tabella.OuterXml, typeof(Schema.OI.tabella)) as Schema.OI.tabella;

				TableRowGroup trg = new TableRowGroup();
				table.RowGroups.Add(trg);
				foreach (Schema.OI.tabellaRiga r in tb.riga) {
					TableRow tr = new TableRow();
					trg.Rows.Add(tr);

					for (int i = 0; i < r.cella.Count; i++) {

						TableCell tc = new TableCell();
						tc.BorderThickness = new Thickness(1);
						tc.BorderBrush = Brushes.DarkGray;

						// A span of 1 or less is not assigned, so the cell keeps the default span
						// of 1.
						int rowSpan = System.Convert.ToInt32(r.cella[i].row_span);
						int colSpan = System.Convert.ToInt32(r.cella[i].col_span);

						if (rowSpan > 1) {
							tc.RowSpan = rowSpan;
						}

						if (colSpan > 1) {
							tc.ColumnSpan = colSpan;
						}

						// Content is added once whatever the span: for col_span "3" the loop runs
						// j = 0, 1, 2, but only j = 0 adds the paragraphs.
						if (r.cella[i].col_span.Equals("1")) {
							foreach (Paragraph p in GetCellContent(r.cella[i])) {
								// formattazione Paragrafo
								p.TextAlignment = TextAlignment.Center;
								p.Margin = new Thickness(2);

								tc.Blocks.Add(p);
							}
						} else {
							for (int j = 0; j < System.Convert.ToInt32(r.cella[i].col_span); j++) {
								if (j.Equals(0)) {
									foreach (Paragraph p in GetCellContent(r.cella[i])) {
										// formattazione Paragrafo
										p.TextAlignment = TextAlignment.Center;
										p.Margin = new Thickness(2);

										tc.Blocks.Add(p);
									}
								}
							}
						}

						tr.Cells.Add(tc);
					}
				}

			} catch (NullReferenceException) {
			}
			return table;
		}

		/// <summary>
		/// Only flusso cells with blocco_testo components yield paragraphs, one per paragrafo, each
		/// holding a Run per TestoTipo and an inline Image per immagine_inline. Spaziale cells and
		/// other types return an empty list.
		/// </summary>
		private List<Paragraph> GetCellContent(Schema.OI.tabellaRigaCella tc) {
			List<Paragraph> paragrafi = new List<Paragraph>();

			if (tc.Item.GetType() == typeof(Schema.OI.flusso)) {
				// è un flusso
				foreach (Schema.OI.flussoComponente flCom in (tc.Item as Schema.OI.flusso).componente) {
					if (flCom.Item.GetType() == typeof(Schema.OI.blocco_testo)) {
						// blocco di testo
						foreach (Schema.OI.paragrafo p in (flCom.Item as Schema.OI.blocco_testo).paragrafo) {
							// aggiunta paragrafo
							Paragraph par = new Paragraph();
							foreach (Schema.OI.elemento el in p.elemento) {
								if (el.Item.GetType() == typeof(Schema.OI.TestoTipo)) {
									// testo: aggiungo
									Inline inText = new Run((el.Item as Schema.OI.TestoTipo).UNI);
									par.Inlines.Add(inText);
								} else if (el.Item.GetType() == typeof(Schema.OI.immagine_inline)) {
									// immagine
									Schema.OI.immagine_inline img = el.Item as Schema.OI.immagine_inline;
									Image inImg = new Image();
									var uri = new Uri(img.file.href, UriKind.RelativeOrAbsolute);
									BitmapImage src = new BitmapImage();
									src.BeginInit();
									// OnLoad decodes the whole image during EndInit instead of
									// reading the source later on demand.
									src.CacheOption = BitmapCacheOption.OnLoad;
									src.UriSource = uri;
									src.EndInit();
									inImg.Source = src;
									Inline immaginePars = new InlineUIContainer(inImg);
									par.Inlines.Add(immaginePars);
								}
							}
							paragrafi.Add(par);
						}
					}
				}

			} else if (tc.Item.GetType() == typeof(Schema.OI.spaziale)) {
				// è simbolo (spaziale): 
				// non gestito
			}
			return paragrafi;
		}
	}
}
