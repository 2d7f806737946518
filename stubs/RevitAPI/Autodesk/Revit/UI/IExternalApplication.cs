// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An application Revit starts and stops.
    /// </summary>
    public interface IExternalApplication
    {
        /// <summary>
        /// Called when Revit starts the application.
        /// </summary>
        Result OnStartup(UIControlledApplication application);

        /// <summary>
        /// Called when Revit stops the application.
        /// </summary>
        Result OnShutdown(UIControlledApplication application);
    }
}
