using System;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// Runs an action; it can always run.
    /// </summary>
    public class RelayCommand : IRelayCommand
    {
        private readonly Action execute;

        /// <summary>
        /// A command running <paramref name="execute"/>.
        /// </summary>
        public RelayCommand(Action execute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// Never raised: the command can always run.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <inheritdoc/>
        public bool CanExecute(object parameter) => true;

        /// <inheritdoc/>
        public void Execute(object parameter) => execute();
    }
}
