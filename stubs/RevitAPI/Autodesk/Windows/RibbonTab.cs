// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon tab and its panels.
    /// </summary>
    public class RibbonTab
    {
        /// <summary>
        /// The tab's id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The tab's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The panels, in order.
        /// </summary>
        public ObservableCollection<RibbonPanel> Panels { get; } = new ObservableCollection<RibbonPanel>();

        /// <summary>
        /// The panel whose source has this id, or null.
        /// </summary>
        public RibbonPanel FindPanel(string id)
        {
            return Panels.FirstOrDefault(panel => panel.Source?.Id == id);
        }
    }
}
