using System;
using System.Threading.Tasks;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// Runs an asynchronous action; Execute starts it and returns at its first await.
    /// </summary>
    public class AsyncRelayCommand : IAsyncRelayCommand
    {
        private readonly Func<Task> execute;

        /// <summary>
        /// A command running <paramref name="execute"/>.
        /// </summary>
        public AsyncRelayCommand(Func<Task> execute)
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
        public async void Execute(object parameter) => await execute();
    }
}
