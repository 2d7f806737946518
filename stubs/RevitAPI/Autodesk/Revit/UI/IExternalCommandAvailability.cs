// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Tells Revit when a command's button is enabled.
    /// </summary>
    public interface IExternalCommandAvailability
    {
        /// <summary>
        /// True when the command can run now.
        /// </summary>
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
