// Stands in for the maker's library zalrator.Revit.UI (not served): its language helper.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// The language of the running Revit.
    /// </summary>
    public static class LanguageExtension
    {
        /// <summary>
        /// True when the running Revit is in Brazilian Portuguese.
        /// </summary>
        public static bool IsBrazilianPortuguese => new RibbonItemEventArgs().Application?.Application.Language == LanguageType.Brazilian_Portuguese;
    }
}
