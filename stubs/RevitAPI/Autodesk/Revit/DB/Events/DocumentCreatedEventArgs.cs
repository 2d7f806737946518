// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.DB.Events
{
    /// <summary>
    /// Arguments of the DocumentCreated event.
    /// </summary>
    public class DocumentCreatedEventArgs : EventArgs
    {
    }
}
