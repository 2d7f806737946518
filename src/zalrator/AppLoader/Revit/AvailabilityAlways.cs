/*
 * Internal availability check that returns true whatever the application state or selection, so
 * the command is never disabled.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// Availability always enabled
    /// </summary>
    internal class AvailabilityAlways : IExternalCommandAvailability
    {
        /// <inheritdoc/>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
