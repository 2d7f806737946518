/*
 * Base class that raises PropertyChanged for a given property name.
 */
using System.ComponentModel;

namespace zalrator.AppLoader.Models.Extensions
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty delegate so the event is never null and OnPropertyChanged can
        /// invoke it without a check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void OnPropertyChanged(string name)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
