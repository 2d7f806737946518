// Stands in for Revit's API, here its ribbon library AdWindows (Autodesk.Windows), without WPF: only what the add-in calls.
using System;

namespace Autodesk.Windows
{
    /// <summary>
    /// Revit's ribbon and main window.
    /// </summary>
    public static class ComponentManager
    {
        /// <summary>
        /// Revit's ribbon.
        /// </summary>
        public static RibbonControl Ribbon => UIFramework.RevitRibbonControl.RibbonControl;

        /// <summary>
        /// Handle of Revit's main window (set by the host; zero when there is none).
        /// </summary>
        public static IntPtr ApplicationWindow { get; set; }

        /// <summary>
        /// True while Revit is the active application (set by the host).
        /// </summary>
        public static bool IsApplicationActive { get; set; } = true;
    }
}
