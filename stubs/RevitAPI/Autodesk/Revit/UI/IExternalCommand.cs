// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A command Revit runs.
    /// </summary>
    public interface IExternalCommand
    {
        /// <summary>
        /// Runs the command.
        /// </summary>
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
