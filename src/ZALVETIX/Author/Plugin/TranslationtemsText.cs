/*
 * Reads translation entries from delimited text, by default tab-separated with lines starting with
 * # ignored, and hands each language, key and text triple to GetItem. Lines are trimmed and
 * de-duplicated first; blank lines, comment lines and lines with fewer than three fields are
 * skipped.
 */
using System.Collections.Generic;
using ZALRANEX.Plugin;
using System.IO;

namespace ZALVETIX.Author.Plugin
{
	public class TranslationtemsText : TranslationItemsBase
	{
		string Delimit { get; set; }
		string IgnoreLineStart { get; set; }

        public TranslationtemsText(ISettings settings, string delimit, string commentLineStart)
            : base(settings)
        {
            Delimit = delimit;
			IgnoreLineStart = commentLineStart;
        }

		public TranslationtemsText(ISettings settings, string delimit)
			: this(settings, delimit, "#")
		{
		}


		public TranslationtemsText(ISettings settings)
			: this(settings, "\t", "#")
		{
		}

		string File { get; set; }

		public override void Load(string file)
		{
			File = file;
			ParseLines(GetLines(File));
		}

		public override void Load(Stream s)
		{
			ParseLines(GetLines(s));
		}

		List<string> GetLines()
		{
			return GetLines(File);
		}

		static List<string> GetLines(Stream s)
		{
			var lines = new List<string>();

			using (var f = new StreamReader(s))
			{
				string line;
				while ((line = f.ReadLine()) != null)
				{
					// Trimmed duplicates are dropped and the first occurrence is kept; Contains
					// scans the whole list for every line read.
					if (!lines.Contains(line.Trim()))
						lines.Add(line.Trim());
				}
				return lines;
			}
		}
	
		static List<string> GetLines(string file)
		{
			List<string> lines = new List<string>();
			using (FileStream fs = new FileStream(file, FileMode.Open))
			{
				lines = GetLines(fs);
			}
			return lines;
		}

		void ParseLines(IEnumerable<string> lines)
		{
			foreach (var line in lines)
			{
				if (string.IsNullOrWhiteSpace(line))
					continue;
				// Lines are already trimmed, so a comment marker after leading spaces is still
				// recognised.
				if (line.StartsWith(IgnoreLineStart))
					continue;
				ParseLine(line);
			}
		}
		
		ITranslationItem ParseLine(string line)
		{
			var ti = (ITranslationItem)null;
			// Every character of Delimit counts as a separator, and the limit of three parts keeps
			// further delimiters inside the text: "de\tkey\ta\tb" gives the text "a\tb".
			var strings = line.Split(Delimit.ToCharArray(), 3);
			if (strings == null)
				return ti;
			if (strings.Length != 3)
				return ti;
			ti = GetItem(strings[0].Trim(), strings[1].Trim(), strings[2].Trim());
			return ti;
		}
	}
}
