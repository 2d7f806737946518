// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    /// <summary>
    /// An item of a ribbon panel.
    /// </summary>
    public class RibbonItem
    {
        /// <summary>
        /// The item's id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The item's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The tooltip.
        /// </summary>
        public object ToolTip { get; set; }

        /// <summary>
        /// The large image (a WPF ImageSource in Revit).
        /// </summary>
        public object LargeImage { get; set; }

        /// <summary>
        /// The keyboard shortcuts of the item's command.
        /// </summary>
        public IList<string> Shortcuts { get; } = new List<string>();
    }
}
