/*
 * Writes errors to the console, gated by one process-wide level. WriteLine prints only when the
 * current level is at least the level passed. The level starts at NotShowError, the default enum
 * value, so default-level errors stay hidden until LevelChange flips it. The overload taking an
 * exception also hands it to the message service, whatever the level.
 */
using System;

namespace zalrator.AppLoader
{
    /// <summary>
    /// Error
    /// </summary>
    public static class Error
    {
        /// <summary>
        /// ErrorLevel
        /// </summary>
        public enum ErrorLevel
        {
            /// <summary>
            /// Not Show Error 
            /// </summary>
            NotShowError = 0,
            /// <summary>
            /// Show Error 
            /// </summary>
            ShowError = 1,
        }

        /// <summary>
        /// Static and never initialised, so it begins at 0, NotShowError.
        /// </summary>
        private static ErrorLevel _ErrorLevel;

        public static void LevelChange()
        {
            switch (_ErrorLevel)
            {
                case ErrorLevel.NotShowError:
                    _ErrorLevel = ErrorLevel.ShowError;
                    break;
                case ErrorLevel.ShowError:
                    _ErrorLevel = ErrorLevel.NotShowError;
                    break;
            }
            // Passing the new level as the message's own level means this line always prints.
            WriteLine($"Error Level: {_ErrorLevel}", _ErrorLevel);
        }

        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        /// <param name="errorLevel"></param>
        public static void WriteLine(string message, ErrorLevel errorLevel = ErrorLevel.ShowError)
        {
            // At NotShowError (0) a ShowError (1) message fails 0 >= 1 and is dropped, while a
            // NotShowError message passes.
            if (_ErrorLevel >= errorLevel)
            {
                message = "Error: " + message;
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        /// <param name="errorLevel"></param>
        public static void WriteLine(string message, Exception exception, ErrorLevel errorLevel = ErrorLevel.ShowError)
        {
            WriteLine(message + " - exception: " + exception.ToString(), errorLevel);
            // Runs after the console write and is not gated by the level, so the service is called
            // even when console output is off.
            new Services.MessageService().Show(message, exception);
        }
    }
}
