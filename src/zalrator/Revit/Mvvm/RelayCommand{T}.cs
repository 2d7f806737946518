using System;
using System.Windows.Input;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// Runs an action on the command parameter; it can run while <c>canExecute</c> (if given) is
    /// true for that parameter. A parameter that is not a <typeparamref name="T"/> is passed as
    /// default.
    /// </summary>
    public class RelayCommand<T> : IRelayCommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        /// <summary>
        /// A command running <paramref name="execute"/>.
        /// </summary>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        /// <inheritdoc/>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <inheritdoc/>
        public bool CanExecute(object parameter) => canExecute?.Invoke(Cast(parameter)) ?? true;

        /// <inheritdoc/>
        public void Execute(object parameter) => execute(Cast(parameter));

        private static T Cast(object parameter) => parameter is T value ? value : default;
    }
}
