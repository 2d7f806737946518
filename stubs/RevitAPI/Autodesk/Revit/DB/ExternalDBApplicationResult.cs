// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Result of a DB application's start or stop.
    /// </summary>
    public enum ExternalDBApplicationResult
    {
        /// <summary>Done.</summary>
        Succeeded,
        /// <summary>Failed.</summary>
        Failed,
    }
}
