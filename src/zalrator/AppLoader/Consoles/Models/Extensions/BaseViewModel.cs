/*
 * A minimal INotifyPropertyChanged base. OnPropertyChanged raises PropertyChanged with the given
 * name and does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace zalrator.AppLoader.Consoles.Models.Extensions
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
