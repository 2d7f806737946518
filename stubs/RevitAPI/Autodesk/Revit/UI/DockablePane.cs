// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A registered dockable pane; panes are kept by id for the whole session.
    /// </summary>
    public class DockablePane
    {
        private static readonly Dictionary<Guid, DockablePane> panes = new Dictionary<Guid, DockablePane>();
        private readonly DockablePaneId id;
        private readonly UIApplication application;
        private bool shown;

        private DockablePane(DockablePaneId id, UIApplication application, bool shown)
        {
            this.id = id;
            this.application = application;
            this.shown = shown;
        }

        internal static void Register(DockablePaneId id, UIApplication application, IDockablePaneProvider provider)
        {
            var data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            lock (panes)
                panes[id.Guid] = new DockablePane(id, application, data.VisibleByDefault);
        }

        internal static DockablePane Get(DockablePaneId id)
        {
            lock (panes)
                return panes.TryGetValue(id.Guid, out var pane) ? pane : throw new Exceptions.InvalidOperationException("The dockable pane is not registered.");
        }

        /// <summary>
        /// True when a pane with this id was registered.
        /// </summary>
        public static bool PaneIsRegistered(DockablePaneId id)
        {
            lock (panes)
                return panes.ContainsKey(id.Guid);
        }

        /// <summary>
        /// True when the pane is shown.
        /// </summary>
        public bool IsShown()
        {
            return shown;
        }

        /// <summary>
        /// Shows the pane.
        /// </summary>
        public void Show()
        {
            SetShown(true);
        }

        /// <summary>
        /// Hides the pane.
        /// </summary>
        public void Hide()
        {
            SetShown(false);
        }

        private void SetShown(bool value)
        {
            if (shown == value)
                return;
            shown = value;
            application.RaiseDockableFrameVisibilityChanged(id, value);
        }
    }
}
