// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The running Revit session on the UI side. The host creates it, sets <see cref="Current"/>,
    /// the active add-in and document, and raises its events.
    /// </summary>
    public class UIApplication
    {
        /// <summary>
        /// Wraps the session's database application.
        /// </summary>
        public UIApplication(Application application)
        {
            Application = application;
        }

        /// <summary>
        /// Host side: the running session, which <see cref="RibbonItemEventArgs.Application"/> gives.
        /// </summary>
        public static UIApplication Current { get; set; }

        /// <summary>
        /// The database application.
        /// </summary>
        public Application Application { get; }

        /// <summary>
        /// The add-in Revit is calling into; null outside an add-in's context (set by the host).
        /// </summary>
        public AddInId ActiveAddInId { get; set; }

        /// <summary>
        /// The active document; null when none is open (set by the host).
        /// </summary>
        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>
        /// Raised when Revit is idle.
        /// </summary>
        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>
        /// Raised when a dockable pane is shown or hidden.
        /// </summary>
        public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;

        /// <summary>
        /// Raised before a view becomes active.
        /// </summary>
        public event EventHandler<ViewActivatingEventArgs> ViewActivating;

        /// <summary>
        /// Raised after a view became active.
        /// </summary>
        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        /// <summary>
        /// Host side: raises <see cref="Idling"/>.
        /// </summary>
        public void RaiseIdling()
        {
            Idling?.Invoke(this, new IdlingEventArgs());
        }

        /// <summary>
        /// Host side: raises <see cref="DockableFrameVisibilityChanged"/>.
        /// </summary>
        public void RaiseDockableFrameVisibilityChanged(DockablePaneId paneId, bool shown)
        {
            DockableFrameVisibilityChanged?.Invoke(this, new DockableFrameVisibilityChangedEventArgs(paneId, shown));
        }

        /// <summary>
        /// Host side: raises <see cref="ViewActivating"/>.
        /// </summary>
        public void RaiseViewActivating()
        {
            ViewActivating?.Invoke(this, new ViewActivatingEventArgs());
        }

        /// <summary>
        /// Host side: raises <see cref="ViewActivated"/>.
        /// </summary>
        public void RaiseViewActivated()
        {
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs());
        }
    }
}
