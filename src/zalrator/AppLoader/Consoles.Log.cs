/*
 * Writes messages to the console tagged with the caller's file name, member and line. The compiler
 * fills these in through the caller-info parameters. The second overload first formats a sequence
 * as a bracketed list. Unlike the other console writers it has no level and always prints.
 */
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace zalrator.AppLoader
{
    /// <summary>
    /// Log
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        /// <param name="origin"></param>
        /// <param name="filePath"></param>
        /// <param name="lineNumber"></param>
        public static void WriteLine(string message, [CallerMemberName] string origin = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            message = $"{message} @ --> {Path.GetFileName(filePath)}.{origin}:{lineNumber}";
            System.Console.WriteLine(message);
        }

        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="list"></param>
        /// <param name="origin"></param>
        /// <param name="filePath"></param>
        /// <param name="lineNumber"></param>
        public static void WriteLine(IEnumerable list, [CallerMemberName] string origin = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            var message = "[";
            foreach (var item in list)
            {
                // A null item throws here, as ToString is called on it.
                message += item.ToString();
                message += ", ";
            }
            // Trim only acts at the end, since the text starts with "[": it removes the final ", "
            // and any spaces or commas ending the last item, so "a" and "b" give "[a, b]" and an
            // empty list gives "[]".
            message = message.Trim(' ', ',');
            message += "]";

            message = $"{message} @ --> {Path.GetFileName(filePath)}.{origin}:{lineNumber}";
            System.Console.WriteLine(message);
        }
    }
}
