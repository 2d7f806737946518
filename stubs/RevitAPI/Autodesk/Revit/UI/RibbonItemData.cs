// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a ribbon item is created from.
    /// </summary>
    public abstract class RibbonItemData
    {
        internal RibbonItemData(string name, string text)
        {
            Name = name;
            Text = text;
        }

        /// <summary>
        /// The item's name, unique in its panel.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The text the ribbon shows.
        /// </summary>
        public string Text { get; }

        internal abstract RibbonItem NewItem(string parentId);
    }
}
