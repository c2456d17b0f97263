// Stands in for AvalonEdit's highlighting: definitions read from .xshd files and a manager that registers them.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();

        private readonly Dictionary<string, IHighlightingDefinition> byName = new Dictionary<string, IHighlightingDefinition>();
        private readonly Dictionary<string, IHighlightingDefinition> byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            if (highlighting == null) throw new ArgumentNullException(nameof(highlighting));
            byName[name] = highlighting;
            foreach (var ext in extensions ?? new string[0])
                byExtension[ext] = highlighting;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    /// <summary>A definition read from an .xshd document: its name and the document itself.</summary>
    public class XshdSyntaxDefinition : IHighlightingDefinition
    {
        public string Name { get; set; }
        public XElement Definition { get; set; }
    }

    public static class HighlightingLoader
    {
        /// <summary>Reads an .xshd SyntaxDefinition; the root must be SyntaxDefinition.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            var root = XElement.Load(reader);
            if (root.Name.LocalName != "SyntaxDefinition")
                throw new XmlException("Expected SyntaxDefinition, found " + root.Name.LocalName);
            return new XshdSyntaxDefinition { Name = (string)root.Attribute("name"), Definition = root };
        }
    }
}
