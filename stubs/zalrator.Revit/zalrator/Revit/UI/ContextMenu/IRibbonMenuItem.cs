// Stands in for the maker's library zalrator.Revit.UI.ContextMenu (not served): context menus of ribbon panels, kept for the Revit stand-in's ribbon.
namespace zalrator.Revit.UI.ContextMenu
{
    /// <summary>
    /// An entry of a ribbon panel's context menu.
    /// </summary>
    public interface IRibbonMenuItem
    {
        /// <summary>
        /// The entry's text.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// The entry's tooltip.
        /// </summary>
        string ToolTip { get; }

        /// <summary>
        /// Runs the entry (a click).
        /// </summary>
        void Execute();
    }
}
