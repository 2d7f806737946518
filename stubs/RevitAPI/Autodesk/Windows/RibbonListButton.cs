// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    /// <summary>
    /// A button that drops down a list of items.
    /// </summary>
    public class RibbonListButton : RibbonItem
    {
        /// <summary>
        /// The items of the list, in order.
        /// </summary>
        public ObservableCollection<RibbonItem> Items { get; } = new ObservableCollection<RibbonItem>();
    }
}
