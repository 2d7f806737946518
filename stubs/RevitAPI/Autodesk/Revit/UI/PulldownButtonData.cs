// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a pulldown button is created from.
    /// </summary>
    public class PulldownButtonData : RibbonItemData
    {
        /// <summary>
        /// A pulldown named <paramref name="name"/> showing <paramref name="text"/>.
        /// </summary>
        public PulldownButtonData(string name, string text) : base(name, text)
        {
        }

        internal override RibbonItem NewItem(string parentId)
        {
            return new PulldownButton(new Autodesk.Windows.RibbonListButton { Id = "CustomCtrl_%" + parentId + "%" + Name, Name = Name, Text = Text });
        }
    }
}
