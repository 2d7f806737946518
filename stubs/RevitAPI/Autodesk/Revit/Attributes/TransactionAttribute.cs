// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>
    /// Declares the transaction mode of an external command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute for a mode.
        /// </summary>
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// The transaction mode.
        /// </summary>
        public TransactionMode Mode { get; }
    }
}
