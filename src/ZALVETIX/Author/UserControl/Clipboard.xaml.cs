/*
 * Code-behind for a tab holding two AvalonEdit editors: `editor` mirrors `VM.ClipboardText`, and
 * `scratchPad` mirrors `VM.ClipboardOISketch` and has its own syntax highlighting. The constructor
 * loads that highlighting from a resource embedded in the executable beside the assembly,
 * subscribes to the view model and makes it the data context. Once the scratch pad has loaded,
 * text entry and visibility are hooked. Typing certain characters opens a completion window whose
 * items rewrite the whole scratch pad document. Clipboard polling is switched on while the tab is
 * visible and the pointer is outside it.
 */
using ZALVETIX.Author.ViewModel;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace ZALVETIX.Author.UserControl
{
    using ICSharpCode.AvalonEdit.CodeCompletion;
    using ICSharpCode.AvalonEdit.Document;

    /// <summary>
    /// Interaction logic for Clipboard.xaml
    /// </summary>
    public partial class Clipboard
    {

        private ZALVETIX.Author.ViewModel.Clipboard _vm;
        /// <summary>
        /// Resolved from the DI container on first access and cached, so every later access returns
        /// the same instance.
        /// </summary>
        public ZALVETIX.Author.ViewModel.Clipboard VM { get { if (_vm == null) { _vm = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.ViewModel.Clipboard>(); } return _vm; } }

        public Clipboard()
        {
            Name = "Clipboard";
            LabelKey = "MF_TAB_TITLE_CLIPBOARD";
            IconUri = "Images/paste-icon.jpg";

            // Stays null when the executable is absent, and the Loaded handler then leaves the
            // scratch pad's default highlighting in place.
            IHighlightingDefinition customHighlighting = null;
            // Looks for the executable in the same directory as the currently executing assembly.
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                "ZALVETIX.Author.exe");
            if (File.Exists(path))
            {
                using (Stream s = Assembly.LoadFile(path).GetManifestResourceStream(
                    "ZALVETIX.Author.Resources.ClipboardSketch-mode.xshd"))
                {
                    // If the executable exists but lacks the resource, the constructor throws and
                    // the control cannot be created.
                    if (s == null)
                        throw new InvalidOperationException("Could not find embedded resource");
                    using (XmlReader reader = new XmlTextReader(s))
                    {
                        customHighlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                    }
                }

                // Registering with the shared HighlightingManager makes the definition available
                // under this name and for the .clpsk extension.
                HighlightingManager.Instance.RegisterHighlighting(
                            "Clipboard Sketch", new[] { ".clpsk" },
                            customHighlighting);
            }


            Activate = true;
            InitializeComponent();
            Background = System.Windows.Media.Brushes.WhiteSmoke;
            VM.PropertyChanged += VM_PropertyChanged;
            DataContext = VM;
            
            // Highlighting and the TextEntered hook are applied only after the scratch pad has
            // loaded and its TextArea is available.
            scratchPad.Loaded += (sender, e) =>
            {
                if (customHighlighting != null)
                    scratchPad.SyntaxHighlighting = customHighlighting;
                scratchPad.TextArea.TextEntered += Avledit_TextArea_TextEntered;
                IsVisibleChanged += (senderS,eS) =>
                {
                    // On becoming visible, polling is enabled and Init runs only if the view model
                    // reports it has not been initialized yet; on hiding, polling stops.
                    if (Visibility.Equals(Visibility.Visible))
                    {
                        VM.CanPollClipboard = true;
                        if (!VM.WasInitialized)
                            VM.Init();
                    }
                    else
                        VM.CanPollClipboard = false;
                };
            };
            
        }

        [MVVm.Core.MediatorMessageSink("Commands.UserControls.UpdateBindings")]
        private void UpdateCommandBindings(object dummy)
        {
        }

        /// <summary>
        /// Pushes view model changes into the matching editor; other property names are ignored.
        /// </summary>
        void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ZALVETIX.Author.ViewModel.Clipboard.ClipboardText))
                editor.Text = VM.ClipboardText;
            if (e.PropertyName == nameof(ZALVETIX.Author.ViewModel.Clipboard.ClipboardOISketch))
                scratchPad.Text = VM.ClipboardOISketch;
        }

        private void TextEditor_TextChanged(object sender, EventArgs e)
        {
            VM.ClipboardText = editor.Text;
        }

        private void TextEditorScratchPad_TextChanged(object sender, EventArgs e)
        {
            VM.ClipboardOISketch = scratchPad.Text;
        }

        /// <summary>
        /// Polling is off while the pointer is inside the control and back on when it leaves.
        /// </summary>
        private void UC_MouseEnter(object sender, MouseEventArgs e)
        {
            VM.CanPollClipboard = false;
        }

        private void UC_MouseLeave(object sender, MouseEventArgs e)
        {
            VM.CanPollClipboard = true;
        }

        /// <summary>
        /// The most recently opened completion window; each window's Closed handler resets this to
        /// null.
        /// </summary>
        CompletionWindow completionWindow;

        /// <summary>
        /// Completion item for a delimiter. The constructor strips leading underscores, then
        /// trailing colons, then trailing underscores, so a text such as "__X__:" becomes Text "X".
        /// </summary>
        private class OIObjectCompletionData : ICompletionData
        {
            public OIObjectCompletionData(string text)
            {
                text = text.TrimStart("_".ToCharArray());
                text = text.TrimEnd(":".ToCharArray());
                text = text.TrimEnd("_".ToCharArray());
                Text = text;
            }
            public System.Windows.Media.ImageSource Image
            {
                get { return null; }
            }
            public string Text { get; private set; }
            public object Content
            {
                get { return this.Text; }
            }
            public object Description
            {
                get { return "Description for " + this.Text; }
            }
            public double Priority { get { return 0; } }

            public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
            {
                // Offset - 1 also drops the character just before the segment, which is the
                // trigger character typed when the window opened.
                var left = textArea.Document.Text.Substring(0, completionSegment.Offset - 1);
                var right = textArea.Document.Text.Substring(completionSegment.EndOffset);
                // Any run of underscores is trimmed on both sides, so "ab___" and "ab" both give
                // "ab", and the inserted "__Text__" is not doubled. Example: document "ab_" with
                // an empty segment at offset 3 becomes "ab__X__".
                left = left.TrimEnd("__".ToCharArray());
                right = right.TrimStart("__".ToCharArray());
                
                var txt = $"{left}__{Text.TrimEnd(":".ToCharArray())}__{right}";
                // The whole document text is replaced rather than only the segment.
                textArea.Document.Text = txt;
            }
        }

        /// <summary>
        /// Completion item for a type name, inserted after a delimiter as "::Text:".
        /// </summary>
        private class TypeCompletionData : ICompletionData
        {
            public TypeCompletionData(string text)
            {
                Text = text;
            }
            public System.Windows.Media.ImageSource Image
            {
                get { return null; }
            }
            public string Text { get; private set; }
            public object Content
            {
                get { return this.Text; }
            }
            public object Description
            {
                get { return "Description for " + this.Text; }
            }
            public double Priority { get { return 0; } }

            public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
            {
                // Unlike the delimiter item, this keeps everything up to the segment start.
                // Example: "__X__:" with an empty segment at its end gives left "__X__" after
                // trimming colons, and the result is "__X__::T:".
                var left = textArea.Document.Text.Substring(0, completionSegment.Offset);
                var right = textArea.Document.Text.Substring(completionSegment.EndOffset);
                left = left.TrimEnd(":".ToCharArray());
                right = right.TrimStart(":".ToCharArray());

                var txt = $"{left}::{Text}:{right}";
                textArea.Document.Text = txt;
            }
        }

        /// <summary>
        /// Each trigger opens a fresh window and stores it in completionWindow.
        /// </summary>
        private void Avledit_TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "_")
            {
                completionWindow = new CompletionWindow(scratchPad.TextArea);
                IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;
                // The OI delimiter is offered when no "__OI__" is present yet, or when both
                // "__PARA__" and "__ELEM__" already are. Example: text containing only "__OI__"
                // offers the Para delimiter alone.
                if (!scratchPad.Text.Contains("__OI__") || (scratchPad.Text.Contains("__PARA__") && scratchPad.Text.Contains("__ELEM__")))
                {
                    data.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitOI));
                }
                if (scratchPad.Text.Contains("__OI__"))
                {
                    data.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitPara));
                    // The Elem delimiter is offered only once a Para section exists.
                    if (scratchPad.Text.Contains("__PARA__"))
                        data.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitElem));
                }
                completionWindow.Show();
                // Closed is subscribed after Show and clears the field, so a closed window is not
                // kept.
                completionWindow.Closed += delegate {
                    completionWindow = null;
                };
            }
            // Letter triggers ignore case, and each offers a single delimiter.
            if (e.Text.ToLower() == "o")
            {
                completionWindow = new CompletionWindow(scratchPad.TextArea);
                completionWindow.CompletionList.CompletionData.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitOI));
                completionWindow.Show();
                completionWindow.Closed += delegate {
                    completionWindow = null;
                };
            }
            if (e.Text.ToLower() == "e")
            {
                completionWindow = new CompletionWindow(scratchPad.TextArea);
                completionWindow.CompletionList.CompletionData.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitElem));
                completionWindow.Show();
                completionWindow.Closed += delegate {
                    completionWindow = null;
                };
            }
            if (e.Text.ToLower() == "p")
            {
                completionWindow = new CompletionWindow(scratchPad.TextArea);
                completionWindow.CompletionList.CompletionData.Add(new OIObjectCompletionData(ViewModel.Clipboard.ClipboardDelimitPara));
                completionWindow.Show();
                completionWindow.Closed += delegate {
                    completionWindow = null;
                };
            }
            if (e.Text == ":")
            {
                // Only the text before the caret counts, and it ends with the colon just typed.
                var txt = scratchPad.Text.Substring(0, scratchPad.CaretOffset);
                string type = "";
                if (IsTypeReady(txt, out type))
                {
                    completionWindow = new CompletionWindow(scratchPad.TextArea);
                    IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;
                    // The type string from IsTypeReady selects which shared list supplies the type
                    // names.
                    if (type == "oi")
                    { 
                        foreach (var item in SharedInstances.Globals.Item.TipiOIDropDownItems.Select(xx => { return new TypeCompletionData(xx); }))
                        {
                            data.Add(item);
                        }
                    }
                    else if (type=="e")
                    {
                        foreach (var item in SharedInstances.Globals.Item.TipiElementoDropDownItems.Select(xx => { return new TypeCompletionData(xx); }))
                        {
                            data.Add(item);
                        }
                    }
                    else if (type=="p")
                    {
                        foreach (var item in SharedInstances.Globals.Item.TipiParagrafoDropDownItems.Select(xx => { return new TypeCompletionData(xx); }))
                        {
                            data.Add(item);
                        }
                    }
                    completionWindow.Show();
                    completionWindow.Closed += delegate {
                        completionWindow = null;
                    };
                }
            }
        }

        /// <summary>
        /// Reports which delimiter the text ends with, either exactly or with the delimiter's
        /// trailing colons collapsed to one. Example: for a delimiter "__X__::", both "...__X__::"
        /// and "...__X__:" match. OI is checked before Para and Para before Elem, and the first
        /// match wins. With no match it returns false and type is "".
        /// </summary>
        private static bool IsTypeReady(string text, out string type)
        {
            var found = false;
            if (text.EndsWith(ViewModel.Clipboard.ClipboardDelimitOI) || text.EndsWith(ViewModel.Clipboard.ClipboardDelimitOI.TrimEnd(":".ToCharArray()) + ":"))
            {
                type = "oi";
                found = true;
            }
            else if (text.EndsWith(ViewModel.Clipboard.ClipboardDelimitPara) || text.EndsWith(ViewModel.Clipboard.ClipboardDelimitPara.TrimEnd(":".ToCharArray()) + ":"))
            {
                type = "p";
                found = true;
            }
            else if (text.EndsWith(ViewModel.Clipboard.ClipboardDelimitElem) || text.EndsWith(ViewModel.Clipboard.ClipboardDelimitElem.TrimEnd(":".ToCharArray()) + ":"))
            {
                type = "e";
                found = true;
            }
            else
            {
                type = "";
            }
            return found;
        }


        private ICSharpCode.AvalonEdit.TextEditorOptions _textEditorOptions;
        public ICSharpCode.AvalonEdit.TextEditorOptions TextEditorOptions
        {
            get
            {
                // Created on first read; assigning null makes the next read create a new default
                // instance.
                if (_textEditorOptions == null)
                {
                    _textEditorOptions = new ICSharpCode.AvalonEdit.TextEditorOptions();
                }
                return _textEditorOptions;
            }
            set
            {
                _textEditorOptions = value;
            }
        }
    }
}
