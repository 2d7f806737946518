/*
 * Enables a command only when an active document exists and it is not a family document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// Availability only for a Project document
    /// </summary>
    internal class AvailabilityProject : IExternalCommandAvailability
    {
        /// <inheritdoc/>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // The null checks come before IsFamilyDocument, so having no open document gives false
            // instead of an exception.
            if (applicationData.ActiveUIDocument is null)
                return false;
            if (applicationData.ActiveUIDocument.Document is null)
                return false;
            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
                return false;
            return true;
        }
    }
}
