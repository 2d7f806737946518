// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Provides a dockable pane's content and settings.
    /// </summary>
    public interface IDockablePaneProvider
    {
        /// <summary>
        /// Called when the pane is registered.
        /// </summary>
        void SetupDockablePane(DockablePaneProviderData data);
    }
}
