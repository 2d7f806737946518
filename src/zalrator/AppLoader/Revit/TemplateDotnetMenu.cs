using zalrator.AppLoader.ViewModels;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// The ribbon panel's context-menu item for the dotnet templates.
    /// </summary>
    internal static class TemplateDotnetMenu
    {
        /// <summary>
        /// Opens the create-solution dialog, as the manager's create-solution command does.
        /// </summary>
        public static void Open()
        {
            new CreateSolutionViewModel().ShowDialog();
        }
    }
}
