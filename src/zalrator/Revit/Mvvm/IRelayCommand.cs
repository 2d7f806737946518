using System.Windows.Input;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// A command that runs a delegate.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
    }
}
