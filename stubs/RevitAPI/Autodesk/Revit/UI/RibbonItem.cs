// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An item of a ribbon panel; it keeps its state on its ribbon control item.
    /// </summary>
    public abstract class RibbonItem
    {
        internal readonly Autodesk.Windows.RibbonItem m_RibbonItem;
        private ContextualHelp help;

        internal RibbonItem(Autodesk.Windows.RibbonItem ribbonItem)
        {
            m_RibbonItem = ribbonItem;
        }

        /// <summary>
        /// The item's name.
        /// </summary>
        public string Name => m_RibbonItem.Name;

        /// <summary>
        /// The text the ribbon shows.
        /// </summary>
        public string ItemText
        {
            get { return m_RibbonItem.Text; }
            set { m_RibbonItem.Text = value; }
        }

        /// <summary>
        /// The item's tooltip.
        /// </summary>
        public string ToolTip
        {
            get { return m_RibbonItem.ToolTip as string; }
            set { m_RibbonItem.ToolTip = value; }
        }

        /// <summary>
        /// Sets the help F1 opens on the item.
        /// </summary>
        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
            help = contextualHelp;
        }

        /// <summary>
        /// The help F1 opens on the item.
        /// </summary>
        public ContextualHelp GetContextualHelp()
        {
            return help;
        }
    }
}
