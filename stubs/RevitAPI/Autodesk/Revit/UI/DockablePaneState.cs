// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The initial placement of a dockable pane.
    /// </summary>
    public class DockablePaneState
    {
        /// <summary>
        /// Where the pane docks.
        /// </summary>
        public DockPosition DockPosition { get; set; }
    }
}
