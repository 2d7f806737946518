// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Result of a command or of an application's start or stop.
    /// </summary>
    public enum Result
    {
        /// <summary>Failed.</summary>
        Failed = -1,
        /// <summary>Done.</summary>
        Succeeded = 0,
        /// <summary>Cancelled.</summary>
        Cancelled = 1,
    }
}
