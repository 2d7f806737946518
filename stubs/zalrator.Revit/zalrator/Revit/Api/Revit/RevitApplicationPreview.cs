// Stands in for the maker's library zalrator.Revit.Api.Revit (not served): its check for a preview Revit.
namespace zalrator.Revit.Api.Revit
{
    /// <summary>
    /// Preview releases of Revit.
    /// </summary>
    public static class RevitApplicationPreview
    {
        /// <summary>
        /// False: the stand-in lets no preview release pass the licence check.
        /// </summary>
        public static bool IsPreviewReleaseNotLoggedIn()
        {
            return false;
        }
    }
}
