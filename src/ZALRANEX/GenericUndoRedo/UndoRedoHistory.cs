using System.Collections.Generic;

namespace ZALRANEX.GenericUndoRedo
{
    /// <summary>
    /// A saved state of a subject of type T. Restore puts the state back into the subject and
    /// returns a memento of the state it replaced, so the step can be taken back.
    /// </summary>
    public interface IMemento<T>
    {
        IMemento<T> Restore(T target);
    }

    /// <summary>
    /// Undo and redo stacks of mementos for one subject. Do records the state before an edit;
    /// it empties the redo stack, and the oldest states go past the capacity.
    /// </summary>
    public class UndoRedoHistory<T>
    {
        private readonly T _subject;
        private readonly int _capacity;
        private readonly LinkedList<IMemento<T>> _undo = new LinkedList<IMemento<T>>();
        private readonly Stack<IMemento<T>> _redo = new Stack<IMemento<T>>();

        public UndoRedoHistory(T subject, int capacity)
        {
            _subject = subject;
            _capacity = capacity;
        }

        public bool CanUndo { get { return _undo.Count > 0; } }

        public bool CanRedo { get { return _redo.Count > 0; } }

        public void Do(IMemento<T> m)
        {
            _redo.Clear();
            Push(m);
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            var m = _undo.Last.Value;
            _undo.RemoveLast();
            _redo.Push(m.Restore(_subject));
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            Push(_redo.Pop().Restore(_subject));
        }

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
        }

        private void Push(IMemento<T> m)
        {
            _undo.AddLast(m);
            if (_capacity > 0 && _undo.Count > _capacity)
                _undo.RemoveFirst();
        }
    }
}
