using System;
using System.Windows.Input;

namespace MVVm.Core
{
    /// <summary>
    /// A command that runs a delegate, optionally guarded by a predicate. Its view asks CanExecute
    /// again whenever WPF requeries (CommandManager.RequerySuggested) and on RaiseCanExecuteChanged;
    /// WPF is loaded only once a handler is attached (WinForms and console programs attach none).
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        private EventHandler _canExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            add { _canExecuteChanged += value; CommandManager.RequerySuggested += value; }
            remove { _canExecuteChanged -= value; CommandManager.RequerySuggested -= value; }
        }

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            var h = _canExecuteChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }
    }
}
