/*
 * Validates a string property as a new folder name. It passes only when two things hold: another
 * property of the same object, named in the constructor, holds a path to an existing directory,
 * and no directory with that name exists beneath it. The sibling property is read by reflection
 * from the validation context at check time, so this check runs only through the context-based
 * overload.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Reflection;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// Directory Folder is unique
    /// </summary>
    public class DirectoryFolderUniqueAttribute : ValidationAttribute
    {
        private readonly string _propertyNameDirectory;

        /// <summary>
        /// DirectoryFolderUniqueAttribute
        /// </summary>
        /// <param name="propertyNameDirectory"></param>
        public DirectoryFolderUniqueAttribute(string propertyNameDirectory) : base()
        {
            _propertyNameDirectory = propertyNameDirectory;
        }

        /// <summary>
        /// IsValid
        /// </summary>
        /// <param name="value"></param>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var text = value as string;

            // GetProperty returns null when no public instance property has that name; the check
            // below then falls through to the invalid-property result.
            PropertyInfo propertyInfo = validationContext.ObjectType.GetProperty(_propertyNameDirectory);

            if (!string.IsNullOrEmpty(text) && propertyInfo != null)
            {
                string directory = propertyInfo.GetValue(validationContext.ObjectInstance, null)?.ToString();
                if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
                {
                    // Path.Combine joins the two, e.g. "C:\Work" and "Addin" give "C:\Work\Addin";
                    // if that directory already exists the name is taken.
                    if (Directory.Exists(Path.Combine(directory, text)))
                    {
                        return new ValidationResult(ErrorMessage ?? $"The folder name already exists.", new[] { validationContext.MemberName });
                    }
                    else
                    {
                        return ValidationResult.Success;
                    }
                }
            }

            // Reached for an empty name as well as for a missing property or missing directory, so
            // an empty value is reported as the directory property being invalid, and ErrorMessage
            // is not used here.
            return new ValidationResult($"The property '{_propertyNameDirectory}' is invalid", new[] { validationContext.MemberName });
        }
    }
}
