// Stands in for the maker's library zalrator.Revit.UI.ContextMenu (not served): context menus of ribbon panels, kept for the Revit stand-in's ribbon.
using Autodesk.Windows;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.Revit.UI.ContextMenu
{
    /// <summary>
    /// Entries attached to a ribbon panel's context menu; each new menu adds its entries after the earlier ones.
    /// </summary>
    public class RibbonControlPanelContextMenu
    {
        private static readonly List<RibbonControlPanelContextMenu> menus = new List<RibbonControlPanelContextMenu>();
        private readonly RibbonPanel panel;
        private readonly IRibbonMenuItem[] items;

        /// <summary>
        /// Attaches <paramref name="items"/> to the context menu of <paramref name="ribbonPanel"/>.
        /// </summary>
        public RibbonControlPanelContextMenu(RibbonPanel ribbonPanel, params IRibbonMenuItem[] items)
        {
            panel = ribbonPanel;
            this.items = items;
            lock (menus)
                menus.Add(this);
        }

        /// <summary>
        /// The entries the context menu of <paramref name="ribbonPanel"/> shows, in order.
        /// </summary>
        public static IList<IRibbonMenuItem> GetMenuItems(RibbonPanel ribbonPanel)
        {
            lock (menus)
                return menus.Where(menu => menu.panel == ribbonPanel).SelectMany(menu => menu.items).ToList();
        }
    }
}
