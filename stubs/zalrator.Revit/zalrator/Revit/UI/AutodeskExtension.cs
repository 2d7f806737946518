// Stands in for the maker's library zalrator.Revit.UI (not served): its window helper.
using Autodesk.Windows;
using System.Windows;
using System.Windows.Interop;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// Windows owned by Revit's main window.
    /// </summary>
    public static class AutodeskExtension
    {
        /// <summary>
        /// Makes Revit's main window the window's owner, so it stays above Revit.
        /// </summary>
        public static void SetAutodeskOwner(this Window window)
        {
            new WindowInteropHelper(window).Owner = ComponentManager.ApplicationWindow;
        }
    }
}
