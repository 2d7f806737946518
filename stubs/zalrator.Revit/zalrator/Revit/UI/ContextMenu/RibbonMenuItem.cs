// Stands in for the maker's library zalrator.Revit.UI.ContextMenu (not served): context menus of ribbon panels, kept for the Revit stand-in's ribbon.
using System;

namespace zalrator.Revit.UI.ContextMenu
{
    /// <summary>
    /// A context menu entry running an action.
    /// </summary>
    public class RibbonMenuItem : IRibbonMenuItem
    {
        private readonly Action action;

        /// <summary>
        /// An entry showing <paramref name="text"/> that runs <paramref name="action"/>.
        /// </summary>
        public RibbonMenuItem(string text, Action action)
        {
            Text = text;
            this.action = action;
        }

        /// <summary>
        /// The entry's text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The entry's tooltip.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Runs the action.
        /// </summary>
        public void Execute()
        {
            action();
        }
    }
}
