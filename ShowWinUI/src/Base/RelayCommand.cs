/*
 * Wraps a delegate as an ICommand so controls can invoke it, with an optional predicate gating it;
 * callers must call RaiseCanExecuteChanged for controls to re-query that predicate.
 */
using System;
using System.Windows.Input;

namespace ShowWinUI.Base
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // A parameter that is not a T, such as null for a value type, reaches the delegates as
            // default(T).
            return _canExecute == null || _canExecute(parameter is T typed ? typed : default);
        }

        public void Execute(object parameter)
        {
            _execute(parameter is T typed ? typed : default);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
