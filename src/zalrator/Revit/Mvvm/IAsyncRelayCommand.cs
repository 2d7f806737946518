namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// A command that runs an asynchronous delegate.
    /// </summary>
    public interface IAsyncRelayCommand : IRelayCommand
    {
    }
}
