/*
 * Turns an Excel workbook into a tabella element inside an XML document of riferimento_oi nodes
 * and, for the EKB paths, gruppo_logico nodes. Each import reads rows 1 to 17 of the INFO sheet
 * into a key/value dictionary and fills missing keys with CheckInfos. It can overwrite keys from
 * the document being edited (SetInfosOI or SetInfosEKB), converts the DATI sheet with GetTable,
 * and hands everything to SetupOI, which places the tabella built by SetupTabella plus optional
 * text blocks. ImportEKBSTabellaNew instead fetches each EKB named in COD. EKBS: from a web
 * service, merges the table through ElaboraEKB and sends it back with AggiornaEKB. Many XML edits
 * serialise the whole document, swap a "{0}" placeholder for new markup and reparse, so node
 * references are looked up again afterwards.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using ZALRANEX;
using ZALRANEX.Logger;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Windows.Forms;

using System.Text.RegularExpressions;

namespace ZALVETIX.Imports.Exports.Tabella
{
	/// <summary>
	/// The static members serve the imports that edit an XmlDocument held by the caller; the
	/// instance members Client, Settings and _settings serve only ImportEKBSTabellaNew and the web
	/// service calls it makes, so only that path needs an object.
	/// </summary>
	public class ExcelToTabella
	{
		/// <summary>
		/// Maps the ns prefix used by the static XPath queries; filled once in the static
		/// constructor and shared by every call. ElaboraEKB builds its own manager with the same
		/// mapping.
		/// </summary>
		private static readonly XmlNamespaceManager nsman = new XmlNamespaceManager(new XmlDocument().NameTable);
		
		static ExcelToTabella()
		{
			nsman.AddNamespace("ns", "http://new.webservice.namespace");
		}
		
	/// <summary>
	/// Each call opens a new package over the embedded template workbook, so callers can edit and
	/// dispose their copy independently; disposal is left to the caller.
	/// </summary>
	public static ExcelPackage GetEmptyZALRANEXTablePackage()
	{
		return new  ExcelPackage(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Author.zalranex.spreadsheet.Resource.tabella_esempio.xlsx")) ;
	}
	
	/// <summary>
	/// Processes an excel spreadsheet given its filename, an XmlDocument and the XmlNode that will be updated with the table in the Excel file. If the file is in the Temp Directory, it will be deleted.
	/// </summary>
	public static XmlDocument ImportOISTabella(string file, XmlDocument doc, XmlNode tab, bool integrate)
	{
		// Set only once the path actually read is known to sit in the temporary folder; it drives
		// the deletion after the import.
		bool isTemporaryFile = false;
		// A missing path returns doc unchanged without logging anything.
		if (File.Exists(file))
		{
			EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
		                                String.Format("Il File {0} esiste.", file));
			FileInfo currentFile;
			// A file held by another process is copied to a new temporary path and the copy is
			// read instead; if even the copy is busy, doc comes back unchanged. File.Copy with two
			// arguments does not overwrite, so it throws when that temporary path already exists.
			if(!Utils.IsFileUsedbyAnotherProcess(file))
			{
				currentFile = new FileInfo(file);
			}
			else
			{
				string dir = Path.GetDirectoryName(file);
				string name = Path.GetFileName(file);
				string newTempFilePath = SettingsStatic.SpecialFoldersProperty.GetNewTemporyFilePath(name);
				File.Copy(file, newTempFilePath);
				file = newTempFilePath;
				if(!Utils.IsFileUsedbyAnotherProcess(file))
				{
					currentFile = new FileInfo(file);
				}
				else
				{
					return doc;
				}
			}
			// Opening and closing a read stream makes an unreadable file throw here, before any
			// workbook parsing starts.
			using (FileStream fs = currentFile.OpenRead())
			{
			}
			// Checks the path actually read, so a copy made above is removed at the end, and so is
			// a caller's file that already lives in the temporary folder.
			if(SettingsStatic.SpecialFoldersProperty.IsFileTemp(file))
				isTemporaryFile = true;
			
			using (Stream xlStream = currentFile.OpenRead())
			using (ExcelPackage excel = new ExcelPackage(xlStream) ) {
				// The workbook must contain sheets named INFO and DATI.
				ExcelWorksheets worksheets = excel.Workbook.Worksheets;
				
				ExcelWorksheet sheetI = worksheets["INFO"];
				var infos = new Dictionary<string, string>();
				
				// Reads INFO rows 1 to 17. Column A is the key, for example "COD. GL:", and column
				// B is the value. Rows with an empty A or B are skipped, and a key repeated in
				// column A makes Dictionary.Add throw.
				for(int i=1;i<18;i++)
				{
					if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
						infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
				}
		 		// After this call COD. EKBS:, COD. GL:, TIPO GL:, REV. GL:, COD. OI: and COD.
		 		// TABELLA: all exist, which the later indexer lookups rely on.
		 		CheckInfos(infos);
		 		// With integrate, the id of tab and the id of the riferimento_oi holding it
		 		// replace the sheet's COD. TABELLA: and COD. OI:, so the import updates that
		 		// existing table instead of adding a new one.
		 		if(integrate)
					SetInfosOI(tab, infos);
				Table table = GetTable(worksheets["DATI"]);
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
				                                "L'Excel è stato processato; la tabella verrà inviata");
			 	string[] eKB = infos["COD. EKBS:"].Split("|".ToCharArray());
			 	// Non-EKB mode: the table goes into a riferimento_oi found by COD. OI: and COD.
			 	// TABELLA:, or into a new one built from a template.
			 	doc = ElaborareOISetTabella(doc, table, infos);
			 	
			}
			// Deletion failures are logged and swallowed so the updated document is still
			// returned.
			if (isTemporaryFile) {
				try {
					File.Delete(file);
				} catch (Exception) {
					EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella",
					                                 String.Format("Il File {0} non è stato cancellato.", file));
				}
			}
		}

		return doc;
	}
		/// <summary>
		/// Takes an ExcelPackage and use it for import the changes in an aready opened in Author.exe XMLdocument, integrate descripts if integrate flag is true, and return the changed documend.
		/// </summary>
		public static XmlDocument ImportOISTabella(ExcelPackage xlIn, XmlDocument doc, bool integrate)
		{
			// The using block disposes the caller's package, so xlIn must not be used after this
			// call.
			using (ExcelPackage excel = xlIn) {
				ExcelWorksheets worksheets = excel.Workbook.Worksheets;
				var infos = new Dictionary<string, string>();
				ExcelWorksheet sheetI = worksheets["INFO"];
				
				for(int i=1;i<18;i++)
				{
					if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
						infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
				}
		 		CheckInfos(infos);
				string tabId;
		 		
				// CheckInfos has already guaranteed COD. TABELLA:, so this lookup always succeeds
				// and the test reduces to integrate; the id passed is the sheet's own value or the
				// GUID CheckInfos generated.
				if (integrate && infos.TryGetValue("COD. TABELLA:", out tabId)) {
					// Looks in doc for the riferimento_oi that already holds this table id and,
					// when found, takes its id as COD. OI:; a generated GUID matches nothing and
					// leaves COD. OI: as it was.
					SetInfosOI(tabId, doc, infos);
				}
				Table table = GetTable(worksheets["DATI"]);
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
				                                "L'Excel è stato processato; la tabella verrà inviata");
				infos["COD. EKBS:"].Split("|".ToCharArray());
				doc = ElaborareOISetTabella(doc, table, infos);
			}
			return doc;
		}
		
		/// <summary>
		/// Passes an empty version and isEkb false, so SetupOI matches the OI by COD. OI: and COD.
		/// TABELLA: alone, without any group or version scope.
		/// </summary>
		private static XmlDocument ElaborareOISetTabella(XmlDocument doc, Table table, Dictionary<string, string> infos)
		{
			return SetupOI(infos,"",doc,false,table,nsman);
		}
		
		/// <summary>
		/// Turns the used range of a sheet into rows of non-empty cells, each keeping its address
		/// and, for merged areas, its spans. Rows are read from 1 to the last used row and columns
		/// from 1 to the last used column, whatever the start of the used range. Empty cells are
		/// dropped rather than kept as gaps, so positions inside a Row are not column positions,
		/// and SetupTabella treats the first kept cell of each row as its style text.
		/// </summary>
		private static Table GetTable(ExcelWorksheet sheetD)
		{
			Table table = new Table();
			// Every merged area of the sheet as a range, so a merged cell can be traced back to
			// the area that contains it.
			List<ExcelRange> mergedcellsListRange = new List<ExcelRange>();
			foreach(string mergedCell in sheetD.MergedCells)
			{
				mergedcellsListRange.Add(sheetD.Cells[mergedCell]);
			}
			ExcelAddressBase  dim = sheetD.Dimension;
			// A sheet with no used cells has a null Dimension and yields an empty Table.
			if(dim != null)
			{
				// Addresses already emitted, either single cells or whole merged areas such as
				// "B2:C3"; keeps each merged area from being added again when the loop reaches its
				// other cells.
				List<string> skippedCells = new List<string>();
				for(int ri = 0; ri<dim.End.Row; ri++)
				{
					if(sheetD.Cells[ri+1,1]!=null)
					{
						Row row = new Row();
						for (int ci = 0;  ci < dim.End.Column;ci++)
						{
							string text="";
							ExcelRange cell = sheetD.Cells[ri+1,ci+1];
							object o = sheetD.Cells[ri+1,ci+1].Value;
							if(o != null)
								text= o.ToString();
							if(cell != null)
							{
								// Plain cells become a Cell with only text and address; empty ones
								// are still recorded as visited.
								if(!cell.Merge)
								{
									if(!skippedCells.Contains(cell.Address))
									{
										if(text==null)
											text="";
										if(!String.IsNullOrEmpty(text))
										{
											row.cells.Add(new Cell(text,cell.Address));
										}
										skippedCells.Add(cell.Address);
									}
								}
								else
								{
									// A merged cell without text produces nothing; only a cell of
									// the area that carries a value causes the area to be emitted.
									if(text!=null && !text.Equals(""))
									{
										List<string> al = new List<string>();
										ExcelRange er=null;
										// Scans every cell of every merged area; if several areas
										// contained the address, the last one found would win.
										foreach(ExcelRange rc in mergedcellsListRange)
										{
											foreach(ExcelRangeBase el in new List<ExcelRangeBase>(rc))
											{
												if(el.Address == cell.Address)
													er = rc;
											}
										}
										if(er != null)
										{
											if(!skippedCells.Contains(er.Address))
											{
												ExcelAddress add = new OfficeOpenXml.ExcelAddress(er.Address);
												// Spans come from the area's corners: for "B2:D3"
												// rowspan is 3-2+1 = 2 and colspan is 4-2+1 = 3.
												int rowspan = add.End.Row- add.Start.Row +1;
												int colspan = add.End.Column - add.Start.Column +1;
												row.cells.Add(new Cell(text,rowspan,colspan,er.Address));
												skippedCells.Add(er.Address);
											}
										}
										else
										{
											// When no merged area contains the cell, its own
											// single address is used, so both spans come out as 1.
											if(!skippedCells.Contains(cell.Address))
											{
												ExcelAddress add = new OfficeOpenXml.ExcelAddress(cell.Address);
												int rowspan = add.End.Row- add.Start.Row +1;
												int colspan = add.End.Column - add.Start.Column +1;
												row.cells.Add(new Cell(text,rowspan,colspan,cell.Address));
												skippedCells.Add(cell.Address);
											}
										}
									}
								}
							}
						}
						
						// Rows in which nothing was kept are left out of the table entirely.
						if(row.cells.Count > 0)
							table.rows.Add(row);
					}
				}
			}
			return table;
		}
		
		// get GL and OI from excel, returning a Dictionary if something is wrong return cod. gl would be an empty string 
		public static Dictionary<string, string> GetGLAndOIFromTabella(ExcelPackage xlIn)
		{
			Dictionary<string, string> infos = new Dictionary<string, string>();
			// The package is neither disposed nor edited here, so the caller can still import from
			// it afterwards; CheckInfos is not applied.
			ExcelPackage excel = xlIn;
			{
				ExcelWorksheet sheetI = excel.Workbook.Worksheets["INFO"];
				for(int i=1;i<18;i++)
				{
					if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
						infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
				}
			}
			// Missing codes default to empty strings rather than to the GUIDs CheckInfos would
			// generate, so an empty COD. OI: here means the sheet gives none.
			if(!infos.ContainsKey("COD. GL:"))
				infos.Add("COD. GL:","");
			if(!infos.ContainsKey("COD. OI:"))
				infos.Add("COD. OI:","");
			return infos;
		}
		
		/// <summary>
		/// Same flow as the package overload of ImportOISTabella, but integration reads COD. EKBS:,
		/// COD. GL:, TIPO GL:, REV. GL: and COD. OI: from the document through SetInfosEKB, and the
		/// table is placed through ElaborareEKBSetTabella inside a group and version. The package
		/// is disposed on return.
		/// </summary>
		public static XmlDocument ImportEKBSTabella(ExcelPackage xlIn, XmlDocument doc, bool integrate)
		{
			using (ExcelPackage excel = xlIn) {
				ExcelWorksheets worksheets = excel.Workbook.Worksheets;
				var infos = new Dictionary<string, string>();
				ExcelWorksheet sheetI = worksheets["INFO"];
				
				for(int i=1;i<18;i++)
				{
					if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
						infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
				}
		 		CheckInfos(infos);
				string tabId;
		 		
				if (integrate && infos.TryGetValue("COD. TABELLA:", out tabId)) {
					SetInfosEKB(tabId, doc, infos);
				}
				Table table = GetTable(worksheets["DATI"]);
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
				                                "L'Excel è stato processato; la tabella verrà inviata");
				infos["COD. EKBS:"].Split("|".ToCharArray());
				doc = ElaborareEKBSetTabella(doc, table, infos);
			}
			return doc;
		}
		
		/// <summary>
		/// Processa un file excel in ingresso dato il suo filename, il relativo documento e il nodo tabella dove integrare o none se null
		/// </summary>
		/// <param name="file">Path del file xls sorgente</param>
		/// <param name="doc">Documento xml corrente</param>
		/// <param name="tab">Nodo tabella</param>
		public static XmlDocument ImportEKBSTabella(string file, XmlDocument doc, XmlNode tab, bool integrate)
		{
			bool isTemporaryFile = false;
			if (File.Exists(file))
			{
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
			                                String.Format("Il File {0} esiste.", file));
				FileInfo currentFile;
				if(!Utils.IsFileUsedbyAnotherProcess(file))
				{
					currentFile = new FileInfo(file);
				}
				else
				{
					string dir = Path.GetDirectoryName(file);
					string name = Path.GetFileName(file);
					string newTempFilePath = SettingsStatic.SpecialFoldersProperty.GetNewTemporyFilePath(name);
					// When the temporary path is absolute, Path.Combine returns it unchanged, so
					// this removes a leftover file at that path before File.Copy, which does not
					// overwrite.
					if(File.Exists(Path.Combine(dir,newTempFilePath)))
					{
						File.Delete(Path.Combine(dir,newTempFilePath));
					}
					File.Copy(file, newTempFilePath);
					file = newTempFilePath;
					if(!Utils.IsFileUsedbyAnotherProcess(file))
					{
						currentFile = new FileInfo(file);
					}
					else
					{
						return doc;
					}
				}
				using (FileStream fs = currentFile.OpenRead())
				{
				}
				if(SettingsStatic.SpecialFoldersProperty.IsFileTemp(file))
					isTemporaryFile = true;
				
				using (Stream xlStream = currentFile.OpenRead())
				using (ExcelPackage excel = new ExcelPackage(xlStream) ) {
					ExcelWorksheets worksheets = excel.Workbook.Worksheets;
					
					ExcelWorksheet sheetI = worksheets["INFO"];
					var infos = new Dictionary<string, string>();
					
					for(int i=1;i<18;i++)
					{
						if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
							infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
					}
			 		CheckInfos(infos);
			 		// With integrate, tab must carry an id attribute; the EKB, group, version and
			 		// OI codes found around that table in its document replace the sheet values.
			 		if(integrate)
						 SetInfosEKB(tab, infos);
					Table table = GetTable(worksheets["DATI"]);
					EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
					                                "L'Excel è stato processato; la tabella verrà inviata");
				 	string[] eKB = infos["COD. EKBS:"].Split("|".ToCharArray());
				 	doc = ElaborareEKBSetTabella(doc, table, infos);
				 	
				}
				// Opens and closes the file once more after the package has released its stream,
				// so a still-locked file throws here before the deletion below is attempted.
				using (FileStream fs = File.OpenRead(file))
				{
				}
				if (isTemporaryFile) {
					try {
						File.Delete(file);
					} catch (Exception) {
						EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella",
						                                 String.Format("Il File {0} non è stato cancellato.", file));
					}
				}
			}
			return doc;
		}
		
	/// <summary>
	/// Instance entry point that sends the sheet to the web service instead of editing a local
	/// document. Unlike the static imports it does not copy a locked file, takes no integrate flag
	/// and uses the cached Settings. For each code in COD. EKBS: ElaboraEKB fetches, merges and
	/// uploads the EKB with the same infos and table. A temporary input file is deleted at the end
	/// without catching failures; a missing file is only logged.
	/// </summary>
	public void ImportEKBSTabellaNew(string file)
		{
			Client = new ZALVETIX.WS.EKB.gestioneEKBSPortTypeClient();
			SetupEndpoint();
			bool isTemporaryFile = false;
			if (File.Exists(file))
			{
				// Decided on the given path before anything is read.
				if(Settings.SpecialFoldersProperty.IsFileTemp(file))
					isTemporaryFile = true;
				
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
				                                String.Format("Il File {0} esiste.", file));

				FileInfo currentFile = new FileInfo(file);
				using (FileStream fs = currentFile.OpenRead())
				{
				}
				using (Stream xlStream = currentFile.OpenRead())
				using (ExcelPackage excel = new ExcelPackage(xlStream) ) {
					
					
					ExcelWorksheets worksheets = excel.Workbook.Worksheets;
					
					ExcelWorksheet sheetI = worksheets["INFO"];
					var infos = new Dictionary<string,string >();
					
					for(int i=1;i<18;i++)
					{
						if(sheetI.Cells[i,2].Value!=null && sheetI.Cells[i,1].Value!=null)
							infos.Add(sheetI.Cells[i,1].Value.ToString(),sheetI.Cells[i,2].Value.ToString());
					}
			 		// CheckInfos adds COD. EKBS: as an empty string when the row is missing, so
			 		// the lookup below finds it and an empty value gives a single call with an
			 		// empty code.
			 		CheckInfos(infos);
					Table table = GetTable(worksheets["DATI"]);
				 	string eKB;
				 	if(infos.TryGetValue("COD. EKBS:", out eKB))
				 	{
				 		XmlNamespaceManager nsman = new XmlNamespaceManager((new NameTable()));
						nsman.AddNamespace("ns", "http://new.webservice.namespace");
						string risultato="L'Excel è stato processato; la tabella verrà inviata";
						EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
						                                risultato);
				 		Console.WriteLine(risultato);
				 		// Each piece between "|" is one EKB: "A|B" gives two calls, "A" then "B",
				 		// and "A||B" adds an empty code between them. An exception other than
				 		// InvalidOperationException from one call stops the remaining codes.
				 		foreach(string currentEKB in eKB.Split("|".ToCharArray()))
				 		{
				 			ElaboraEKB(currentEKB,infos, table);
				 		}
					 		
				 	}
				 	else
				 	{
				 		string risultato="L'Excel non è stato processato; "+
							"Non c'è una voce \"COD.EKBS:\" nel foglio Excel.";
				 		EventLoggers.Instance.WriteWarning("ZALVETIX.Imports.Exports.Tabella",
				                                risultato);
				 		Console.WriteLine(risultato);
				 	}
				}
				if (isTemporaryFile) {
					File.Delete(file);
				}
			}
			else
			{
				EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
				                                String.Format("Il File {0} non esiste, controlla i settaggi.", file));
			}
		}

		/// <summary>
		/// Ensures the document holds a gruppo_logico with id COD. GL: and the version named by
		/// REV. GL:, then lets SetupOI place the table under that group and version. An existing
		/// group gets a new versione appended when it lacks the revision, and its tipo updated from
		/// TIPO GL:; a missing group is built from markup and appended to EKB_piatto/campo_GL. A
		/// group left without any contenuto after SetupOI is removed again.
		/// </summary>
		private static XmlDocument ElaborareEKBSetTabella(XmlDocument doc, Table table, Dictionary<string, string> infos)
		{
			// Version handed to SetupOI; stays "1" unless REV. GL: has a value.
			string versione = "1";
			XmlNode gruppoLogico = null;
			string codGL;
			// The existing-group branch needs a non-empty COD. GL: matching a gruppo_logico id; an
			// empty code goes to the else branch and creates a group whose id is empty.
			if (infos.TryGetValue("COD. GL:", out codGL) && !String.IsNullOrEmpty(codGL) &&
			    doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]", XPathLiteral(codGL)), nsman) != null
			    ) {
				Console.Out.WriteLine("GL Exists");

				// UPDATE COD. GL
				string revisioneGl;
				if (infos.TryGetValue("REV. GL:", out revisioneGl) &&
				    !String.IsNullOrEmpty(revisioneGl)) {
					versione = revisioneGl;
					// Example: COD. GL: G1 with REV. GL: 2 keeps the group as it is when it
					// already has versione id 2, and otherwise appends a versione with id 2 as its
					// last child.
					if (doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0} and ns:versione/@id={1}]", XPathLiteral(codGL), XPathLiteral(revisioneGl)), nsman) != null) {
						gruppoLogico = doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0} and ns:versione/@id={1}]", XPathLiteral(codGL), XPathLiteral(revisioneGl)), nsman);
					} else {
						string newCts = "";
						newCts = String.Format("<ns:versione id=\"{0}\" xmlns:ns='http://new.webservice.namespace'></ns:versione>", EscapeXml(revisioneGl));
						gruppoLogico = doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]", XPathLiteral(codGL)), nsman);
						gruppoLogico.AppendChild(Utils.NodeFromString(newCts, doc));
					}
					// Either way gruppoLogico ends up as the group element itself, not the
					// version, which the removal check at the end relies on.
					gruppoLogico = doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]", XPathLiteral(codGL)), nsman);
					string gltype;
					// The group must already carry a tipo attribute; an empty TIPO GL: leaves it
					// untouched.
					if (infos.TryGetValue("TIPO GL:", out gltype) && gltype != null && !gltype.Equals(""))
						gruppoLogico.SelectSingleNode("attribute::tipo", nsman).InnerText= gltype;
				} else {
					gruppoLogico = doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]", XPathLiteral(codGL)), nsman);
					string gltype;
					if (infos.TryGetValue("TIPO GL:", out gltype) && gltype != null && !gltype.Equals(""))
						gruppoLogico.SelectSingleNode("attribute::tipo", nsman).InnerText= gltype;
				}
			} else {
				string infoGLType;
				string newGLString = "";
				if (infos.TryGetValue("TIPO GL:", out infoGLType) && !String.IsNullOrEmpty(infoGLType)) {
					// New groups always get pos 1, livello 1 and an empty parent and descrizione;
					// values are escaped because they are spliced into markup, and _REV_ is a
					// placeholder filled below.
					newGLString = String.Format("<ns:gruppo_logico xmlns:ns='http://new.webservice.namespace' pos=\"1\" id=\"{0}\" parent=\"\" livello=\"1\" tipo=\"{1}\" descrizione=\"\"><ns:versione id=\"_REV_\"></ns:versione></ns:gruppo_logico>", EscapeXml(codGL), EscapeXml(infoGLType));
				} else {
					// Without TIPO GL: the new group's tipo defaults to TABELLA.
					newGLString = String.Format("<ns:gruppo_logico xmlns:ns='http://new.webservice.namespace' pos=\"1\" id=\"{0}\" parent=\"\" livello=\"1\" tipo=\"{1}\" descrizione=\"\"><ns:versione id=\"_REV_\"></ns:versione></ns:gruppo_logico>", EscapeXml(codGL), "TABELLA");
				}
				string revisioneGl;
				
				if (infos.TryGetValue("REV. GL:", out revisioneGl) && revisioneGl!=null && !revisioneGl.Equals("")) {
					versione = revisioneGl;
					newGLString = newGLString.Replace("_REV_", EscapeXml(infos["REV. GL:"]));
					gruppoLogico = Utils.NodeFromString(newGLString, doc);
					// EKB_piatto/campo_GL must already exist in doc to receive the new group.
					doc.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL", nsman).AppendChild(gruppoLogico);
				} else {
					newGLString = newGLString.Replace("_REV_", "1");
					gruppoLogico = Utils.NodeFromString(newGLString, doc);
					doc.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL", nsman).AppendChild(gruppoLogico);
				}
			}
			// SetupOI may replace the document element, so gruppoLogico can still refer to the
			// element as it was before the table was inserted.
			doc = SetupOI(infos,versione,doc,true,table,nsman);
			// A group with no contenuto below it after SetupOI received nothing and is removed;
			// the removal goes through paths computed by Utils.GetXPath and resolved against doc
			// rather than through the held node.
			if (gruppoLogico.OwnerDocument.Equals(doc) && gruppoLogico != null && gruppoLogico.SelectSingleNode("descendant::ns:contenuto", nsman) == null) {
				string xpath = Utils.GetXPath(gruppoLogico.ParentNode);
				XmlNode newGL = doc.SelectSingleNode(xpath, nsman);
				xpath = Utils.GetXPath(gruppoLogico);
				gruppoLogico = newGL.RemoveChild(doc.SelectSingleNode(xpath, nsman));
				gruppoLogico = null;
			}
			return doc;
		}
		
		/// <summary>
		/// Places the table from SetupTabella into a riferimento_oi identified by COD. OI:, adds
		/// title, subtitle and text blocks around it, and returns the document, which may be the
		/// same object with a replaced document element. With isEkb the OI is looked up first
		/// inside the given group and version, then anywhere, and a new OI from oi_tab.xml goes
		/// into a fresh contenuto. Without isEkb an OI is only reused when it already holds the
		/// table id; otherwise the new OI becomes the whole document element.
		/// </summary>
		private static XmlDocument SetupOI(Dictionary<string , string>infos, string versione, XmlDocument doc, bool isEkb, Table t, XmlNamespaceManager nsman)
		{
			XmlNode oi;
			// Ids are turned into XPath literals once, so values containing quotes still form
			// valid predicates; COD. OI: and COD. TABELLA: must be present, as CheckInfos
			// guarantees.
			string oiId = XPathLiteral(infos["COD. OI:"]);
			string tabId = XPathLiteral(infos["COD. TABELLA:"]);
			if(isEkb)
			{
				string glId = XPathLiteral(infos["COD. GL:"]);
				string verId = XPathLiteral(versione);
				// Example: COD. GL: G1, version 2 and COD. OI: O1 match a riferimento_oi with
				// child id O1 inside a contenuto of versione 2 of group G1.
				if (doc.SelectSingleNode(String.Format("descendant::ns:gruppo_logico[@id={2}]/ns:versione[@id={1}]/ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
				                                            oiId, verId, glId), nsman) != null) {
					Console.Out.WriteLine("OI Exists");
					oi = doc.SelectSingleNode(String.Format("descendant::ns:gruppo_logico[@id={2}]/ns:versione[@id={1}]/ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
					                                           oiId, verId, glId), nsman);
					string oItype;
					if (infos.TryGetValue("TIPO OI:", out oItype) && oItype!=null && !oItype.Equals(""))
						oi.SelectSingleNode("child::ns:tipo", nsman).InnerText = oItype;
					// check tabella esistente
					if (oi.SelectSingleNode(String.Format("descendant::ns:componente/ns:tabella[@id={0}]",
					                                     tabId), nsman) != null) {
						// sostituisci table
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						// The componente holding the old table has its whole content replaced by
						// the "{0}" placeholder, and the string substitution below puts the
						// serialised new table in its place; every "{0}" in the serialised
						// document is substituted, so the placeholder has to be the only one.
						oi.SelectSingleNode(String.Format("descendant::ns:componente[ns:tabella/@id={0}]",
						                                 tabId),nsman).InnerXml = "{0}";
						// The edited markup is parsed into a node of doc and swapped in as the
						// document element, so every node held so far is detached and oi is looked
						// up again.
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:gruppo_logico[@id={2}]/ns:versione[@id={1}]/ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
						                                           oiId, verId, glId), nsman);
					} else if(oi.SelectSingleNode("descendant::ns:componente", nsman) != null){
						// inserisci tabella
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						// Adds an empty componente right after the first one under oi, carrying
						// the placeholder for the new table.
						oi.SelectSingleNode("descendant::ns:componente",nsman).CreateNavigator().InsertAfter("<ns:componente xmlns:ns='http://new.webservice.namespace'>{0}</ns:componente>");
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:gruppo_logico[@id={2}]/ns:versione[@id={1}]/ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
						                                           oiId, verId, glId), nsman);
					} else if(oi.SelectSingleNode("descendant::ns:flusso", nsman) != null) {
						// inserisci tabella
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						// "descendant::" here searches only beneath oi.
						oi.SelectSingleNode("descendant::ns:flusso",nsman).InnerXml = "<ns:componente xmlns:ns=\"http://new.webservice.namespace\">{0}</ns:componente>";
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:gruppo_logico[@id={2}]/ns:versione[@id={1}]/ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
						                                           oiId, verId, glId), nsman);
					}
				} else if (doc.SelectSingleNode(String.Format("descendant::ns:riferimento_oi[ns:id={0}]",
					                                           oiId), nsman) != null) {
					Console.Out.WriteLine("OI Exists");
					oi = doc.SelectSingleNode(String.Format("descendant::ns:riferimento_oi[ns:id={0}]",
					                                         oiId), nsman);
					string oItype;
					if (infos.TryGetValue("TIPO OI:", out oItype) && oItype!=null && !oItype.Equals(""))
						oi.SelectSingleNode("child::ns:tipo", nsman).InnerText = oItype;
					
					// check tabella esistente
					if(oi.SelectSingleNode(String.Format("descendant::ns:componente/ns:tabella[@id={0}]",
					                                     tabId), nsman) != null) {
						// sostituisci table
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						oi.SelectSingleNode(String.Format("descendant::ns:componente[ns:tabella/@id={0}]",
						                                 tabId), nsman).InnerXml = "{0}";
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:riferimento_oi[ns:id={0}]", 
						                                         oiId), nsman);
					} else if (oi.SelectSingleNode("descendant::ns:componente", nsman) != null) {
							// inserisci tabella
							string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
							oi.SelectSingleNode("descendant::ns:componente",nsman).CreateNavigator().InsertAfter("<ns:componente xmlns:ns='http://new.webservice.namespace'>{0}</ns:componente>");
							XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
							doc.ReplaceChild(newDoc,doc.DocumentElement);
							oi = doc.SelectSingleNode(String.Format("descendant::ns:riferimento_oi[ns:id={0}]", 
							                                         oiId), nsman);
						
					} else if(oi.SelectSingleNode("descendant::ns:flusso", nsman) != null) {
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						// The flusso's whole content is replaced by one componente carrying the
						// placeholder, so anything already under that flusso is dropped, as in the
						// group-scoped branch above.
						oi.SelectSingleNode("descendant::ns:flusso",nsman).InnerXml = "<ns:componente xmlns:ns=\"http://new.webservice.namespace\">{0}</ns:componente>";
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:riferimento_oi[ns:id={0}]", 
						                                         oiId), nsman);
					}
				} else {
					// New OI built from the embedded template oi_tab.xml. It is inserted into a
					// new contenuto under the requested version of the named group (its first
					// version when that is absent), or under the first version of the first
					// group when no group code is given. The table then goes into its
					// natura_OI/flusso/componente.
					oi = NodeFromTemplate("oi_tab.xml");
					// The template's id and, when TIPO OI: has a value, its tipo child are
					// overwritten before the OI is spliced in.
					oi.SelectSingleNode("child::ns:id", nsman).InnerText = infos["COD. OI:"].ToString();
					string oitype;
					if(infos.TryGetValue("TIPO OI:",out oitype) && oitype != null && !oitype.Equals(""))
						oi.SelectSingleNode("child::ns:tipo",nsman).InnerText = oitype;
					string gl = "";
					string codGL;
					if (infos.TryGetValue("COD. GL:", out codGL) && codGL!=null && !codGL.Equals("")) {
						gl = codGL;
						// The predicate picks the versione whose id equals the requested version
						// or, when the group has none with that id, its first versione: version
						// "2" in a group with versions 1 and 3 selects version 1. The group must
						// exist under campo_GL.
						doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[@id={0}]/ns:versione[@id={1} or (position()=1 and not(../ns:versione[@id={1}]))]", XPathLiteral(gl), verId), nsman).CreateNavigator().AppendChild("<ns:contenuto xmlns:ns='http://new.webservice.namespace'/>");
						// contenuto[last()] is the element appended on the line above.
						doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[@id={0}]/ns:versione[@id={1} or (position()=1 and not(../ns:versione[@id={1}]))]/ns:contenuto[last()]", XPathLiteral(gl), verId), nsman).InnerXml = "{0}";
						// The OI markup replaces the placeholder and the document is reparsed; a
						// second pass then places the table into the OI's
						// natura_OI/flusso/componente the same way.
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", oi.OuterXml), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={1}]/descendant::ns:contenuto/ns:riferimento_oi[ns:id/text()={0}]/ns:natura_OI/ns:flusso/ns:componente", oiId, glId), nsman).InnerXml = "{0}";
						newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={1}]/descendant::ns:contenuto/ns:riferimento_oi[ns:id={0}]", 
						                                        oiId, glId), nsman);
					} else {
						// Without a group code the OI goes into a new contenuto under the first
						// version of the first group.
						doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[1]/ns:versione[1]", new object[]{}), nsman).CreateNavigator().AppendChild("<ns:contenuto xmlns:ns='http://new.webservice.namespace'/>");
						doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[1]/ns:versione[1]/ns:contenuto[last()]", versione), nsman).InnerXml = "{0}";
						XmlNode newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", oi.OuterXml), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						string newTabStr = Utils.NodeFromString(SetupTabella(infos,t).Serialize()).OuterXml;
						doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[1]/ns:versione[1]/ns:contenuto[last()]/ns:riferimento_oi[ns:id/text()={0}]/ns:natura_OI/ns:flusso/ns:componente", oiId), nsman).InnerXml = "{0}";
						newDoc = Utils.NodeFromString(doc.OuterXml.Replace("{0}", newTabStr), doc);
						doc.ReplaceChild(newDoc,doc.DocumentElement);
						oi = doc.SelectSingleNode(String.Format("descendant::ns:campo_GL/ns:gruppo_logico[1]/ns:versione[1]/ns:contenuto[last()]/ns:riferimento_oi[ns:id={0}]", 
						                                        oiId), nsman);
					}
				}
				
			}
			else
			{
				// Without isEkb, an OI counts as existing only when it already contains a tabella
				// with COD. TABELLA:; otherwise a new OI is built even if one with the same id
				// exists.
				if (doc.SelectSingleNode(String.Format("//ns:riferimento_oi[ns:id={0}]//ns:tabella[@id={1}]",
					                                           oiId, tabId), nsman) != null) {
					Console.Out.WriteLine("OI Exists");
					oi = doc.SelectSingleNode(String.Format("//ns:riferimento_oi[ns:id={0}]",
					                                         oiId), nsman);
					string oItype;
					if (infos.TryGetValue("TIPO OI:", out oItype) && oItype!=null && !oItype.Equals(""))
						oi.SelectSingleNode("child::ns:tipo", nsman).InnerText = oItype;
					
					// check tabella esistente
					if(oi.SelectSingleNode(String.Format("//ns:componente/ns:tabella[@id={0}]",
					                                     tabId), nsman) != null) 
					{
						// sostituisci table
						XmlNode newTabXmlNode = Utils.NodeFromString(SetupTabella(infos,t).Serialize());
						// The new table is parsed in a separate document, so it has to be imported
						// into oi's document before it can be appended.
						newTabXmlNode = oi.OwnerDocument.ImportNode(newTabXmlNode, true);
						XmlNode oldTab = oi.SelectSingleNode(String.Format("//ns:componente[ns:tabella/@id={0}]",
						                                  tabId), nsman);
						oldTab.RemoveChild(oi.SelectSingleNode(String.Format("//ns:componente/ns:tabella[@id={0}]",
						                                                     tabId), nsman));
						// The new tabella is appended as the last child of the componente that
						// held the old one.
						oldTab.AppendChild(newTabXmlNode);
					}
				}
				else
				{
					// The new OI and table are built in the template document and then replace the
					// whole document element, so any previous content of doc is gone and oi
					// becomes its root.
					oi = NodeFromTemplate("oi_tab.xml");
					oi.SelectSingleNode("child::ns:id", nsman).InnerText = infos["COD. OI:"].ToString();
					string oitype;
					if(infos.TryGetValue("TIPO OI:",out oitype) && oitype != null && !oitype.Equals(""))
						oi.SelectSingleNode("child::ns:tipo",nsman).InnerText = oitype;
					XmlNode newTabXmlNode = Utils.NodeFromString(SetupTabella(infos,t).Serialize());
					newTabXmlNode = oi.OwnerDocument.ImportNode(newTabXmlNode, true);
					// This "//" search runs inside the template document, whose flusso/componente
					// must exist.
					oi.SelectSingleNode("//ns:flusso/ns:componente",nsman).AppendChild(newTabXmlNode);
					XmlNode newDoc = Utils.NodeFromString(oi.OuterXml,doc);
					doc.ReplaceChild(newDoc,doc.DocumentElement);
					oi = doc.SelectSingleNode("//ns:riferimento_oi",nsman);
				}
			}
		 	
			// Each optional INFO text becomes its own componente next to the table's componente
			// inside natura_OI/flusso. When all four are new the order comes out title, subtitle,
			// Testo block, table, Nota block, since the first three are each inserted just before
			// the table and the last just after it.
			string tempStrTI="";
			string tempStrSOT="";
			string tempStrDesP="";
			string tempStrDesD="";
			string tempTitolo;
			if(infos.TryGetValue("TITOLO:", out tempTitolo))
			{
				tempStrTI = tempTitolo;
				tempStrTI = tempStrTI.Trim();
				// The trimmed text only decides whether anything is written; the escaped,
				// untrimmed value is what goes into the markup.
				if(!String.IsNullOrEmpty(tempStrTI))
				{
					tempTitolo = EscapeXml(tempTitolo);
					// A componente holding a Titolo block is replaced as a whole; without one, a
					// new one is inserted before the componente whose tabella has COD. TABELLA:,
					// which must exist under this OI.
					if(oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente/ns:blocco_testo[@tipo='Titolo']",nsman)==null)
					{
						// The markup declares a default namespace instead of the ns prefix; both
						// bind the same namespace string, so the ns: queries still find it.
						tempStrTI = "<componente xmlns='http://new.webservice.namespace'><blocco_testo tipo=\"Titolo\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"None\" tipo=\"None\">"+
		 				 	String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo></componente>", tempTitolo );
						oi.SelectSingleNode(String.Format("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:tabella/@id={0}]",
						                                     tabId) ,nsman).CreateNavigator().InsertBefore(tempStrTI);
					}
					else
					{
						tempStrTI = "<componente xmlns='http://new.webservice.namespace'><blocco_testo tipo=\"Titolo\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"None\" tipo=\"None\">"+
		 				 	String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo></componente>", tempTitolo );
						XmlNode newNode = Utils.NodeFromString(tempStrTI,oi.OwnerDocument);
						XmlNode oldNode = oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:blocco_testo/@tipo='Titolo']",nsman);
						oldNode.ParentNode.ReplaceChild(newNode,oldNode);
					}
				}
			}
		 	
			string tempSottotitolo;
			if(infos.TryGetValue("SOTTOTITOLO:", out tempSottotitolo))
			{
				tempStrSOT = tempSottotitolo;
				tempStrSOT = tempStrSOT.Trim();
				if(!String.IsNullOrEmpty(tempStrSOT))
				{
					tempSottotitolo = EscapeXml(tempSottotitolo);
					// Same rule as the title, keyed on a Sottotitolo block.
					if(oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente/ns:blocco_testo[@tipo='Sottotitolo']",nsman)==null)
					{
						tempStrSOT = "<componente xmlns='http://new.webservice.namespace'><blocco_testo tipo=\"Sottotitolo\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"None\" tipo=\"None\">"+
		 				 	String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo></componente>", tempSottotitolo );
						oi.SelectSingleNode(String.Format("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:tabella/@id={0}]",
						                                     tabId) ,nsman).CreateNavigator().InsertBefore(tempStrSOT);
					}
					else
					{
						tempStrSOT = "<componente xmlns='http://new.webservice.namespace'><blocco_testo tipo=\"Sottotitolo\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"None\" tipo=\"None\">"+
		 				 	String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo></componente>", tempSottotitolo );
						XmlNode newNode = Utils.NodeFromString(tempStrSOT,oi.OwnerDocument);
						XmlNode oldNode = oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:blocco_testo/@tipo='Sottotitolo']",nsman);
						oldNode.ParentNode.ReplaceChild(newNode,oldNode);
					}
				}
			}
			
			string desP;
			if(infos.TryGetValue("DESCRIZIONE PRIMA:", out desP))
			{
				tempStrDesP = desP;
				tempStrDesP = tempStrDesP.Trim();
				if(!String.IsNullOrEmpty(tempStrDesP))
				{
					GetBloccoTesto(tempStrDesP);
					tempStrDesP = EscapeXml(tempStrDesP);
					// Unlike title and subtitle, the elemento here has contenuto "testo".
					string blk = "<blocco_testo xmlns='http://new.webservice.namespace' tipo=\"Testo\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"testo\" tipo=\"None\">" +
		                String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo>", tempStrDesP);
					tempStrDesP = "<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
					tempStrDesP = String.Format(tempStrDesP,blk);
					if(oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente/ns:blocco_testo[@tipo='Testo']",nsman)==null)
					{
						oi.SelectSingleNode(String.Format("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:tabella/@id={0}]",
						                                 tabId) ,nsman).CreateNavigator().InsertBefore(tempStrDesP);
					}
					else
					{
						XmlNode newNode = Utils.NodeFromString(tempStrDesP,oi.OwnerDocument);
						XmlNode oldNode = oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:blocco_testo/@tipo='Testo']",nsman);
						oldNode.ParentNode.ReplaceChild(newNode,oldNode);
					}
				}
			}
			string desD;
			if(infos.TryGetValue("DESCRIZIONE DOPO:", out desD))
			{
				tempStrDesD = desD;
				tempStrDesD = tempStrDesD.Trim();
				if(!String.IsNullOrEmpty(tempStrDesD))
				{
					GetBloccoTesto(tempStrDesD);
					tempStrDesD = EscapeXml(tempStrDesD);
					string blk;
					blk = "<blocco_testo xmlns='http://new.webservice.namespace' tipo=\"Nota\"><paragrafo tipo=\"None\"><elemento metadato=\"None\" contenuto=\"testo\" tipo=\"None\">" +
		                String.Format("<testo><UNI>{0}</UNI></testo></elemento></paragrafo></blocco_testo>", tempStrDesD);
					tempStrDesD = "<componente xmlns='http://new.webservice.namespace'>{0}</componente>";
					tempStrDesD = String.Format(tempStrDesD,blk);
					// The Nota block goes after the table's componente, or replaces an existing
					// Nota componente.
					if(oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente/ns:blocco_testo[@tipo='Nota']",nsman)==null)
					{
						oi.SelectSingleNode(String.Format("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:tabella/@id={0}]",
						                                 tabId) ,nsman).CreateNavigator().InsertAfter(tempStrDesD);
					}
					else
					{
						XmlNode newNode = Utils.NodeFromString(tempStrDesD,oi.OwnerDocument);
						XmlNode oldNode = oi.SelectSingleNode("descendant::ns:natura_OI/ns:flusso/ns:componente[ns:blocco_testo/@tipo='Nota']",nsman);
						oldNode.ParentNode.ReplaceChild(newNode,oldNode);
					}
				}
			}
			
			return doc;
		}
		
		/// <summary>
		/// Builds a tabella from the template tab_piat.xml and the Table. Each Row becomes a riga
		/// whose first cell's text is the extra_stile_riga and whose remaining cells become cella
		/// entries, each holding one flusso componente with the block from GetBloccoTesto and its
		/// spans as strings. Example: a row with cells "head", "A", "B" gives extra_stile_riga
		/// "head" and two celle; a row with one cell gives a riga with no cella.
		/// </summary>
		private static ZALVETIX.Schema.OI.tabella SetupTabella(Dictionary<string,string>infos, Table table)
		{
			ZALVETIX.Schema.OI.tabella tabella = TabellaFromTemplate("tab_piat.xml");
			string val;
			
			// Without a non-empty table code a new GUID becomes the id.
			if(infos.TryGetValue("COD. TABELLA:", out val) && val!=null && !val.Equals("")) {
				tabella.id  = val;
			} else {
				tabella.id = Guid.NewGuid().ToString();
			}
			// Only presence counts here, so an empty TIPO TABELLA: value gives an empty tipo; a
			// missing row gives STANDARD.
			if(infos.TryGetValue("TIPO TABELLA:", out val))
			{tabella.tipo  = val;}else {tabella.tipo="STANDARD";}
			// Convert.ToBoolean accepts "true" or "false" in any case; other text throws
			// FormatException. A missing or empty value keeps the template's setting.
			if(infos.TryGetValue("MOSTRA INTESTAZIONE:",out val) && val != null && !val.Equals(""))
			{tabella.mostra_intestazione = Convert.ToBoolean(val);}
			// Each preset falls back to ZALRANEX_Tab_std when missing or empty.
			if(infos.TryGetValue("PRESET RIGHE:",out val) && val != null && !val.Equals(""))
			{tabella.preset_righe = val;}else {tabella.preset_righe = "ZALRANEX_Tab_std";}
			if(infos.TryGetValue("PRESET CONTENUTI COLONNE:",out val) && val != null && !val.Equals(""))
			{tabella.preset_contenuti_colonne = val;}else {tabella.preset_contenuti_colonne ="ZALRANEX_Tab_std";}
			if(infos.TryGetValue("PRESET PERCENTUALI COLONNE:",out val) && val != null && !val.Equals(""))
			{tabella.preset_percentuali_colonne = val;}else {tabella.preset_percentuali_colonne="ZALRANEX_Tab_std";}
			tabella.riga = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.tabellaRiga>();
			for (int row = 0; row < table.rows.Count; row++) {
				Row currentrow = table.rows[row];
				ZALVETIX.Schema.OI.tabellaRiga r = new ZALVETIX.Schema.OI.tabellaRiga();
				r.extra_stile_riga = currentrow.cells[0].cell_value;
				r.cella = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.tabellaRigaCella>();
				for (int currentCell = 0; currentCell < currentrow.cells.Count-1; currentCell++) {
					Cell cell = currentrow.cells[currentCell+1];
					ZALVETIX.Schema.OI.tabellaRigaCella c = new Schema.OI.tabellaRigaCella();
					c.contenuto  = "None";
					c.Item = new ZALVETIX.Schema.OI.flusso();
					ZALVETIX.Schema.OI.flusso f = (ZALVETIX.Schema.OI.flusso)c.Item;
					f.componente = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.flussoComponente>();
					ZALVETIX.Schema.OI.flussoComponente comp = new Schema.OI.flussoComponente();
					comp.Item = GetBloccoTesto(cell.cell_value);
					f.componente.Add(comp);
					// Spans of 1 or below are written as "1".
					if(cell.col_span > 1)
					{
						c.col_span = cell.col_span.ToString();
					}else{c.col_span = "1";}
					if(cell.row_span > 1)
					{
						c.row_span = cell.row_span.ToString();
					}else{c.row_span = "1";}
					r.cella.Add(c);
				}
				tabella.riga.Add(r);
			}
			return tabella;
		}
		
		/// <summary>
		/// Parses one cell's text into a blocco_testo. "|P|" separates paragraphs, empty ones
		/// dropped, and "|E|" separates elements inside a paragraph. An element marked with _I_ is
		/// an inline image, one marked with _L_ an icon keeping its text minus the marker, anything
		/// else text, where "|MD|" splits the text from a meaning_description. Example:
		/// "Hello|E|_L_arrow" gives one paragraph with a text element "Hello" and an icon element
		/// "arrow".
		/// </summary>
		private static Schema.OI.blocco_testo GetBloccoTesto(string ecell_cell_value)
		{
			Schema.OI.blocco_testo bt = new ZALVETIX.Schema.OI.blocco_testo();
			bt.tipo = "None";
			bt.paragrafo = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.paragrafo>();
			
			if(ecell_cell_value.Contains("|P|"))
			{
				foreach (var value in ecell_cell_value.Split(new string [] {"|P|"},StringSplitOptions.None)) {
					if(!String.IsNullOrEmpty(value))
					{
						Schema.OI.paragrafo p = new ZALVETIX.Schema.OI.paragrafo();
						p.tipo ="None";
						if(value.Contains("|E|"))
						{
							p.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
							foreach (String single in value.Split(new string [] {"|E|"},StringSplitOptions.None)) {
								ZALVETIX.Schema.OI.elemento elm = new Schema.OI.elemento();
								elm.tipo ="None";
								elm.contenuto ="testo";
								elm.metadato = "true";
								if(IsMarker(single,"_I_"))
								{
									elm.Item = new ZALVETIX.Schema.OI.immagine_inline();
									ZALVETIX.Schema.OI.immagine_inline im = (ZALVETIX.Schema.OI.immagine_inline)elm.Item;
									String n = single;
									string sizes="",width="",height="";
									if(n.ToLower().Contains("*l"))
									{
										// Example: "_I_pic.png*L100*A50" gives sizes "100*A50",
										// width "100", height "50", and after removing "_I_", the
										// sizes and "*L", href "pic.png". The presence tests are
										// case-insensitive but the splits are not, so a lowercase
										// *l leaves one piece and indexing [1] throws; *A without
										// *L splits an empty sizes and throws the same way.
										sizes = n.Split(new string[]{"*L"},StringSplitOptions.None)[1];
									}
									if(n.ToLower().Contains("*a"))
									{
										width = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[0];
										height = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[1];
									}
										
									n = n.Replace("_I_","");
									if(!String.IsNullOrEmpty(sizes)){n = n.Replace(sizes,"");}
									n = n.Replace("*L","");
									if(String.IsNullOrEmpty(height)){height = "0";}
									if(String.IsNullOrEmpty(width)){width = "0";}
									im.altezza = Convert.ToDouble(height);
									im.larghezza = Convert.ToDouble(width);
									im.file = new Schema.OI.file();
									im.file.href = n.Trim();
								}else if(IsMarker(single,"_L_"))
								{
									elm.Item = new ZALVETIX.Schema.OI.IconaTipo();
									ZALVETIX.Schema.OI.IconaTipo ico = (ZALVETIX.Schema.OI.IconaTipo)elm.Item;
									ico.stringa_img_x_sost = single.Replace("_L_","");
								}else{
									// An empty piece, such as the one after a trailing "|E|",
									// still adds an element, but with no Item.
									if(single != null && !single.Equals(""))
									{
										elm.Item = new ZALVETIX.Schema.OI.TestoTipo();
										ZALVETIX.Schema.OI.TestoTipo tt = (ZALVETIX.Schema.OI.TestoTipo)elm.Item;
										// Example: "Total|MD|sum of rows" sets UNI to "Total" and
										// meaning_description to "sum of rows"; text after a
										// second |MD| is ignored.
										if(single.Contains("|MD|"))
										{
											string[] splitting = single.Split(new string[]{"|MD|"},StringSplitOptions.None);
											tt.UNI = splitting[0];
											elm.meaning_description = splitting[1];
										}
										else
											tt.UNI = single;
									}
								}
								p.elemento.Add(elm);
							}
						}
						else
						{
							p.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
							ZALVETIX.Schema.OI.elemento elm = new Schema.OI.elemento();
							elm.tipo ="None";
							elm.contenuto ="testo";
							elm.metadato = "true";
							if(IsMarker(value,"_I_"))
							{
								elm.Item = new ZALVETIX.Schema.OI.immagine_inline();
								ZALVETIX.Schema.OI.immagine_inline im = (ZALVETIX.Schema.OI.immagine_inline)elm.Item;
								String n = value;
								string sizes="",width="",height="";
								if(n.ToLower().Contains("*l"))
								{
									sizes = n.Split(new string[]{"*L"},StringSplitOptions.None)[1];
								}
								if(n.ToLower().Contains("*a"))
								{
									width = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[0];
									height = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[1];
								}
									
								n = n.Replace("_I_","");
								if(!String.IsNullOrEmpty(sizes)){n = n.Replace(sizes,"");}
								n = n.Replace("*L","");
								if(String.IsNullOrEmpty(height)){height = "0";}
								if(String.IsNullOrEmpty(width)){width = "0";}
								im.altezza = Convert.ToDouble(height);
								im.larghezza = Convert.ToDouble(width);
								im.file = new Schema.OI.@file();
								im.file.href = n.Trim();
							}else if(IsMarker(value,"_L_"))
							{
								elm.Item = new ZALVETIX.Schema.OI.IconaTipo();
								ZALVETIX.Schema.OI.IconaTipo ico = (ZALVETIX.Schema.OI.IconaTipo)elm.Item;
								ico.stringa_img_x_sost = value.Replace("_L_","");
							}else{
								elm.Item = new ZALVETIX.Schema.OI.TestoTipo();
								ZALVETIX.Schema.OI.TestoTipo tt = (ZALVETIX.Schema.OI.TestoTipo)elm.Item;
								if(value.Contains("|MD|"))
								{
									string[] splitting = value.Split(new string[]{"|MD|"},StringSplitOptions.None);
									tt.UNI = splitting[0];
									elm.meaning_description = splitting[1];
								}
								else
									tt.UNI = value;
							}
							p.elemento.Add(elm);
						}
						bt.paragrafo.Add(p);
					}
				}
			}
			else
			{
				// In this branch, without |P|, text elements keep any |MD| as part of their text.
				if(ecell_cell_value.Contains("|E|"))
				{
					ZALVETIX.Schema.OI.paragrafo par = new ZALVETIX.Schema.OI.paragrafo();
					par.tipo = "None";
					par.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
					foreach (String single in ecell_cell_value.Split(new string []{"|E|"}, StringSplitOptions.None)) {
						ZALVETIX.Schema.OI.elemento elm = new Schema.OI.elemento();
						elm.tipo ="None";
						elm.contenuto ="testo";
						elm.metadato = "true";
						if(IsMarker(single,"_I_"))
						{
							elm.Item = new ZALVETIX.Schema.OI.immagine_inline();
							ZALVETIX.Schema.OI.immagine_inline im = (ZALVETIX.Schema.OI.immagine_inline)elm.Item;
							String n = single;
							string[] split = {"*L"};
							string[] split2 = {"*A"};
							string sizes="",width="",height="";
							if(n.ToLower().Contains("*l"))
							{
								sizes = n.Split(split, StringSplitOptions.None)[1];
							}
							if(n.ToLower().Contains("*a"))
							{
								width = sizes.Split(split2,StringSplitOptions.None)[0];
								height = sizes.Split(split2,StringSplitOptions.None)[1];
							}
							n = n.Replace("_I_","");
							if(!String.IsNullOrEmpty(sizes)){n = n.Replace(sizes,"");}
							n = n.Replace("*L","");
							if(String.IsNullOrEmpty(height)){height = "0";}
							if(String.IsNullOrEmpty(width)){width = "0";}
							im.altezza = Convert.ToDouble(height);
							im.larghezza = Convert.ToDouble(width);
							im.file = new Schema.OI.file();
							im.file.href = n.Trim();
						}else if(IsMarker(single,"_L_"))
						{
							elm.Item = new ZALVETIX.Schema.OI.IconaTipo();
							ZALVETIX.Schema.OI.IconaTipo ico = (ZALVETIX.Schema.OI.IconaTipo)elm.Item;
							ico.stringa_img_x_sost = single.Replace("_L_","");
						}else{
							if(single != null && !single.Equals(""))
							{
								elm.Item = new ZALVETIX.Schema.OI.TestoTipo();
								ZALVETIX.Schema.OI.TestoTipo tt = (ZALVETIX.Schema.OI.TestoTipo)elm.Item;
								tt.UNI = single;
							}
						}
						par.elemento.Add(elm);
					}
					bt.paragrafo.Add(par);
				}
				else
				{
					// A value with no separators becomes a single paragraph with a single element.
					if(IsMarker(ecell_cell_value,"_I_"))
					{
						ZALVETIX.Schema.OI.paragrafo par = new ZALVETIX.Schema.OI.paragrafo();
						par.tipo = "None";
						par.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
						ZALVETIX.Schema.OI.elemento elm = new ZALVETIX.Schema.OI.elemento();
						elm.tipo ="None";
						elm.contenuto ="testo";
						elm.metadato = "true";
						elm.Item = new ZALVETIX.Schema.OI.immagine_inline();
						ZALVETIX.Schema.OI.immagine_inline im = (ZALVETIX.Schema.OI.immagine_inline)elm.Item;
						String n = ecell_cell_value;
						string sizes="",width="",height="";
						if(n.ToLower().Contains("*l"))
						{
							sizes = n.Split(new string[]{"*L"},StringSplitOptions.None)[1];
						}
						if(n.ToLower().Contains("*a"))
						{
							width = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[0];
							height = sizes.Split(new string[]{"*A"},StringSplitOptions.None)[1];
						}
							
						n = n.Replace("_I_","");
						if(!String.IsNullOrEmpty(sizes)){n = n.Replace(sizes,"");}
						n = n.Replace("*L","");
						if(String.IsNullOrEmpty(height)){height = "0";}
						if(String.IsNullOrEmpty(width)){width = "0";}
						im.altezza = Convert.ToDouble(height);
						im.larghezza = Convert.ToDouble(width);
						im.file = new Schema.OI.@file();
						im.file.href = n.Trim();
						par.elemento.Add(elm);
						bt.paragrafo.Add(par);
					}
					else if (IsMarker(ecell_cell_value,"_L_"))
					{
						ZALVETIX.Schema.OI.paragrafo par = new ZALVETIX.Schema.OI.paragrafo();
						par.tipo = "None";
						par.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
						ZALVETIX.Schema.OI.elemento elm = new ZALVETIX.Schema.OI.elemento();
						elm.tipo ="None";
						elm.contenuto ="testo";
						elm.metadato = "true";
						elm.Item = new ZALVETIX.Schema.OI.IconaTipo();
						ZALVETIX.Schema.OI.IconaTipo ico = (ZALVETIX.Schema.OI.IconaTipo)elm.Item;
						ico.stringa_img_x_sost = ecell_cell_value.Replace("_L_","");
						par.elemento.Add(elm);
						bt.paragrafo.Add(par);
					}
					else{
						ZALVETIX.Schema.OI.paragrafo par = new ZALVETIX.Schema.OI.paragrafo();
						par.tipo = "None";
						par.elemento = new System.Collections.ObjectModel.ObservableCollection<Schema.OI.elemento>();
						ZALVETIX.Schema.OI.elemento elm = new ZALVETIX.Schema.OI.elemento();
						elm.tipo ="None";
						elm.contenuto ="testo";
						elm.metadato = "true";
						elm.Item = new ZALVETIX.Schema.OI.TestoTipo();
						ZALVETIX.Schema.OI.TestoTipo tt = (ZALVETIX.Schema.OI.TestoTipo)elm.Item;
						if(ecell_cell_value.Contains("|MD|"))
						{
							string[] splitting = ecell_cell_value.Split(new string[]{"|MD|"},StringSplitOptions.None);
							tt.UNI = splitting[0];
							elm.meaning_description = splitting[1];
						}
						else
							tt.UNI = ecell_cell_value;
						par.elemento.Add(elm);
						bt.paragrafo.Add(par);
					}
				}
			}
			return bt;
		}
		/// <summary>
		/// Reports whether the first occurrence of s sits between "||" delimiters: false when text
		/// starts or ends with s, true only when the text before and the text after that occurrence
		/// each contain an odd number of "||" pairs. Example: "a||b _I_ c||d" has one pair on each
		/// side and returns true, so IsMarker does not treat that _I_ as a marker.
		/// </summary>
		private static bool IsPartOfSymbolicName(string text, string s)
		{
			bool match=false;
			if (text.StartsWith(s) || text.EndsWith(s))
			{
				return false;
			}
			else if (text.Contains(s))
			{
				string before = text.Substring(0, text.IndexOf(s));
				string after = text.Substring(text.IndexOf(s) + s.Length);

				// Regex matches do not overlap, so "|||" counts as one pair and "||||" as two.
				var beforeCount = Regex.Matches(before, @"\|\|").Count;
				if(beforeCount > 0 && beforeCount%2==1)
				{
					var afterCount = Regex.Matches(after, @"\|\|").Count;
					if(afterCount>0 && afterCount%2==1)
					{
						return true;
					}
				}
			}
			return match;
		}
		/// <summary>
		/// Quotes a value as an XPath 1.0 string literal: abc becomes 'abc', a value with an
		/// apostrophe is wrapped in double quotes, and a value with both quote kinds becomes a
		/// concat() call, so a'b"c becomes concat('a',"'",'b"c'). Null is treated as empty.
		/// </summary>
		private static string XPathLiteral(string value)
		{
			if (value == null)
				value = "";
			if (!value.Contains("'"))
				return "'" + value + "'";
			if (!value.Contains("\""))
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}
		/// <summary>
		/// Escapes &amp;, &lt;, &gt;, " and ' through SecurityElement.Escape so values can be
		/// spliced into attribute and text markup; null becomes empty.
		/// </summary>
		private static string EscapeXml(string value)
		{
			return value == null ? "" : System.Security.SecurityElement.Escape(value);
		}
		/// <summary>
		/// True when s starts text or follows a space, unless IsPartOfSymbolicName places it
		/// between "||" pairs. Example: "see _I_pic.png" counts as an image marker, while "x_I_y"
		/// does not.
		/// </summary>
		private static bool IsMarker(string text, string s)
		{
			return ((text.Contains(String.Format(" {0}", s))) || (text.Contains(s) && text.IndexOf(s)==0)) && !IsPartOfSymbolicName(text, s);
		}
		/// <summary>
		/// Adds defaults in place for keys the INFO sheet did not give and returns the same
		/// dictionary: empty strings for COD. EKBS:, COD. GL:, TIPO GL: and REV. GL:, and a new
		/// GUID for COD. OI: and COD. TABELLA:. Existing values, even empty ones, are kept, so a
		/// sheet without codes gets a fresh OI and table id on every import.
		/// </summary>
		private static Dictionary<string,string> CheckInfos(Dictionary<string,string> infos)
		{
			if(!infos.ContainsKey("COD. EKBS:"))
				infos.Add("COD. EKBS:","");
			if(!infos.ContainsKey("COD. GL:"))
				infos.Add("COD. GL:","");
			if(!infos.ContainsKey("TIPO GL:"))
				infos.Add("TIPO GL:","");
			if(!infos.ContainsKey("REV. GL:"))
				infos.Add("REV. GL:","");
			if(!infos.ContainsKey("COD. OI:"))
				infos.Add("COD. OI:", Guid.NewGuid().ToString());
			if(!infos.ContainsKey("COD. TABELLA:"))
				infos.Add("COD. TABELLA:", Guid.NewGuid().ToString());
			
			return infos;
		}
		
		/// <summary>
		/// Reads the id attribute of tab, which must exist, and resolves it against tab's own
		/// document.
		/// </summary>
		private static Dictionary<string, string> SetInfosOI(XmlNode tab, Dictionary<string, string> infos)
		{
			return SetInfosOI(tab.SelectSingleNode("@id",nsman).Value, tab.OwnerDocument, infos);
		}
		/// <summary>
		/// Overwrites COD. TABELLA: with tabId and, when some riferimento_oi in tabDoc contains a
		/// tabella with that id and has an id child, sets COD. OI: to that id; otherwise the
		/// sheet's OI code stays. Returns the same dictionary.
		/// </summary>
		private static Dictionary<string, string> SetInfosOI(string tabId, XmlDocument tabDoc, Dictionary<string, string> infos)
		{
			XmlNode oi = tabDoc.SelectSingleNode(string.Format("//ns:riferimento_oi[descendant::ns:tabella/@id={0}]",XPathLiteral(tabId)),nsman);
			
			if (infos.ContainsKey("COD. TABELLA:")) {
				infos["COD. TABELLA:"] = tabId;
			} else {
				infos.Add("COD. TABELLA:", tabId);
			}
			if (oi != null && oi.SelectSingleNode("child::ns:id/text()", nsman) != null)
				infos["COD. OI:"] =  oi.SelectSingleNode("child::ns:id/text()", nsman).Value;
			return infos;
		}

		private static Dictionary<string, string> SetInfosEKB(XmlNode tab, Dictionary<string, string> infos)
		{
			return SetInfosEKB(tab.SelectSingleNode("@id",nsman).Value, tab.OwnerDocument, infos);
		}
		/// <summary>
		/// Like SetInfosOI, and also copies the first EKB_piatto's codice and, from the first
		/// gruppo_logico whose contenuto holds the table, its id, its tipo and the id of its first
		/// versione, which need not be the version holding the table. Each value is only replaced
		/// when its node exists.
		/// </summary>
		private static Dictionary<string, string> SetInfosEKB(string tabId, XmlDocument tabDoc, Dictionary<string, string> infos)
		{
			XmlNode tabPiat = tabDoc.SelectSingleNode("//ns:EKB_piatto",nsman);
			XmlNode gl = tabDoc.SelectSingleNode(string.Format("descendant::ns:gruppo_logico[child::ns:versione/ns:contenuto/ns:riferimento_oi[descendant::ns:tabella/@id={0}]]",XPathLiteral(tabId)),nsman);
			XmlNode oi = tabDoc.SelectSingleNode(string.Format("descendant::ns:riferimento_oi[descendant::ns:tabella/@id={0}]",XPathLiteral(tabId)),nsman);
			
			if (infos.ContainsKey("COD. TABELLA:")) {
				infos["COD. TABELLA:"] = tabId;
			} else {
				infos.Add("COD. TABELLA:", tabId);
			}
			if (tabPiat != null && tabPiat.SelectSingleNode("child::ns:codice/text()", nsman) != null)
				infos["COD. EKBS:"] =  tabPiat.SelectSingleNode("child::ns:codice/text()", nsman).Value;
			if (gl != null && gl.SelectSingleNode("@id", nsman) != null)
				infos["COD. GL:"] = gl.SelectSingleNode("@id", nsman).Value;
			if (gl != null && gl.SelectSingleNode("@tipo", nsman) != null)
				infos["TIPO GL:"] = gl.SelectSingleNode("@tipo", nsman).Value;
			if (gl != null && gl.SelectSingleNode("child::ns:versione/@id", nsman) != null)
				infos["REV. GL:"] = gl.SelectSingleNode("child::ns:versione/@id", nsman).Value;
			if (oi != null && oi.SelectSingleNode("child::ns:id/text()", nsman) != null)
				infos["COD. OI:"] =  oi.SelectSingleNode("child::ns:id/text()", nsman).Value;
			return infos;
		}
		
		/// <summary>
		/// Service client; ImportEKBSTabellaNew, ElaboraEKB and AggiornaEKB each replace it with a
		/// new client and then call SetupEndpoint before using it.
		/// </summary>
		private ZALVETIX.WS.EKB.gestioneEKBSPortTypeClient Client = new ZALVETIX.WS.EKB.gestioneEKBSPortTypeClient();

		/// <summary>
		/// A new address on each read, built by passing the client's current configured URI through
		/// Settings.ReplaceServerAddress.
		/// </summary>
		private System.ServiceModel.EndpointAddress _endpoint
		{
			get{
				return new System.ServiceModel.EndpointAddress(Settings.ReplaceServerAddress(Client.Endpoint.Address.Uri));
			}
		}
		
		protected void SetupEndpoint()
		{
			// The address is only reassigned when the rewritten one differs from the client's
			// current one.
			if (!Client.Endpoint.Address.Equals(_endpoint)) {
				Client.Endpoint.Address = _endpoint;
			}
		}
		
		/// <summary>
		/// Resolved once from the container and cached in _settings. If the resolved instance is
		/// not IZalvetixSettings, null is returned.
		/// </summary>
		internal ZALRANEX.Plugin.IZalvetixSettings Settings
		{
			get {
				if( _settings == null)
				{
					_settings = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALRANEX.Plugin.ISettings>();
				}
				return _settings as ZALRANEX.Plugin.IZalvetixSettings;
			}
		}

		/// <summary>
		/// Looked up in the container on every access rather than cached, and static so the static
		/// import methods can reach it; gives null when the registered settings are not
		/// IZalvetixSettings.
		/// </summary>
		internal static ZALRANEX.Plugin.ISettings SettingsStatic
		{
			get {

				return  ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALRANEX.Plugin.ISettings>() as ZALRANEX.Plugin.IZalvetixSettings;
			}
		}
		/// <summary>
		/// Cache behind Settings, filled on its first access.
		/// </summary>
		internal ZALRANEX.Plugin.ISettings _settings;

		/// <summary>
		/// Fetches one EKB by code from the service, makes sure it has the gruppo_logico COD. GL:
		/// with the REV. GL: version, merges the table with SetupOI in EKB mode and sends the
		/// result through AggiornaEKB, printing and logging the reply. mandante comes from the
		/// Mandante setting unless the INFO sheet has a non-empty MANDANTE: row. Only
		/// InvalidOperationException is caught and logged; any other exception goes to the caller.
		/// </summary>
		private void ElaboraEKB(string ekb, Dictionary<string,string>infos, Table table)
		{
			try
			{
				string mandante = Settings["Mandante"];
				
				Client = new ZALVETIX.WS.EKB.gestioneEKBSPortTypeClient();
				SetupEndpoint();
				ZALVETIX.WS.EKB.dettaglioFormEKBSIN data = new ZALVETIX.WS.EKB.dettaglioFormEKBSIN();
				if (infos.ContainsKey("MANDANTE:") && infos["MANDANTE:"] != null && !infos["MANDANTE:"].Equals(""))
					mandante = infos["MANDANTE:"];
				data.mandante = mandante;
				data.codice = ekb;
				ZALVETIX.WS.EKB.dettaglioFormEKBSRequest request = new ZALVETIX.WS.EKB.dettaglioFormEKBSRequest(data);
				ZALVETIX.WS.EKB.dettaglioFormEKBSOUT response =
					Client.dettaglioFormEKBS(request).dettaglioFormEKBSOUT;
				System.Xml.XPath.XPathNavigator xEKBNav;
				XmlNamespaceManager nsman = new XmlNamespaceManager(new NameTable());
				nsman.AddNamespace("ns", "http://new.webservice.namespace");
	
				// An empty code or the service's not-found text means the EKB is new, so it starts
				// from the eg.xml template with mandante and code filled in.
				if(String.IsNullOrEmpty(response.EKB_piatto.codice) || response.EKB_piatto.codice.Equals("Nessuno EKB trovato."))
				{
					Console.Out.WriteLine("EKB non esiste ancora.");
					xEKBNav = new_FromTemplate("eg.xml");
					xEKBNav.SelectSingleNode("//ns:mandante",nsman).SetValue(mandante);
					// Uses the single code passed in as ekb.
					xEKBNav.SelectSingleNode("//ns:codice",nsman).SetValue(ekb);
				}
				else
				{
					// An existing EKB is serialised with the ns prefix and reloaded, so the ns:
					// queries below run against an editable navigator.
					string xml = Utils.xmlObjectToString(typeof(ZALVETIX.WS.EKB.dettaglioFormEKBSOUT),response ,
						                 false, "ns", "http://new.webservice.namespace");
					XmlDocument tempDoc = new XmlDocument();
					
					xml = xml.Trim();
					tempDoc.LoadXml(xml);
					xEKBNav = tempDoc.DocumentElement.CreateNavigator();
				}
				string versione = "1";
				System.Xml.XPath.XPathNavigator gl;
				// Same group and version rules as ElaborareEKBSetTabella, applied to the
				// navigator; here a new group gets parent RootGL and an empty mode attribute, and
				// tipo is only updated on the branch without a revision.
				if (xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]",
				                                           XPathLiteral(infos["COD. GL:"])),nsman) != null) {
					Console.Out.WriteLine("GL Exists");
					if (infos.ContainsKey("REV. GL:") && infos["REV. GL:"]!=null && !infos["REV. GL:"].Equals("")) {
						versione = infos["REV. GL:"];
						if (xEKBNav.SelectSingleNode(String.Format("//ns:EKB_piatto/ns:campo_GL/ns:gruppo_logico[@id={0} and ns:versione/@id={1}]",
						                                       XPathLiteral(infos["COD. GL:"]),XPathLiteral(infos["REV. GL:"])), nsman) != null) {
							gl = xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0} and ns:versione/@id={1}]",
						                                           XPathLiteral(infos["COD. GL:"]), XPathLiteral(infos["REV. GL:"])),nsman);
						}
						else {
							string newCts = "<ns:versione id=\"{0}\" xmlns:ns='http://new.webservice.namespace'></ns:versione>";
							newCts = String.Format(newCts, EscapeXml(infos["REV. GL:"]));
							gl = xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]",
						                                           XPathLiteral(infos["COD. GL:"])),nsman);
							// gl stays the group itself; the new versione is appended as its last
							// child.
							gl.AppendChild(newCts);
						}
					}
					else {
						gl = xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0}]",
						                                           XPathLiteral(infos["COD. GL:"])),nsman);
						if (infos.ContainsKey("TIPO GL:") && infos["TIPO GL:"]!=null && !infos["TIPO GL:"].Equals(""))
							gl.SelectSingleNode("attribute::tipo", nsman).SetValue(infos["TIPO GL:"]);
					}
					
				}
				else {
					string newGLString  = "<ns:gruppo_logico xmlns:ns='http://new.webservice.namespace' pos=\"1\" id=\"{0}\" parent=\"RootGL\" mode=\"\" livello=\"1\" tipo=\"{1}\"><ns:versione id=\"_REV_\"></ns:versione></ns:gruppo_logico>";
					if (infos.ContainsKey("TIPO GL:") && infos["TIPO GL:"]!=null && !infos["TIPO GL:"].Equals(""))
						newGLString  = String.Format(newGLString,EscapeXml(infos["COD. GL:"]),EscapeXml(infos["TIPO GL:"]));
					else
						newGLString  = String.Format(newGLString,EscapeXml(infos["COD. GL:"]),"TABELLA");

					if (infos.ContainsKey("REV. GL:") && infos["REV. GL:"]!=null && !infos["REV. GL:"].Equals("")) {
						versione=infos["REV. GL:"];
						newGLString = newGLString.Replace("_REV_",EscapeXml(infos["REV. GL:"]));
						
						xEKBNav.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL",nsman).AppendChild(newGLString);
						gl = xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0} and ns:versione/@id={1}]",
					                                           	XPathLiteral(infos["COD. GL:"]), XPathLiteral(infos["REV. GL:"])),nsman);
					}
					else {
						newGLString = newGLString.Replace("_REV_","1");
						xEKBNav.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL",nsman).AppendChild(newGLString);
						// With no revision the new group's version is "1", matched here by the
						// literal '1'.
						gl = xEKBNav.SelectSingleNode(String.Format("//ns:gruppo_logico[@id={0} and ns:versione/@id={1}]",
					                                           	XPathLiteral(infos["COD. GL:"]), "'1'"),nsman);
					}
				}

				XmlDocument doc = new XmlDocument();
				// With no XmlResolver, loading resolves no external entities or DTDs.
				doc.XmlResolver = null;
				// Only the EKB_piatto subtree is copied, so SetupOI works on a document whose root
				// is EKB_piatto and the campo_GL queries match.
				doc.LoadXml(xEKBNav.SelectSingleNode("//ns:EKB_piatto",nsman).OuterXml);
				
				doc = SetupOI(infos, versione, doc, true, table, nsman);
		 		string result;
		 		Console.WriteLine(result = AggiornaEKB(doc.DocumentElement.OuterXml, mandante));
		 		EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella", result);
			}
			catch(InvalidOperationException ex)
			{
				Console.WriteLine(ex.Message);
				EventLoggers.Instance.WriteError("ZALVETIX.Imports.Exports.Tabella",
				                                 String.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
			}
		}
		
		/// <summary>
		/// Parses the merged EKB_piatto markup, deserialises it into the schema type under the ns
		/// namespace, sets mandante on it and sends it with aggiornaFormEKBS on a new client. The
		/// result is the service reply, or the exception message when an InvalidOperationException
		/// occurs, so callers always receive a string to print and log.
		/// </summary>
		private string AggiornaEKB(string ekb, string mandante)
		{
			try
			{
				Client = new ZALVETIX.WS.EKB.gestioneEKBSPortTypeClient();
				SetupEndpoint();
				ZALVETIX.WS.EKB.aggiornaFormEKBSIN data = new ZALVETIX.WS.EKB.aggiornaFormEKBSIN();
				ZALVETIX.WS.EKB.aggiornaFormEKBSRequest request = new ZALVETIX.WS.EKB.aggiornaFormEKBSRequest(data);
				
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(ekb);
				ZALVETIX.Schema.EKB.EKB_piatto ekbp = new Schema.EKB.EKB_piatto();
				ekbp  = (ZALVETIX.Schema.EKB.EKB_piatto)ZALRANEX.Utils.DeserializeObject(
					           doc.CreateNavigator().OuterXml,typeof(Schema.EKB.EKB_piatto),nsman.LookupNamespace("ns"));

				
				data.EKB_piatto = ekbp;
				// Set after deserialisation, so the value passed in wins over whatever the markup
				// carried.
				data.EKB_piatto.mandante = mandante;
				
				ZALVETIX.WS.EKB.aggiornaFormEKBSOUT response =
					Client.aggiornaFormEKBS(request).aggiornaFormEKBSOUT;
		 		EventLoggers.Instance.WriteInfo("ZALVETIX.Imports.Exports.Tabella",
		 		                                String.Format("La tabella è stata inviata, e ha dato la risposta: {0}", response.stringa.val));
		 		return response.stringa.val;
			}
			catch(InvalidOperationException ex)
			{
				Console.WriteLine(ex.Message);
				EventLoggers.Instance.WriteError("ZALVETIX_Author",
				                                 String.Format("{0}: {1}\t{2}", ex.Source, ex.TargetSite, ex.Message));
				return ex.Message;
			}
		}

		/// <summary>
		/// Template names resolve under the "ZALVETIX.Imports.Exports.Tabella." resource prefix. A
		/// missing resource gives a null stream and Load throws.
		/// </summary>
		private static System.Xml.XPath.XPathNavigator new_FromTemplate(string template)
		{
			// Each call loads a fresh document, so edits through the returned navigator touch
			// neither the embedded resource nor other calls.
			XmlDocument xEKB = new XmlDocument();
			xEKB.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Imports.Exports.Tabella."+template));
			return xEKB.DocumentElement.CreateNavigator();
		}

		/// <summary>
		/// Loads the embedded template under the same prefix as new_FromTemplate into a fresh
		/// document and returns its root; the node belongs to that document, so callers move it
		/// into theirs through markup or ImportNode.
		/// </summary>
		private static XmlNode NodeFromTemplate(string template)
		{
			XmlDocument xEKB = new XmlDocument();
			xEKB.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Imports.Exports.Tabella."+template));
			return xEKB.DocumentElement;
		}
		
		/// <summary>
		/// Loads a tabella template from a different resource prefix than the other two loaders and
		/// deserialises it; the as cast yields null when the result is not a tabella.
		/// </summary>
		private static ZALVETIX.Schema.OI.tabella TabellaFromTemplate(string template)
		{
			XmlDocument xEKB = new XmlDocument();
			xEKB.Load(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZALVETIX.Author.zalvetix.imports.exports.tabella."+template));
			return ZALRANEX.Utils.DeserializeObject(xEKB.DocumentElement.OuterXml,typeof(ZALVETIX.Schema.OI.tabella)) as ZALVETIX.Schema.OI.tabella;
		}
	}
}
