/*
 * Keeps one shared ThemeColor for control styling and a list of registered windows whose title
 * bars follow the dark or light setting. Change updates the shared colors first and then each
 * registered window. A window added with AddWindowTheme gets the current setting when it loads and
 * leaves the list when it unloads.
 */
using zalrator.AppLoader.Utils.Helpers;
using System.Collections.Generic;
using System.Windows;

namespace zalrator.AppLoader.Theme
{
    public static class ThemeManager
    {
        public static ThemeColor Control { get; private set; } = new ThemeColor();

        public static void Change(bool dark = false)
        {
            Control.UpdateTheme(dark);
            // The try wraps the whole loop, so an exception is swallowed and windows after the
            // failing one are not updated on that call.
            try
            {
                foreach (var window in GetWindowsTheme())
                {
                    WindowTheme(window, dark);
                }
            }
            catch { }

        }

        #region Window

        private static readonly List<Window> WindowsTheme = new List<Window>();

        private static List<Window> GetWindowsTheme() => WindowsTheme;

        public static void AddWindowTheme(Window window)
        {
            GetWindowsTheme().Add(window);
            window.Loaded += (s, e) =>
            {
                WindowTheme(window, Control.IsDark);
            };
            window.Unloaded += (s, e) =>
            {
                GetWindowsTheme().Remove(window);
            };
        }

        private static void WindowTheme(Window window, bool isDark) 
        {
            DesktopWindowManager.SetImmersiveDarkMode(window, isDark);
            if (isDark)
                DesktopWindowManager.SetCaptionColor(window, 0x000000);
            else
                DesktopWindowManager.SetCaptionColor(window, 0xffffffff);
        }
        #endregion
    }
}
