using System;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// The host's light or dark state, as Revit/ThemeManager follows it.
    /// </summary>
    internal static class UIThemeService
    {
        private static EventHandler<ThemeChangedEventArgs> themeChanged;

        /// <summary>
        /// True when the host shows its dark theme.
        /// </summary>
        public static bool GetTheme() => ThemeManager.IsDark;

        /// <summary>
        /// Calls <paramref name="handler"/> at each change of the host's theme.
        /// </summary>
        public static void AddThemeChanged(EventHandler<ThemeChangedEventArgs> handler)
        {
            if (themeChanged is null)
                ThemeManager.CurrentThemeChanged += OnCurrentThemeChanged;
            themeChanged += handler;
        }

        /// <summary>
        /// Removes the handlers and stops following the host's theme.
        /// </summary>
        public static void Dispose()
        {
            ThemeManager.CurrentThemeChanged -= OnCurrentThemeChanged;
            themeChanged = null;
            ThemeManager.UnSubscribe();
        }

        private static void OnCurrentThemeChanged(object sender, ThemeManager.CurrentThemeChangedEventArgs e)
        {
            themeChanged?.Invoke(sender, new ThemeChangedEventArgs(e.IsDark));
        }

        /// <summary>
        /// The host's new theme.
        /// </summary>
        public sealed class ThemeChangedEventArgs : EventArgs
        {
            private readonly bool isDark;

            internal ThemeChangedEventArgs(bool isDark)
            {
                this.isDark = isDark;
            }

            /// <summary>
            /// True when the new theme is dark.
            /// </summary>
            public bool GetTheme() => isDark;
        }
    }
}
