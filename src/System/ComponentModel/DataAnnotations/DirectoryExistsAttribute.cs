using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows.Controls;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// Directory Exists Validate
    /// </summary>
    public class DirectoryExistsAttribute : ValidationAttribute
    {
        /// <summary>
        /// DirectoryExistsAttribute
        /// </summary>
        public DirectoryExistsAttribute() : base()
        {
        }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(object value)
        {
            // Anything that is not a non-empty string fails, null included, so an empty field is
            // reported without a separate Required.
            var c = value as string;
            return !string.IsNullOrEmpty(c) && Directory.Exists(c);
        }
    }
}
