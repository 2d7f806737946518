// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.Attributes
{
    /// <summary>
    /// How Revit wraps a command in a transaction.
    /// </summary>
    public enum TransactionMode
    {
        /// <summary>The command manages its own transactions.</summary>
        Manual,
        /// <summary>The command only reads the model.</summary>
        ReadOnly,
    }
}
