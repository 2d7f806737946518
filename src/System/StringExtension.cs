using System;
using System.Linq;

#if NETFRAMEWORK
namespace System
{
    /// <summary>
    /// String Extension
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Splits the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="separator">The separator.</param>
        /// <returns></returns>
        public static string[] Split(this string value, string separator)
        {
            return value.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Splits the double space.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string[] SplitDoubleSpace(this string value)
        {
            return value.Split("  ").Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s)).ToArray();
        }

        /// <summary>
        /// Trim start.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="trimString">The trim string.</param>
        /// <returns></returns>
        public static string TrimStart(this string value, string trimString)
        {
            if (string.IsNullOrEmpty(trimString)) return value;
            string temp = value;
            while (temp.StartsWith(trimString))
                temp = temp.Substring(trimString.Length);
            return temp;
        }

        /// <summary>
        /// Trim end.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="trimString">The trim string.</param>
        /// <returns></returns>
        public static string TrimEnd(this string value, string trimString)
        {
            if (string.IsNullOrEmpty(trimString)) return value;
            string temp = value;
            while (temp.EndsWith(trimString))
                temp = temp.Substring(0, temp.Length - trimString.Length);
            return temp;
        }
    }
}
#endif
