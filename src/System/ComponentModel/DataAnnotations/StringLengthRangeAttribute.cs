using System.ComponentModel.DataAnnotations;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// String Range Attribute Validate
    /// </summary>
    public class StringLengthRangeAttribute : ValidationAttribute
    {
        /// <summary>
        /// StringLengthRangeAttribute
        /// </summary>
        public StringLengthRangeAttribute() : base()
        {
            // With these defaults any non-empty string passes, since every such length lies
            // between 0 and int.MaxValue.
            Minimum = 0;
            Maximum = int.MaxValue;
        }

        /// <summary>
        /// Minimum
        /// </summary>
        public int Minimum { get; set; }
        /// <summary>
        /// Maximum
        /// </summary>
        public int Maximum { get; set; }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(object value)
        {
            var text = value as string;
            // Null and empty always fail, even with Minimum 0. Both ends are inclusive: Minimum 3,
            // Maximum 5 accepts "abc" through "abcde".
            if (!string.IsNullOrEmpty(text))
            {
                var length = text.Length;
                return length >= Minimum && length <= Maximum;
            }

            return false;
        }
    }
}
