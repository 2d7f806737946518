/*
 * Validates that a value is a string ending with a fixed suffix, with the comparison kind and
 * trimming chosen in the constructor; by default it compares with the current culture and trims
 * first.
 */
using System.ComponentModel.DataAnnotations;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// String Ends With Validate
    /// </summary>
    public class StringEndsWithAttribute : ValidationAttribute
    {
        private readonly string _endsWith;
        private readonly StringComparison _stringComparison;
        private readonly bool _forceToTrimString;

        /// <summary>
        /// StringEndsWithAttribute
        /// </summary>
        /// <param name="endsWith"></param>
        /// <param name="stringComparison"></param>
        /// <param name="forceToTrimString"></param>
        public StringEndsWithAttribute(string endsWith, StringComparison stringComparison = StringComparison.CurrentCulture, bool forceToTrimString = true) : base()
        {
            _endsWith = endsWith;
            _stringComparison = stringComparison;
            _forceToTrimString = forceToTrimString;
        }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(object value)
        {
            // Null, non-string values and the empty string all fail, whatever the suffix.
            if (!(value is string text)) return false;
            if (string.IsNullOrEmpty(text)) return false;
            // Trimming runs before the suffix test, so with trimming on "plugin.dll " passes for
            // ".dll" and with it off it fails.
            if (_forceToTrimString) text = text.Trim();
            return text.EndsWith(_endsWith, _stringComparison);
        }
    }
}
