// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A button that drops down a list of push buttons.
    /// </summary>
    public class PulldownButton : RibbonButton
    {
        private readonly List<PushButton> buttons = new List<PushButton>();

        internal PulldownButton(Autodesk.Windows.RibbonListButton ribbonItem) : base(ribbonItem)
        {
        }

        /// <summary>
        /// Adds a push button to the list.
        /// </summary>
        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = (PushButton)buttonData.NewItem(m_RibbonItem.Id);
            ((Autodesk.Windows.RibbonListButton)m_RibbonItem).Items.Add(button.m_RibbonItem);
            buttons.Add(button);
            return button;
        }

        /// <summary>
        /// The push buttons of the list.
        /// </summary>
        public IList<PushButton> GetItems()
        {
            return buttons.AsReadOnly();
        }
    }
}
