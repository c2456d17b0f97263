// Stands in for AvalonEdit's TextEditor: a plain multi-line text box over a TextDocument.
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Decorator
    {
        public TextEditor()
        {
            TextArea = new TextArea();
            Child = TextArea;
            TextArea.Document.TextChanged += (s, e) => TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler TextChanged;

        public TextArea TextArea { get; private set; }

        public TextDocument Document { get { return TextArea.Document; } }

        public string Text
        {
            get { return Document.Text; }
            set { Document.Text = value ?? ""; }
        }

        public int CaretOffset
        {
            get { return TextArea.CaretIndex; }
            set { TextArea.CaretIndex = value; }
        }

        /// <summary>Kept for the caller; a plain text box draws no colours.</summary>
        public IHighlightingDefinition SyntaxHighlighting { get; set; }
    }

    /// <summary>
    /// Empty in this stub; AvalonEdit's TextEditorOptions carries editor settings such as
    /// IndentationSize and ConvertTabsToSpaces.
    /// </summary>
    public class TextEditorOptions
    {
    }
}
