// Stands in for AvalonEdit's code completion: a small window listing ICompletionData at the caret.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public interface ICompletionData
    {
        ImageSource Image { get; }
        string Text { get; }
        object Content { get; }
        object Description { get; }
        double Priority { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    public class CompletionList
    {
        public IList<ICompletionData> CompletionData { get; } = new ObservableCollection<ICompletionData>();
    }

    /// <summary>The completed segment runs from the caret when the window opened to the caret when an item is chosen (Enter, Tab or double-click).
    /// While it is open the first item whose text starts with the word typed at the caret is selected; once none does, or the text
    /// before its start changes, it closes.</summary>
    public class CompletionWindow : Window
    {
        private readonly TextArea textArea;
        private readonly int startOffset;
        private readonly ListBox list = new ListBox { DisplayMemberPath = "Content" };

        public CompletionWindow(TextArea textArea)
        {
            this.textArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            startOffset = textArea.CaretIndex;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowActivated = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxHeight = 200;
            Owner = Window.GetWindow(textArea);
            list.ItemsSource = CompletionList.CompletionData;
            Content = list;
            var caret = textArea.GetRectFromCharacterIndex(startOffset);
            var at = textArea.PointToScreen(new Point(caret.Left, caret.Bottom));
            Left = at.X;
            Top = at.Y;
            list.MouseDoubleClick += (s, e) => Choose(e);
            textArea.PreviewKeyDown += TextArea_PreviewKeyDown;
            textArea.LostKeyboardFocus += TextArea_LostKeyboardFocus;
            textArea.TextChanged += TextArea_TextChanged;
            Closed += (s, e) =>
            {
                textArea.TextChanged -= TextArea_TextChanged;
                textArea.PreviewKeyDown -= TextArea_PreviewKeyDown;
                textArea.LostKeyboardFocus -= TextArea_LostKeyboardFocus;
            };
        }

        public CompletionList CompletionList { get; } = new CompletionList();

        public new void Show()
        {
            if (SelectTyped()) base.Show();
        }

        /// <summary>
        /// Selects the first item whose text starts with the word at the caret (the letters and digits before it, so a
        /// letter that opened the list counts with those typed before it: "e" offers ELEM, "due" nothing), else closes.
        /// </summary>
        private bool SelectTyped()
        {
            int start = textArea.CaretIndex;
            while (start > 0 && char.IsLetterOrDigit(textArea.Text[start - 1])) start--;
            string word = textArea.Text.Substring(start, textArea.CaretIndex - start);
            var item = CompletionList.CompletionData.FirstOrDefault(d => d.Text.StartsWith(word, StringComparison.OrdinalIgnoreCase));
            if (item == null) Close(); else list.SelectedItem = item;
            return item != null;
        }

        private void TextArea_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A change before the list's start (another list's completion replacing the whole text) closes it.
            if (e.Changes.Any(c => c.Offset < startOffset)) Close(); else SelectTyped();
        }

        private void TextArea_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!IsKeyboardFocusWithin) Close();
        }

        private void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down: list.SelectedIndex = Math.Min(list.SelectedIndex + 1, list.Items.Count - 1); e.Handled = true; break;
                case Key.Up: list.SelectedIndex = Math.Max(list.SelectedIndex - 1, 0); e.Handled = true; break;
                case Key.Escape: Close(); e.Handled = true; break;
                case Key.Enter:
                case Key.Tab: Choose(e); e.Handled = true; break;
            }
        }

        private void Choose(EventArgs e)
        {
            var item = list.SelectedItem as ICompletionData;
            Close();
            if (item == null) return;
            int caret = Math.Max(startOffset, textArea.CaretIndex);
            item.Complete(textArea, new Segment { Offset = startOffset, EndOffset = caret }, e);
        }
    }
}
