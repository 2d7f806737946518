// Stands in for Revit's API, here its UIFramework library, without WPF: only what the add-in calls.
namespace UIFramework
{
    /// <summary>
    /// Revit's UI theme (its colours are WPF types in Revit).
    /// </summary>
    public class ApplicationTheme
    {
        /// <summary>
        /// The current theme; null unless the host sets one.
        /// </summary>
        public static ApplicationTheme CurrentTheme { get; set; }
    }
}
