/*
 * Tests UndoRedoHistory with a memento that saves a document's text: the oldest step is dropped
 * once capacity is reached, Redo still works, and a new Do clears what could be redone.
 */
using System.Collections.Generic;
using Xunit;
using ZALRANEX.GenericUndoRedo;

namespace ZALVETIX.Tests.Framework
{
    public class UndoRedoHistoryTests
    {
        class Doc { public string Text; }

        /// <summary>
        /// Restore saves the target's current text as a new State before overwriting it, and
        /// returns that State, which is what lets an undone step be redone.
        /// </summary>
        class State : IMemento<Doc>
        {
            readonly string _text;
            public State(Doc d) { _text = d.Text; }
            public IMemento<Doc> Restore(Doc target)
            {
                var inverse = new State(target);
                target.Text = _text;
                return inverse;
            }
        }

        [Fact]
        public void CapacityDropsTheOldestStepAndDoClearsRedo()
        {
            var doc = new Doc { Text = "0" };
            // Capacity 2: the three Do calls save "0", "1" and "2", and "0" is dropped. The two
            // Undo calls take the text from "3" to "2" to "1", and the following Redo brings back
            // "2".
            var h = new UndoRedoHistory<Doc>(doc, 2);
            foreach (var t in new[] { "1", "2", "3" })
            {
                h.Do(new State(doc));
                doc.Text = t;
            }
            h.Undo();
            h.Undo();
            Assert.Equal("1", doc.Text);
            Assert.False(h.CanUndo);
            h.Redo();
            Assert.Equal("2", doc.Text);
            h.Do(new State(doc));
            Assert.False(h.CanRedo);
        }
    }
}
