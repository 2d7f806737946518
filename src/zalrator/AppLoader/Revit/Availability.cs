/*
 * Two command availability checks: Availability enables a command in every state, and
 * AvailabilityFamily enables it only when the active document is a family document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// Availability always enabled
    /// </summary>
    public class Availability : IExternalCommandAvailability
    {
        /// <inheritdoc/>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Ignores the application and the selected categories.
            return true;
        }
    }
    /// <summary>
    /// Availability only for a Family document
    /// </summary>
    public class AvailabilityFamily : IExternalCommandAvailability
    {
        /// <inheritdoc/>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // With no active UI document or no Document, the command is disabled before
            // IsFamilyDocument is read.
            if (applicationData.ActiveUIDocument is null)
                return false;
            if (applicationData.ActiveUIDocument.Document is null)
                return false;
            return applicationData.ActiveUIDocument.Document.IsFamilyDocument;
        }
    }
}
