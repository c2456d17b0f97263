// Stands in for AvalonEdit's document model: TextDocument and ISegment.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }
        int EndOffset { get; }
    }

    public class TextDocument
    {
        private string text = "";

        public event EventHandler TextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                // Null becomes empty here; AvalonEdit's TextDocument throws ArgumentNullException
                // on null.
                value = value ?? "";
                if (value == text) return;
                text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    internal class Segment : ISegment
    {
        public int Offset { get; set; }
        public int EndOffset { get; set; }
    }
}
