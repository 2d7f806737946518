// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Linq;

namespace Autodesk.Windows
{
    /// <summary>
    /// A panel on a ribbon tab.
    /// </summary>
    public class RibbonPanel
    {
        /// <summary>
        /// What the panel shows: title and items.
        /// </summary>
        public RibbonPanelSource Source { get; set; }

        /// <summary>
        /// The tab of Revit's ribbon that holds the panel, or null.
        /// </summary>
        public RibbonTab Tab => ComponentManager.Ribbon.Tabs.FirstOrDefault(tab => tab.Panels.Contains(this));
    }
}
