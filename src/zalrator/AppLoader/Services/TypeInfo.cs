/*
 * Builds a TypeInfo record that describes a Type for display: name, full name, assembly location,
 * display name, description and obsolete flag. DisplayName comes from DisplayNameAttribute, with
 * line breaks replaced by spaces, or else falls back to FullName. Description comes from
 * DescriptionAttribute or falls back to Values.Empty. Attribute lookups go through the
 * TryGetAttribute and AnyAttribute extension helpers.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    public class TypeInfoService
    {
        /// <summary>
        /// Get ITypeInfo from Type
        /// </summary>
        public static ITypeInfo GetTypeInfo(Type type)
        {
            // Assembly.Location is an empty string for assemblies loaded from bytes, so Path can
            // be empty.
            var typeInfo = new TypeInfo()
            {
                Type = type,
                Name = type.Name,
                FullName = type.FullName,
                Path = type.Assembly.Location
            };

            typeInfo.DisplayName = typeInfo.FullName;
            if (type.TryGetAttribute(out DisplayNameAttribute name))
            {
                // Each character is replaced separately. Example: Line1\r\nLine2 becomes Line1
                // followed by two spaces and then Line2.
                typeInfo.DisplayName = name.DisplayName.Replace('\n', ' ').Replace('\r', ' ');
            }

            typeInfo.Description = Values.Empty;
            if (type.TryGetAttribute(out DescriptionAttribute description))
            {
                typeInfo.Description = description.Description;
            }

            typeInfo.Obsolete = type.AnyAttribute<ObsoleteAttribute>();
            return typeInfo;
        }
    }

    public class TypeInfo : ITypeInfo
    {
        public Type Type { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Path { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool Obsolete { get; set; }
        /// <summary>
        /// Gives Name : DisplayName : Description, with an empty Description leaving the text after
        /// the last separator blank.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} : {1} : {2}", this.Name, this.DisplayName, this.Description);
        }
    }
}
