/*
 * Renders a table XML element as an editable WPF table in a scrolling FlowDocumentReader for a
 * multi-binding. Convert works only outside a popup. It returns a reader only when more than one
 * EKB code lies under the table's riferimento_oi ancestors, or when IsTableChangedOrNotPresent on
 * the shared object returns true; every other path, exceptions included, yields Binding.DoNothing.
 * GetTable builds cells straight from the XML, tags each one with its source element and hooks
 * handlers that update one per-instance TableSelection, which the context menu's commands also
 * use. Clicking a cell with nothing selected sends that cell's element through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using ZALVETIX.Author.ViewModel;

namespace ZALVETIX.Author.Converter.Tabella {
	public class TabellaToTableDocumentDeferredConverter : IMultiValueConverter {
		/// <summary>
		/// Created on first use by _getContextMenu, then given to every cell this instance builds,
		/// so all cells share one menu and one set of bindings.
		/// </summary>
		private ContextMenu _cm;

		/// <summary>
		/// Runs once per type, not per instance, so each load message registers ClearCache a single
		/// time; the code string is ignored and the whole dictionary is emptied.
		/// </summary>
		static TabellaToTableDocumentDeferredConverter() {
			Mediator.RegisterHandler("ZALVETIX.Author.ViewModel.EKB.Load", (Action<string>)ClearCache);
			Mediator.RegisterHandler("ZALVETIX.Author.ViewModel.OI.Load", (Action<string>)ClearCache);
		}

		private static MVVm.Core.Mediator Mediator => MVVm.Core.Mediator.Instance;
		private static void ClearCache(string code) {
			tableCache.Clear();
		}

		/// <summary>
		/// Convert sets IsInEditMode on this object and the mouse and text-selection handlers
		/// change its selection. The menu's view model gets this same object, so menu commands act
		/// on whatever the handlers last selected.
		/// </summary>
		private UserControl.Table.TableSelection _tableSelection = new UserControl.Table.TableSelection();
		/// <summary>
		/// Static, so it is shared by all instances. XmlNode keys compare by reference, so a lookup
		/// hits only for the same node object, not for equal XML.
		/// </summary>
		private static Dictionary<XmlNode, FlowDocumentReader> tableCache = new Dictionary<XmlNode, FlowDocumentReader>();

		[SuppressMessage("Microsoft.Globalization", "CA1303")]
		[SuppressMessage("Microsoft.Globalization", "CA1304")]
		[SuppressMessage("Microsoft.Globalization", "CA1305")]
		public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture) {
			var sw = System.Diagnostics.Stopwatch.StartNew();
			try {
				var clone = value.Clone();
				if (value != null) {
					// Expected binding order: table element, row-edit flag, in-cell edit flag,
					// into-cell flag, into-popup flag, shared object. The as casts turn a missing
					// or wrongly typed value into null instead of throwing.
					var table = value[0] as XmlElement; // tabella
					var isRowsEditEnabled = value[1] as bool?;
					var isEditInCell = value[2] as bool?;
					var isIntoCell = value[3] as bool?;
					var isIntoPopup = value[4] as bool?;
					var sharedEkbsOis = value[5] as SharedEkbsOis;
					// A null or non-bool popup flag does not count as false, so nothing is built
					// and DoNothing is returned.
					if (isIntoPopup.HasValue && !isIntoPopup.Value) {
						// Refreshed on every conversion; Tc_ContextMenuOpening reads it to decide
						// whether the cell menu may open.
						_tableSelection.IsInEditMode = isEditInCell.HasValue && isEditInCell.Value;
						if (table == null) {
							System.Console.WriteLine("NO TABELLA");
							System.Console.WriteLine(value[0]);
							System.Console.WriteLine(value[0].GetType());
						}
						System.Console.WriteLine(table != null ? table.LocalName.ToLower() : "NO tabella");
						if (table != null && table.LocalName.ToLower().Equals("tabella")) {
							var nsManager = ZALRANEX.Utils.GetNamespaceManagerFromXmlNode(table);
							// Selects codice entries under riferimenti_ekb anywhere inside any
							// riferimento_oi ancestor of the table; the ns prefix is resolved by a
							// manager built from the table node.
							XmlNodeList eklist = table.SelectNodes("ancestor::ns:riferimento_oi/descendant::ns:riferimenti_ekb/ns:codice", nsManager);
							System.Console.WriteLine(eklist.Count);
							// With one code and a false check, the branch is skipped and DoNothing
							// is returned. With two codes the check is never called. A null shared
							// object throws here or on the next line, and the catch turns that
							// into DoNothing.
							if (eklist.Count > 1 || sharedEkbsOis.IsTableChangedOrNotPresent(table.GetAttribute("id"), table.OuterXml)) {
								// Runs on every pass through this branch, including passes let in
								// by the code count alone.
								sharedEkbsOis.AddOrUpdateTableToHistory(table.GetAttribute("id"), table.OuterXml);
								FlowDocumentReader result = null;

								// Handlers are attached only to a newly created reader, so a
								// reader found in the dictionary is not subscribed twice.
								if (tableCache.ContainsKey(table)) {
									result = tableCache[table];
								} else {

									result = new FlowDocumentReader();

									result.PreviewMouseLeftButtonUp += Fdsv_MouseLeftButtonUp;
									result.ContextMenuOpening += Fdsv_ContextMenuOpening;
								}

								// A new reader has no document, so the Table is built here; a
								// reader that already has a document keeps its table unless the
								// block below rebuilds it.
								if (result.Document == null) {
									var doc = new FlowDocument();
									result.Document = doc;

									Table tb = new Table();
									result.Document.Blocks.Add(tb);
									// GetTable fills the Table passed in, so the document's first
									// block is the one that receives the rows.
									GetTable(table, result.Document.Blocks.FirstBlock as Table);
								}

								// && binds tighter than ||, so this reads as in-cell editing true,
								// or into-cell true. Rows are rebuilt only when row editing is off
								// or unset. RowGroups are cleared first because GetTable appends a
								// new row group, which would otherwise duplicate every row. For a
								// new reader, the table just built is thrown away and built again.
								if (isEditInCell.HasValue && true.Equals(isEditInCell) || isIntoCell.HasValue && true.Equals(isIntoCell)) {
									if (!isRowsEditEnabled.HasValue || false.Equals(isRowsEditEnabled)) {
										(result.Document.Blocks.FirstBlock as Table).RowGroups.Clear();
										GetTable(table, result.Document.Blocks.FirstBlock as Table);
									}
								}

								result.ViewingMode = FlowDocumentReaderViewingMode.Scroll;
								return result;
							}
						}
					}
				}
				// DoNothing makes the binding leave the target property at its current value.
				return Binding.DoNothing;
			} catch (Exception exx) {
				System.Console.WriteLine("!!!EXCEPTION!!!");
				System.Console.WriteLine(exx.Message);
				return Binding.DoNothing;
			} finally {
				sw.Stop();
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Appends one row group to the given table, with a row for each direct riga child and a
		/// cell for each direct cella child, matched by local name so the namespace is ignored. A
		/// NullReferenceException stops the build and keeps the rows added so far; other exceptions
		/// reach Convert's catch.
		/// </summary>
		private Table GetTable(XmlElement tabella, Table result) {
			Table table = result;
			table.CellSpacing = 0.0;
			table.FontSize = 11;
			try {
				IEnumerable<XmlElement> _tableRows =
						from row in tabella.ChildNodes.OfType<XmlElement>()
						where row.LocalName == "riga"
						select row;
				TableRowGroup trg = new TableRowGroup();
				table.RowGroups.Add(trg);
				foreach (XmlElement tableRow in _tableRows) {
					IEnumerable<XmlElement> _tableRowsCells =
							from c in tableRow.ChildNodes.OfType<XmlElement>()
							where c.LocalName == "cella"
							select c;
					TableRow tr = new TableRow();
					trg.Rows.Add(tr);
					foreach (XmlElement tableCell in _tableRowsCells) {
						TableCell tc = new TableCell();
						tc.Tag = tableCell;
						tc.BorderThickness = new Thickness(1);
						tc.BorderBrush = Brushes.DarkGray;
						tc.PreviewMouseMove += Tc_MouseMove;
						tc.ContextMenu = _getContextMenu();
						tc.ContextMenuOpening += Tc_ContextMenuOpening;
						// Deserialized only to read spans and content; the tag keeps the XML node
						// itself, which EditCell later sends.
						Schema.OI.tabellaRigaCella r = ZALRANEX.Utils.DeserializeObject(tableCell.OuterXml, typeof(Schema.OI.tabellaRigaCella)) as Schema.OI.tabellaRigaCella;
						int rowSpan = System.Convert.ToInt32(r.row_span);
						int colSpan = System.Convert.ToInt32(r.col_span);

						if (rowSpan > 1) {
							tc.RowSpan = rowSpan;
						}

						if (colSpan > 1) {
							tc.ColumnSpan = colSpan;
						}

						// Content is added once whatever the span: for col_span "3" only j = 0
						// adds paragraphs. A null col_span makes this Equals call throw.
						if (r.col_span.Equals("1")) {
							foreach (Paragraph p in GetCellContent(r)) {
								// formattazione Paragrafo
								p.TextAlignment = TextAlignment.Center;
								p.Margin = new Thickness(2);

								tc.Blocks.Add(p);
							}
						} else {
							for (int j = 0; j < System.Convert.ToInt32(r.col_span); j++) {
								if (j.Equals(0)) {
									foreach (Paragraph p in GetCellContent(r)) {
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
		/// Cells whose tag is not an XmlElement are ignored; otherwise the node from the document
		/// is broadcast under the CellContent message.
		/// </summary>
		private void EditCell(TableCell tc) {
			if (tc.Tag is XmlElement) {
				var xe = (XmlElement)tc.Tag;
				Mediator.NotifyColleagues("ZALVETIX.Author.ViewModel.Spreadsheet.EditCell.CellContent", xe);
			}
		}

		/// <summary>
		/// Same mapping as the single-value converter: only flusso cells with blocco_testo
		/// components give paragraphs. Image loading here checks that the file exists and falls
		/// back to reading a file into memory. A null Item throws NullReferenceException, which
		/// GetTable catches.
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

									try {
										// verify if file is a file and exists
										bool isValid = false;
										// An absolute file URI must point to an existing file, and
										// an absolute non-file URI such as http is accepted
										// without a check. A relative href is never valid here and
										// goes to the file-stream path below.
										if (uri.IsAbsoluteUri) {
											bool isFile = uri.IsFile;
											bool fileExists = uri.IsFile && System.IO.File.Exists(uri.LocalPath);
											bool isUri = !isFile;
											isValid = isFile && fileExists || isUri;
										}
										if (isValid) {
											try {
												src.BeginInit();
												src.CacheOption = BitmapCacheOption.OnLoad;
												src.UriSource = uri;
												src.EndInit();
											} catch (Exception) {
											}
										} else {
											// For example, a relative href like images/a.png is
											// checked against the process's current directory and,
											// if that file exists, loaded from its bytes.
											if (System.IO.File.Exists(img.file.href)) {
												try {
													src.BeginInit();
													src.CacheOption = BitmapCacheOption.OnLoad;
													// The file is copied in 8192-byte chunks, and the
													// stream is rewound to 0 before EndInit so that
													// decoding starts at the first byte.
													src.StreamSource = new System.IO.MemoryStream();
													using (System.IO.FileStream f = new System.IO.FileStream(img.file.href, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
														byte[] tmpBuff = new byte[8192];
														int read;
														while ((read = f.Read(tmpBuff, 0, tmpBuff.Length)) > 0) {
															src.StreamSource.Write(tmpBuff, 0, read);
														}
														src.StreamSource.Position = 0;
													}

													src.EndInit();
												} catch (Exception) {
												} finally {
													// With OnLoad the image is decoded during EndInit,
													// so closing the stream afterwards leaves the loaded
													// image usable.
													if (src.StreamSource != null) {
														src.StreamSource.Close();
													}
												}
											}
										}
									} catch (Exception) {
										//not valid uri for a file
									}
									// The Image is added even when loading was skipped or failed,
									// because every load error above is swallowed.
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

		/// <summary>
		/// Builds the menu once per converter, with nine items in fixed order: selection info,
		/// merge, split, add row before and after, add column before and after, delete row and
		/// delete column. Each item's Command and Header are bound OneWay to one
		/// TableSelectionManagerVM that shares _tableSelection.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1303")]
		private ContextMenu _getContextMenu() {

			if (_cm == null) {
				_cm = new ContextMenu();
				var tableSelectionManager = new UserControl.Table.TableSelectionManagerVM();
				tableSelectionManager.TableSelection = _tableSelection;
				var miSelection = new MenuItem();
				_cm.Items.Add(miSelection);
				var miMerge = new MenuItem();
				_cm.Items.Add(miMerge);
				var miSplit = new MenuItem();
				_cm.Items.Add(miSplit);
				var miAddRowBefore = new MenuItem();
				_cm.Items.Add(miAddRowBefore);
				var miAddRowAfter = new MenuItem();
				_cm.Items.Add(miAddRowAfter);
				var miAddColumnBefore = new MenuItem();
				_cm.Items.Add(miAddColumnBefore);
				var miAddColumnAfter = new MenuItem();
				_cm.Items.Add(miAddColumnAfter);
				var miDeleteRow = new MenuItem();
				_cm.Items.Add(miDeleteRow);
				var miDeleteColumn = new MenuItem();
				_cm.Items.Add(miDeleteColumn);

				// Commands are found by property name, so a wrong name leaves its item without a
				// command and raises no exception.
				Binding cmShowSelectionRangeBinding = new Binding();
				cmShowSelectionRangeBinding.Source = tableSelectionManager;
				cmShowSelectionRangeBinding.Path = new PropertyPath("CommandShowSelectionRange");
				cmShowSelectionRangeBinding.Mode = BindingMode.OneWay;
				cmShowSelectionRangeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miSelection.SetBinding(MenuItem.CommandProperty, cmShowSelectionRangeBinding);

				Binding cmMergeCellsBinding = new Binding();
				cmMergeCellsBinding.Source = tableSelectionManager;
				cmMergeCellsBinding.Path = new PropertyPath("CommandMergeCells");
				cmMergeCellsBinding.Mode = BindingMode.OneWay;
				cmMergeCellsBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miMerge.SetBinding(MenuItem.CommandProperty, cmMergeCellsBinding);

				Binding cmSplitCellsBinding = new Binding();
				cmSplitCellsBinding.Source = tableSelectionManager;
				cmSplitCellsBinding.Path = new PropertyPath("CommandSplitCells");
				cmSplitCellsBinding.Mode = BindingMode.OneWay;
				cmSplitCellsBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miSplit.SetBinding(MenuItem.CommandProperty, cmSplitCellsBinding);

				Binding cmAddRowBeforeBinding = new Binding();
				cmAddRowBeforeBinding.Source = tableSelectionManager;
				cmAddRowBeforeBinding.Path = new PropertyPath("CommandAddRowBefore");
				cmAddRowBeforeBinding.Mode = BindingMode.OneWay;
				cmAddRowBeforeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miAddRowBefore.SetBinding(MenuItem.CommandProperty, cmAddRowBeforeBinding);

				Binding cmAddRowAfterBinding = new Binding();
				cmAddRowAfterBinding.Source = tableSelectionManager;
				cmAddRowAfterBinding.Path = new PropertyPath("CommandAddRowAfter");
				cmAddRowAfterBinding.Mode = BindingMode.OneWay;
				cmAddRowAfterBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miAddRowAfter.SetBinding(MenuItem.CommandProperty, cmAddRowAfterBinding);

				Binding cmAddColumnBeforeBinding = new Binding();
				cmAddColumnBeforeBinding.Source = tableSelectionManager;
				cmAddColumnBeforeBinding.Path = new PropertyPath("CommandAddColumnBefore");
				cmAddColumnBeforeBinding.Mode = BindingMode.OneWay;
				cmAddColumnBeforeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miAddColumnBefore.SetBinding(MenuItem.CommandProperty, cmAddColumnBeforeBinding);

				Binding cmAddColumnAfterBinding = new Binding();
				cmAddColumnAfterBinding.Source = tableSelectionManager;
				cmAddColumnAfterBinding.Path = new PropertyPath("CommandAddColumnAfter");
				cmAddColumnAfterBinding.Mode = BindingMode.OneWay;
				cmAddColumnAfterBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miAddColumnAfter.SetBinding(MenuItem.CommandProperty, cmAddColumnAfterBinding);

				Binding cmDeleteRowBinding = new Binding();
				cmDeleteRowBinding.Source = tableSelectionManager;
				cmDeleteRowBinding.Path = new PropertyPath("CommandDeleteRow");
				cmDeleteRowBinding.Mode = BindingMode.OneWay;
				cmDeleteRowBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miDeleteRow.SetBinding(MenuItem.CommandProperty, cmDeleteRowBinding);

				Binding cmDeleteColumnBinding = new Binding();
				cmDeleteColumnBinding.Source = tableSelectionManager;
				cmDeleteColumnBinding.Path = new PropertyPath("CommandDeleteColumn");
				cmDeleteColumnBinding.Mode = BindingMode.OneWay;
				cmDeleteColumnBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				miDeleteColumn.SetBinding(MenuItem.CommandProperty, cmDeleteColumnBinding);

				Binding bindingSelectionLabel = new Binding("T[TABLE_MANAGER_SELECTION_INFO].CurrentValue");
				bindingSelectionLabel.Source = tableSelectionManager;
				bindingSelectionLabel.Mode = BindingMode.OneWay;
				miSelection.SetBinding(MenuItem.HeaderProperty, bindingSelectionLabel);

				Binding bindingMergeCellsLabel = new Binding("T[TABLE_MANAGER_MERGE_CELLS].CurrentValue");
				bindingMergeCellsLabel.Source = tableSelectionManager;
				bindingMergeCellsLabel.Mode = BindingMode.OneWay;
				miMerge.SetBinding(MenuItem.HeaderProperty, bindingMergeCellsLabel);

				Binding bindingSplitCellsLabel = new Binding("T[TABLE_MANAGER_SPLIT_CELLS].CurrentValue");
				bindingSplitCellsLabel.Source = tableSelectionManager;
				bindingSplitCellsLabel.Mode = BindingMode.OneWay;
				miSplit.SetBinding(MenuItem.HeaderProperty, bindingSplitCellsLabel);

				Binding bindingAddRowBeforeLabel = new Binding("T[TABLE_MANAGER_ADD_ROW_BEFORE].CurrentValue");
				bindingAddRowBeforeLabel.Source = tableSelectionManager;
				bindingAddRowBeforeLabel.Mode = BindingMode.OneWay;
				miAddRowBefore.SetBinding(MenuItem.HeaderProperty, bindingAddRowBeforeLabel);

				Binding bindingAddRowAfterLabel = new Binding("T[TABLE_MANAGER_ADD_ROW_AFTER].CurrentValue");
				bindingAddRowAfterLabel.Source = tableSelectionManager;
				bindingAddRowAfterLabel.Mode = BindingMode.OneWay;
				miAddRowAfter.SetBinding(MenuItem.HeaderProperty, bindingAddRowAfterLabel);

				Binding bindingAddColumnBeforeLabel = new Binding("T[TABLE_MANAGER_ADD_COLUMN_BEFORE].CurrentValue");
				bindingAddColumnBeforeLabel.Source = tableSelectionManager;
				bindingAddColumnBeforeLabel.Mode = BindingMode.OneWay;
				miAddColumnBefore.SetBinding(MenuItem.HeaderProperty, bindingAddColumnBeforeLabel);

				Binding bindingAddColumnAfterLabel = new Binding("T[TABLE_MANAGER_ADD_COLUMN_AFTER].CurrentValue");
				bindingAddColumnAfterLabel.Source = tableSelectionManager;
				bindingAddColumnAfterLabel.Mode = BindingMode.OneWay;
				miAddColumnAfter.SetBinding(MenuItem.HeaderProperty, bindingAddColumnAfterLabel);

				Binding bindingDeleteRowLabel = new Binding("T[TABLE_MANAGER_DELETE_ROW].CurrentValue");
				bindingDeleteRowLabel.Source = tableSelectionManager;
				bindingDeleteRowLabel.Mode = BindingMode.OneWay;
				miDeleteRow.SetBinding(MenuItem.HeaderProperty, bindingDeleteRowLabel);

				Binding bindingDeleteColumn = new Binding("T[TABLE_MANAGER_DELETE_COLUMN].CurrentValue");
				bindingDeleteColumn.Source = tableSelectionManager;
				bindingDeleteColumn.Mode = BindingMode.OneWay;
				miDeleteColumn.SetBinding(MenuItem.HeaderProperty, bindingDeleteColumn);
			}

			return _cm;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void Fdsv_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
			sender.ToString();
		}

		/// <summary>
		/// Only TextSelection senders are handled. An empty text selection clears the table
		/// selection only when that selection is a non-empty range; a non-empty text selection is
		/// passed to SetSelection.
		/// </summary>
		private void Selection_Changed(object sender, EventArgs e) {
			if (sender.GetType() == typeof(TextSelection)) {
				TextSelection sel = (TextSelection)sender;
				if (sel.IsEmpty) {
					if (!_tableSelection.IsEmpty && _tableSelection.IsRange) {
						_tableSelection.ClearSelection();
					}
				} else {
					_tableSelection.SetSelection(sel);
				}
			}
		}

		/// <summary>
		/// Removing Selection_Changed before adding it keeps a single subscription however many
		/// clicks occur. When the selection is empty, as after a plain click, and its start
		/// paragraph sits directly in a TableCell, as GetTable places cell paragraphs, that cell
		/// goes to EditCell.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806")]
		private void Fdsv_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			FlowDocumentReader f = sender as FlowDocumentReader;
			if (f.Selection != null) {
				f.Selection.Changed -= Selection_Changed;
				f.Selection.Changed += Selection_Changed;
				if (f.Selection.IsEmpty) {
					if (f.Selection.Start.Paragraph != null && f.Selection.Start.Paragraph.Parent is TableCell) {
						var cell = (f.Selection.Start.Paragraph.Parent as TableCell);
						EditCell(cell);
					}
				}
			}
		}

		/// <summary>
		/// Marking the event handled stops the menu from opening while IsInEditMode is false.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void Tc_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
			if (!_tableSelection.IsInEditMode) {
				e.Handled = true;
			}
		}

		/// <summary>
		/// While no range is selected, hovering moves the single-cell selection to the cell under
		/// the mouse, so a right-click menu acts on that cell; a range that already exists is left
		/// in place.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		private void Tc_MouseMove(object sender, MouseEventArgs e) {
			if (!_tableSelection.IsRange) {
				_tableSelection.SetSelection((TableCell)sender);
			}
		}
	}
}
