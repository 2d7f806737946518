// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A Revit document (project or family).
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Creates a project or, when <paramref name="isFamilyDocument"/>, a family document.
        /// </summary>
        public Document(bool isFamilyDocument)
        {
            IsFamilyDocument = isFamilyDocument;
        }

        /// <summary>
        /// True for a family document.
        /// </summary>
        public bool IsFamilyDocument { get; }
    }
}
