// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An application without UI that Revit starts and stops.
    /// </summary>
    public interface IExternalDBApplication
    {
        /// <summary>
        /// Called when Revit starts the application.
        /// </summary>
        ExternalDBApplicationResult OnStartup(ControlledApplication application);

        /// <summary>
        /// Called when Revit stops the application.
        /// </summary>
        ExternalDBApplicationResult OnShutdown(ControlledApplication application);
    }
}
