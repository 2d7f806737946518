/*
 * Holds two process-wide switches for test runs, both starting at their defaults: a flag for
 * loading local references, false, and a level choosing multi-version or mono-version testing,
 * MultiVersion. Both are toggled and reported through a console writer that prints only when the
 * current level is at least the one given.
 */
using System;

namespace zalrator.AppLoader
{
    /// <summary>
    /// Test
    /// </summary>
    public static class Test
    {
        /// <summary>
        /// Exposed read-only through LoadLocalReferences; only LoadLocalReferencesChange writes it.
        /// </summary>
        private static bool _LoadLocalReferences = false;
        /// <summary>
        /// LoadLocalReferences
        /// </summary>
        public static bool LoadLocalReferences => _LoadLocalReferences;

        public static void LoadLocalReferencesChange()
        {
            _LoadLocalReferences = !_LoadLocalReferences;
            // Reported at the current test level, so this line always prints.
            WriteLine($"Load Local References: {_LoadLocalReferences}", _TestLevel);
        }

        /// <summary>
        /// TestLevel
        /// </summary>
        public enum TestLevel
        {
            /// <summary>
            /// Multi Version Test
            /// </summary>
            MultiVersion = 0,
            /// <summary>
            /// Mono Version Test
            /// </summary>
            MonoVersion = 1,
        }
        private static TestLevel _TestLevel;

        /// <summary>
        /// IsMono
        /// </summary>
        /// <returns></returns>
        public static bool IsMono()
        {
            // True only while the MonoVersion level is set.
            return _TestLevel == TestLevel.MonoVersion;
        }

        /// <summary>
        /// LevelChange
        /// </summary>
        public static void LevelChange()
        {
            switch (_TestLevel)
            {
                case TestLevel.MultiVersion:
                    _TestLevel = TestLevel.MonoVersion;
                    break;
                case TestLevel.MonoVersion:
                    _TestLevel = TestLevel.MultiVersion;
                    break;
            }
            // Prints with the new level as its own, so it always shows.
            WriteLine($"Error Level: {_TestLevel}", _TestLevel);
        }


        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        /// <param name="level"></param>
        public static void WriteLine(string message, TestLevel level)
        {
            // At MultiVersion (0) only MultiVersion messages print; at MonoVersion (1) both kinds
            // print.
            if (_TestLevel >= level)
            {
                message = "Test: " + message;
                Console.WriteLine(message);
            }
        }
    }
}
