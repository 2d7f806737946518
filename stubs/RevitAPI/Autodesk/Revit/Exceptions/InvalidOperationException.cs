// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.Exceptions
{
    /// <summary>
    /// Thrown when an operation can't be done in the current state (e.g. an unregistered dockable pane).
    /// </summary>
    public class InvalidOperationException : System.InvalidOperationException
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public InvalidOperationException(string message) : base(message)
        {
        }
    }
}
