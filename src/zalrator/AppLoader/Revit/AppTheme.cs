/*
 * Keeps ThemeManager matching Revit's UI theme. It applies the current theme at startup,
 * subscribes to theme changes and disposes UIThemeService at shutdown.
 */
using Autodesk.Revit.UI;
using zalrator.AppLoader.Theme;

namespace zalrator.AppLoader.Revit
{

    /// <summary>
    /// AppTheme
    /// </summary>
    public class AppTheme : IExternalApplication
    {
        /// <inheritdoc/>
        public Result OnStartup(UIControlledApplication application)
        {
            // Applies the theme once at startup so it is set before any change event arrives.
            Theme.ThemeManager.Change(UIThemeService.GetTheme());
            UIThemeService.AddThemeChanged(ThemeChanged);
            return Result.Succeeded;
        }
        void ThemeChanged(object sender, UIThemeService.ThemeChangedEventArgs e)
        {
            // Re-applies the theme carried by the event arguments on each change.
            Theme.ThemeManager.Change(e.GetTheme());
        }
        /// <inheritdoc/>
        public Result OnShutdown(UIControlledApplication application)
        {
            UIThemeService.Dispose();
            return Result.Succeeded;
        }
    }
}
