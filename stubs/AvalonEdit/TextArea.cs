// Stands in for AvalonEdit's TextArea: the editing box, kept in step with its TextDocument.
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : TextBox
    {
        public TextArea()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            Document = new TextDocument();
            Document.TextChanged += (s, e) => { if (Text != Document.Text) Text = Document.Text; };
            AddHandler(TextInputEvent, new TextCompositionEventHandler((s, e) => TextEntered?.Invoke(this, e)), true);
        }

        public TextDocument Document { get; private set; }

        /// <summary>Raised after typed text has gone into the document.</summary>
        public event TextCompositionEventHandler TextEntered;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Document.Text = Text;
        }
    }
}
