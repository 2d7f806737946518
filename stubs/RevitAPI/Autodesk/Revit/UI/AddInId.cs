// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The id of an add-in, as its manifest gives it.
    /// </summary>
    public class AddInId
    {
        private readonly string name;

        /// <summary>
        /// Host side: the add-in's id and the name from its manifest.
        /// </summary>
        public AddInId(Guid value, string name)
        {
            Value = value;
            this.name = name;
        }

        /// <summary>
        /// The add-in's guid.
        /// </summary>
        public Guid Value { get; }

        /// <summary>
        /// The add-in's name from its manifest.
        /// </summary>
        public string GetAddInName()
        {
            return name;
        }
    }
}
