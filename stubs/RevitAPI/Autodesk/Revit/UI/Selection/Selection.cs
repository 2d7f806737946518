// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The selected elements of a document.
    /// </summary>
    public class Selection
    {
        private ICollection<ElementId> ids = new List<ElementId>();

        /// <summary>
        /// The ids of the selected elements.
        /// </summary>
        public ICollection<ElementId> GetElementIds()
        {
            return new List<ElementId>(ids);
        }

        /// <summary>
        /// Replaces the selection.
        /// </summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            ids = new List<ElementId>(elementIds);
        }
    }
}
