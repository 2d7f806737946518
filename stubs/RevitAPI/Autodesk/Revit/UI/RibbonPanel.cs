// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A panel an add-in created on a ribbon tab.
    /// </summary>
    public class RibbonPanel
    {
        internal readonly Autodesk.Windows.RibbonPanel m_RibbonPanel;
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(Autodesk.Windows.RibbonPanel ribbonPanel)
        {
            m_RibbonPanel = ribbonPanel;
        }

        /// <summary>
        /// The panel's name.
        /// </summary>
        public string Name => m_RibbonPanel.Source.Name;

        /// <summary>
        /// Adds an item made from <paramref name="itemData"/>.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = itemData.NewItem(m_RibbonPanel.Source.Id);
            m_RibbonPanel.Source.Items.Add(item.m_RibbonItem);
            items.Add(item);
            return item;
        }

        /// <summary>
        /// The items added to the panel.
        /// </summary>
        public IList<RibbonItem> GetItems()
        {
            return items.AsReadOnly();
        }
    }
}
