/*
 * Reads lock-key state through the Win32 GetKeyState function each time a property is read.
 */
using System.Runtime.InteropServices;

namespace zalrator.AppLoader.Services
{
    public static class KeyboardService
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern short GetKeyState(int keyCode);

        /// <summary>
        /// True for any nonzero result, which includes both the toggled bit and the key-down bit
        /// returned by GetKeyState.
        /// </summary>
        public static bool CapsLock => GetKeyState(0x14) != 0;
        public static bool NumLock => GetKeyState(0x90) != 0;
        public static bool ScrollLock => GetKeyState(0x91) != 0;
    }
}
