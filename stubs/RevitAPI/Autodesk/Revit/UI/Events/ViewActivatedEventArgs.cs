// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// Arguments of the ViewActivated event.
    /// </summary>
    public class ViewActivatedEventArgs : EventArgs
    {
    }
}
