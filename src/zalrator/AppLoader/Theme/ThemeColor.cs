/*
 * Holds a bindable set of Background, Foreground and Border brushes plus an IsDark flag, each
 * raising PropertyChanged only when its value actually changes. Two shared instances, Dark and
 * Light, are built from hex color strings and serve as palettes. UpdateTheme copies the brushes of
 * one palette into an instance, so controls bound to that instance restyle when the theme
 * switches. The string constructors parse each value with ColorConverter and throw on text it
 * cannot parse.
 */
using zalrator.AppLoader.Utils;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace zalrator.AppLoader.Theme
{
    public class ThemeColor : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters below pass no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region static readonly

        private const string AutodeskDark_SlateBlue_Background = "#3b4453";
        private const string AutodeskDark_SlateBlue_Foreground = "#313945";
        public const string AutodeskDark_SlateBlue = "#222933";
        private const string AutodeskDark_SlateGray = "#515C6B";
        private const string AutodeskDark_SlateBlue_Border = "#485363";

        /// <summary>
        /// Palette read by UpdateTheme, which assigns these same brush objects to the target
        /// instance.
        /// </summary>
        public static ThemeColor Dark { get; } = new ThemeColor(
            AutodeskDark_SlateBlue_Background, 
            AutodeskDark_SlateBlue_Foreground, 
            AutodeskDark_SlateBlue_Border);
        #endregion

        #region static readonly

        private const string AutodeskLight_White = "#ffffff";
        private const string AutodeskLight_Black = "#000000";
        private const string AutodeskLight_Gray = "#ABADB3";
        private const string AutodeskLight_SlateBlue = "#3b4453";
        private const string AutodeskLight_SmokeWhite = "#f5f5f5";
        private const string AutodeskLight_DarkSlateBlue = "#515C6B";

        public static ThemeColor Light { get; } = new ThemeColor(
            AutodeskLight_White, 
            AutodeskLight_SlateBlue,
            AutodeskLight_DarkSlateBlue);
        #endregion

        #region Background

        /// <summary>
        /// Default kept by the parameterless constructor until UpdateTheme or a setter replaces it.
        /// </summary>
        private Brush _Background = Brushes.White;
        public Brush Background
        {
            get { return _Background; }
            set
            {
                // The Equals check skips the notification when the same brush is assigned again,
                // such as when UpdateTheme is called twice with the same flag.
                if (Equals(this._Background, value))
                    return;
                this._Background = value;
                this.OnPropertyChanged();
            }
        }

        #endregion

        #region Foreground

        private Brush _Foreground = Brushes.Black;
        public Brush Foreground
        {
            get { return _Foreground; }
            set
            {
                if (Equals(this._Foreground, value))
                    return;
                this._Foreground = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        #region Border

        private Brush _Border = Brushes.DarkGray;
        public Brush Border
        {
            get { return _Border; }
            set
            {
                if (Equals(this._Border, value))
                    return;
                this._Border = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        #region IsDark
        private bool _IsDark;
        public bool IsDark
        {
            get { return _IsDark; }
            set
            {
                if (this._IsDark == value)
                    return;
                this._IsDark = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Keeps the field defaults and IsDark false; the shared ThemeManager.Control instance is
        /// created this way.
        /// </summary>
        public ThemeColor()
        {

        }

        /// <summary>
        /// Leaves Border at its default brush.
        /// </summary>
        public ThemeColor(string background, string foreground)
        {
            Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(background));
            Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foreground));
        }

        public ThemeColor(string background, string foreground, string border)
        {
            Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(background));
            Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foreground));
            Border = new SolidColorBrush((Color)ColorConverter.ConvertFromString(border));
        }

        public void UpdateTheme(bool isDark)
        {
            // IsDark changes first, so a handler reacting to it still reads the previous brushes;
            // each brush property then raises its own notification.
            IsDark = isDark;

            Background = isDark ? Dark.Background : Light.Background;
            Foreground = isDark ? Dark.Foreground : Light.Foreground;
            Border = isDark ? Dark.Border : Light.Border;
        }
    }
}
