// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A ribbon button.
    /// </summary>
    public abstract class RibbonButton : RibbonItem
    {
        internal RibbonButton(Autodesk.Windows.RibbonItem ribbonItem) : base(ribbonItem)
        {
        }

        /// <summary>
        /// The large image (a WPF ImageSource in Revit).
        /// </summary>
        public object LargeImage
        {
            get { return m_RibbonItem.LargeImage; }
            set { m_RibbonItem.LargeImage = value; }
        }
    }
}
