// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// Arguments of a ribbon item's event; a new one gives the running session.
    /// </summary>
    public class RibbonItemEventArgs : EventArgs
    {
        /// <summary>
        /// The running session (<see cref="UIApplication.Current"/>).
        /// </summary>
        public UIApplication Application { get; } = UIApplication.Current;
    }
}
