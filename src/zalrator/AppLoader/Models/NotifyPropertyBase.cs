/*
 * Raises PropertyChanged for one property name, or for every public property of the runtime type
 * found by reflection.
 */
using System.ComponentModel;

namespace zalrator.AppLoader.Models
{
    public class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RefreshProperty(string propertyName)
        {
            // When no handler is attached, nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RefreshAllProperties()
        {
            // GetType() is the runtime type, so properties declared in derived classes get a
            // notification as well.
            foreach (var property in GetType().GetProperties())
            {
                RefreshProperty(property.Name);
            }
        }
    }
}
