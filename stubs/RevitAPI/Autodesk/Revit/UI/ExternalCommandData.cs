// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What Revit hands a command when it runs it.
    /// </summary>
    public class ExternalCommandData
    {
        /// <summary>
        /// The running session.
        /// </summary>
        public UIApplication Application { get; set; }
    }
}
