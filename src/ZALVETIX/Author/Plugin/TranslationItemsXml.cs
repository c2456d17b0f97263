/*
 * Loads translation entries from an XML file or stream and passes each entry element's language
 * attribute, key attribute and text to GetItem. With only settings given, the constructor finds
 * the file through FindFile, which prefers the copy in the author data folder and refreshes it
 * from the copy beside the assembly when that one is newer. XML parse errors are caught and
 * dropped.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using ZALRANEX.Plugin;
using System.IO;

namespace ZALVETIX.Author.Plugin
{
	public class TranslationItemsXml : TranslationItemsBase
	{
		string _file;

		public TranslationItemsXml(ISettings settings)
			: base(settings)
		{
			// File runs FindFile on first access; if no file is found it stays null and Load does
			// nothing, so the set stays empty.
			this.Load(this.File);
		}

		public TranslationItemsXml(ISettings settings, string file)
			: base(settings, file)
		{
			_file = file;
		}

		public string File
		{
			get
			{

				if (_file == null)
					_file = this.FindFile();

				return _file;
			}
		}

		public override void Load(string file)
		{
			_file = file;
			this.ParseTransDb(_file);
		}

		public override void Load(Stream s)
		{
			ParseTransDb(s);
		}

		private void ParseTransDb(Stream s)
		{
			try
			{
				using (var bufferedStream = new BufferedStream(s))
				using (var reader = XmlReader.Create(bufferedStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					// XDocument.Load reads the whole document before the loop starts, so malformed
					// XML throws before any GetItem call and adds no entries.
					foreach (var entry in XDocument.Load(reader).Root.Descendants("entry"))
					{
						this.GetItem(entry.Attribute("language").Value, entry.Attribute("key").Value, entry.Value);
					}
				}
			}
			catch (XmlException xmlException)
			{
			}
		}
		
		private void ParseTransDb(string file)
		{
			if (file == null)
				return;
			try
			{
				using (FileStream s = new FileStream(file, FileMode.Open))
				{
					this.ParseTransDb(s);
				}
			}
			catch (XmlException xmlException)
			{
			}
		}
	
		private string FindFile()
		{
			FileInfo fileInfo = null;
			string _parameterFile = System.IO.Path.Combine(((ZALRANEX.Plugin.IZalvetixSettings)Settings).SpecialFoldersProperty.ZalranexAuthorData.FullName, "localization.db");
			string _parameterApplicationFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location), "localization.db");
			if (System.IO.File.Exists(_parameterFile))
			{
				System.IO.FileInfo fileInfo2 = new System.IO.FileInfo(_parameterFile);
				System.IO.FileInfo fileInfo3 = new System.IO.FileInfo(_parameterApplicationFile);
				// Example: if the assembly-folder copy was written later than the data-folder
				// copy, it overwrites that copy; if the copy fails, the assembly-folder path is
				// returned instead.
				if (fileInfo3.Exists && fileInfo3.LastWriteTime.Ticks > fileInfo2.LastWriteTime.Ticks)
				{
					try
					{
						fileInfo = new System.IO.FileInfo(_parameterApplicationFile);
						System.IO.File.Copy(_parameterApplicationFile, _parameterFile, true);
						fileInfo = new System.IO.FileInfo(_parameterFile);
					}
					catch (Exception)
					{
					}
				}
				else
				{
					fileInfo = fileInfo2;
				}
			}
			else
			{
				// With no data-folder copy, the assembly-folder file is copied there; a failed
				// copy again returns the assembly-folder path, and if neither file exists the
				// result is null.
				if (System.IO.File.Exists(_parameterApplicationFile))
				{
					try
					{
						fileInfo = new System.IO.FileInfo(_parameterApplicationFile);
						System.IO.File.Copy(_parameterApplicationFile, _parameterFile);
						fileInfo = new System.IO.FileInfo(_parameterFile);
					}
					catch (Exception)
					{
					}
				}
			}
			return fileInfo == null ? null : fileInfo.FullName;
		}
	}
}
