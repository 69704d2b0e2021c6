using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ERP.Domain.Commands
{
    /// <summary>
    /// A command that runs the given action with its parameter, when the optional condition allows.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        private readonly List<EventHandler> _canExecuteChangedHandlers = new List<EventHandler>();

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChangedHandlers.Add(value);
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChangedHandlers.Remove(value);
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Detaches every handler the bound controls attached, so a disposed screen's command no
        /// longer holds them.
        /// </summary>
        public void RemoveAll()
        {
            foreach (var handler in _canExecuteChangedHandlers)
                CommandManager.RequerySuggested -= handler;
            _canExecuteChangedHandlers.Clear();
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);
    }
}
