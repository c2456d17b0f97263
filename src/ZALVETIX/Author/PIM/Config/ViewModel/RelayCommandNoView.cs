/*
 * Wraps a required action and an optional predicate as a WPF command; ICommandNoView adds no
 * members beyond ICommand.
 */
using System;
using System.Windows.Input;

namespace ZALVETIX.Author.PIM.Config.ViewModel
{
    public interface ICommandNoView : ICommand
    {
    }

    /// <summary>
    /// A command that runs a delegate; the view asks CanExecute again whenever WPF requeries
    /// (CommandManager.InvalidateRequerySuggested).
    /// </summary>
    public class RelayCommandNoView : ICommandNoView
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommandNoView(Action<object> execute, Predicate<object> canExecute)
        {
            // Execute calls the action with no null check, so a null action is rejected here; a
            // null predicate is allowed.
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are attached to the static CommandManager event, not stored on this object.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled; otherwise the predicate decides for
            // the given parameter.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
