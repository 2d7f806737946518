// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    /// <summary>
    /// The content of a ribbon panel.
    /// </summary>
    public class RibbonPanelSource
    {
        /// <summary>
        /// The panel's id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The panel's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The panel's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The items, in order.
        /// </summary>
        public ObservableCollection<RibbonItem> Items { get; } = new ObservableCollection<RibbonItem>();
    }
}
