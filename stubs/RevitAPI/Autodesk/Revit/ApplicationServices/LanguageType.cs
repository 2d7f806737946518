// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The language Revit runs in.
    /// </summary>
    public enum LanguageType
    {
        /// <summary>No particular language.</summary>
        Unknown = -1,
        /// <summary>English (USA).</summary>
        English_USA = 0,
        /// <summary>Brazilian Portuguese.</summary>
        Brazilian_Portuguese = 11,
    }
}
