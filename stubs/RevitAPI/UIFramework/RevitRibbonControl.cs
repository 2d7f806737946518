// Stands in for Revit's API, here its UIFramework library, without WPF: only what the add-in calls.
namespace UIFramework
{
    /// <summary>
    /// Revit's ribbon, which starts with the Add-Ins tab.
    /// </summary>
    public class RevitRibbonControl : Autodesk.Windows.RibbonControl
    {
        private RevitRibbonControl()
        {
            Tabs.Add(new Autodesk.Windows.RibbonTab { Id = "Add-Ins", Title = "Add-Ins" });
        }

        /// <summary>
        /// Revit's ribbon.
        /// </summary>
        public static RevitRibbonControl RibbonControl { get; } = new RevitRibbonControl();
    }
}
