using zalrator.AppLoader.Models;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// Base of the models and view models: <see cref="NotifyPropertyBase"/> raises the changes
    /// (RefreshProperty, RefreshAllProperties), and PropertyChanged.Fody weaves the setters.
    /// </summary>
    public abstract class ObservableObject : NotifyPropertyBase
    {
    }
}
