/*
 * Tracks whether the host application's UI theme is dark by reading the ActiveTabBackgroundColor
 * property of its current theme object through reflection and averaging that color's channels. The
 * theme object is captured once when the type initializes. The static constructor subscribes to
 * the object's PropertyChanged, if it implements INotifyPropertyChanged, and then runs a first
 * check. Each later change of that property reruns the check, which raises CurrentThemeChanged
 * only when the dark/light result flips. UnSubscribe detaches the handler.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace zalrator.AppLoader.Revit
{
    internal static class ThemeManager
    {
        private const string ActiveTabBackgroundColor = nameof(ActiveTabBackgroundColor);

        private static object _Theme = UIFramework.ApplicationTheme.CurrentTheme;

        public static event EventHandler<CurrentThemeChangedEventArgs> CurrentThemeChanged;
        public sealed class CurrentThemeChangedEventArgs : EventArgs
        {
            public bool IsDark { get; private set; }
            public bool IsLight => !IsDark;
            internal CurrentThemeChangedEventArgs(bool isDark)
            {
                this.IsDark = isDark;
            }
        }

        /// <summary>
        /// Starts as true, so if the first check in the static constructor finds a light
        /// background, CurrentThemeChanged is raised at that point, normally before any handler has
        /// attached.
        /// </summary>
        public static bool IsDark { get; private set; } = true;
        public static bool IsLight => !IsDark;

        public static bool IsAvailable => !(_Theme is null);

        static ThemeManager()
        {
            if (_Theme is INotifyPropertyChanged inpc)
                inpc.PropertyChanged += CurrentTheme_PropertyChanged;
            ValidateTheme();
        }

        private static Color GetBackgroundSnapshotColor()
        {
            // Fallback when the theme object, the property or a Color value is missing, so a
            // missing theme reads as light.
            Color defaultColor = Colors.WhiteSmoke;
            if (_Theme is null)
                return defaultColor;

            Type themeType = _Theme.GetType();
            PropertyInfo propInfo = themeType.GetProperty(ActiveTabBackgroundColor);
            if (propInfo is null)
                return defaultColor;

            object propValue = propInfo.GetValue(_Theme);
            if (propValue is Color color)
                return color;
            return defaultColor;
        }

        private static bool GetIsDark()
        {
            var backgroundSnapShotColor = GetBackgroundSnapshotColor();
            // Integer average of the channels; below 128 the background is dark. Example: WhiteSmoke
            // (245,245,245) gives 245, so the result is false; exactly 128 gives false.
            int average = (backgroundSnapShotColor.R + backgroundSnapShotColor.G + backgroundSnapShotColor.B) / 3;
            return average < 128;
        }

        private static void ValidateTheme()
        {
            var newIsDark = GetIsDark();
            if (newIsDark != IsDark)
            {
                // Raised before IsDark is updated, so a handler should read the event args rather
                // than ThemeManager.IsDark; the sender is the theme object itself.
                CurrentThemeChanged?.Invoke(_Theme, new CurrentThemeChangedEventArgs(newIsDark));
            }
            IsDark = newIsDark;
        }

        private static void CurrentTheme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The constant's value is its own name, so this matches the same property name that
            // GetBackgroundSnapshotColor reads by reflection.
            if (e.PropertyName == nameof(ActiveTabBackgroundColor))
            {
                ValidateTheme();
            }
        }

        internal static void UnSubscribe()
        {
            if (_Theme is INotifyPropertyChanged inpc)
                inpc.PropertyChanged -= CurrentTheme_PropertyChanged;
        }
    }
}
