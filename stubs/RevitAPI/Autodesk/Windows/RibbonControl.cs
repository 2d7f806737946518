// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon: its tabs, and the dispatcher of the thread that made it.
    /// </summary>
    public class RibbonControl
    {
        /// <summary>
        /// The dispatcher of the ribbon's thread.
        /// </summary>
        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// The tabs, in order.
        /// </summary>
        public ObservableCollection<RibbonTab> Tabs { get; } = new ObservableCollection<RibbonTab>();

        /// <summary>
        /// The tab with this id, or null.
        /// </summary>
        public RibbonTab FindTab(string id)
        {
            return Tabs.FirstOrDefault(tab => tab.Id == id);
        }
    }
}
