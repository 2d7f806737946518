// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// Arguments of the DockableFrameVisibilityChanged event.
    /// </summary>
    public class DockableFrameVisibilityChangedEventArgs : EventArgs
    {
        internal DockableFrameVisibilityChangedEventArgs(DockablePaneId paneId, bool shown)
        {
            PaneId = paneId;
            DockableFrameShown = shown;
        }

        /// <summary>
        /// The pane whose visibility changed.
        /// </summary>
        public DockablePaneId PaneId { get; }

        /// <summary>
        /// True when the pane is now shown.
        /// </summary>
        public bool DockableFrameShown { get; }
    }
}
