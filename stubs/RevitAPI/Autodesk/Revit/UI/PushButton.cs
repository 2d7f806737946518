// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A button that runs a command.
    /// </summary>
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data, Autodesk.Windows.RibbonItem ribbonItem) : base(ribbonItem)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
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
        public string AvailabilityClassName { get; }
    }
}
