// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What a push button is created from: the command it runs.
    /// </summary>
    public class PushButtonData : RibbonItemData
    {
        /// <summary>
        /// A button running the command class <paramref name="className"/> of <paramref name="assemblyName"/>.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        /// <summary>
        /// Path of the command's assembly.
        /// </summary>
        public string AssemblyName { get; }

        /// <summary>
        /// Full name of the command class.
        /// </summary>
        public string ClassName { get; }

        /// <summary>
        /// Full name of the IExternalCommandAvailability class.
        /// </summary>
        public string AvailabilityClassName { get; set; }

        internal override RibbonItem NewItem(string parentId)
        {
            return new PushButton(this, new Autodesk.Windows.RibbonItem { Id = "CustomCtrl_%" + parentId + "%" + Name, Name = Name, Text = Text });
        }
    }
}
