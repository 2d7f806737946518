// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Where a dockable pane docks.
    /// </summary>
    public enum DockPosition
    {
        /// <summary>Docked left.</summary>
        Left = 59,
    }
}
