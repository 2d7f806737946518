// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Kind of contextual help (F1).
    /// </summary>
    public enum ContextualHelpType
    {
        /// <summary>A web address.</summary>
        Url = 2,
    }
}
