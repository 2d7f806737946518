using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace zalrator.AppLoader.Utils.Helpers
{
    /// <summary>
    /// Sets a window's title bar through the desktop window manager (dwmapi).
    /// </summary>
    public static class DesktopWindowManager
    {
        private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;
        private const int DWMWA_CAPTION_COLOR = 35;

        [DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attribute, ref int value, int size);

        /// <summary>
        /// Dark or light title bar.
        /// </summary>
        public static void SetImmersiveDarkMode(Window window, bool enabled)
        {
            SetAttribute(window, DWMWA_USE_IMMERSIVE_DARK_MODE, enabled ? 1 : 0);
        }

        /// <summary>
        /// Title bar colour as 0x00BBGGRR; 0xFFFFFFFF gives back the default colour.
        /// </summary>
        public static void SetCaptionColor(Window window, uint color)
        {
            SetAttribute(window, DWMWA_CAPTION_COLOR, unchecked((int)color));
        }

        private static void SetAttribute(Window window, int attribute, int value)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            DwmSetWindowAttribute(hwnd, attribute, ref value, sizeof(int));
        }
    }
}
