/*
 * Looks up custom attributes of one type on any reflection member or assembly. GetAttribute asks
 * the provider for matching attributes, inherited ones included, and keeps the first. AnyAttribute
 * and TryGetAttribute build on it by testing that result for null.
 */
using System.Linq;
using System.Reflection;
namespace System.Reflection
{
    /// <summary>
    /// Attribute Extension
    /// </summary>
    public static class AttributeExtension
    {
        /// <summary>
        /// AnyAttribute
        /// </summary>
        /// <typeparam name="TCustomAttributeType"></typeparam>
        /// <param name="customAttributeProvider"></param>
        /// <returns></returns>
        public static bool AnyAttribute<TCustomAttributeType>(this ICustomAttributeProvider customAttributeProvider) where TCustomAttributeType : Attribute
        {
            // True as soon as one match exists; several attributes of the type still give true.
            return customAttributeProvider.GetAttribute<TCustomAttributeType>() is not null;
        }

        /// <summary>
        /// GetAttribute
        /// </summary>
        /// <typeparam name="TCustomAttributeType"></typeparam>
        /// <param name="customAttributeProvider"></param>
        /// <returns></returns>
        public static TCustomAttributeType? GetAttribute<TCustomAttributeType>(this ICustomAttributeProvider customAttributeProvider) where TCustomAttributeType : Attribute
        {
            // The true flag asks for inherited attributes as well; the array can hold subclasses
            // of the requested type.
            object[] attributes = customAttributeProvider.GetCustomAttributes(typeof(TCustomAttributeType), true);
            // OfType casts the object array, and FirstOrDefault gives null when nothing matched;
            // with several matches, the provider's order decides which one is returned.
            return attributes.OfType<TCustomAttributeType>().FirstOrDefault();
        }

        /// <summary>
        /// GetAttribute
        /// </summary>
        /// <typeparam name="TCustomAttributeType"></typeparam>
        /// <param name="customAttributeProvider"></param>
        /// <param name="customAttributeType"></param>
        /// <returns></returns>
        public static bool TryGetAttribute<TCustomAttributeType>(this ICustomAttributeProvider customAttributeProvider, out TCustomAttributeType? customAttributeType) where TCustomAttributeType : Attribute
        {
            customAttributeType = customAttributeProvider.GetAttribute<TCustomAttributeType>();
            // The out value is set on both paths and is null when the result is false.
            return customAttributeType is not null;
        }
    }
}
