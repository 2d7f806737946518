// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a pane's provider fills in when the pane is registered.
    /// </summary>
    public class DockablePaneProviderData
    {
        /// <summary>
        /// The pane's content (a WPF element in Revit).
        /// </summary>
        public object FrameworkElement { get; set; }

        /// <summary>
        /// The pane's initial placement.
        /// </summary>
        public DockablePaneState InitialState { get; set; }

        /// <summary>
        /// Whether the pane is shown at first.
        /// </summary>
        public bool VisibleByDefault { get; set; } = true;

        /// <summary>
        /// The pane's F1 help.
        /// </summary>
        public ContextualHelp ContextualHelp { get; set; }
    }
}
