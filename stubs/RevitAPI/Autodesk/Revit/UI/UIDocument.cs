// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An open document in the UI, with its selection.
    /// </summary>
    public class UIDocument
    {
        /// <summary>
        /// Wraps a document.
        /// </summary>
        public UIDocument(Document document)
        {
            Document = document;
        }

        /// <summary>
        /// The document.
        /// </summary>
        public Document Document { get; }

        /// <summary>
        /// The current selection.
        /// </summary>
        public Selection.Selection Selection { get; } = new Selection.Selection();
    }
}
