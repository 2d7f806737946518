// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The help F1 opens for a ribbon item or pane.
    /// </summary>
    public class ContextualHelp
    {
        /// <summary>
        /// Creates help of a type at a path.
        /// </summary>
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpPath = helpPath;
        }

        /// <summary>
        /// Where the help is.
        /// </summary>
        public string HelpPath { get; }
    }
}
