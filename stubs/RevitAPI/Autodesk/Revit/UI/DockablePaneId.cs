// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The id of a dockable pane.
    /// </summary>
    public class DockablePaneId
    {
        /// <summary>
        /// Creates the id from a guid.
        /// </summary>
        public DockablePaneId(Guid value)
        {
            Guid = value;
        }

        /// <summary>
        /// The pane's guid.
        /// </summary>
        public Guid Guid { get; }
    }
}
