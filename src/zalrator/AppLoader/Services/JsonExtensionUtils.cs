/*
 * Adds FromJson and ToJson extension methods that forward to JsonExtension from
 * zalrator.IO.FileSetting.Utils.
 */
using zalrator.IO.FileSetting.Utils;

namespace zalrator.AppLoader.Services
{
    internal static class JsonExtensionUtils
    {
        public static T FromJson<T>(this string content)
        {
            return JsonExtension.FromJson<T>(content);
        }

        public static string ToJson<T>(this T value)
        {
            return JsonExtension.ToJson((object)value);
        }
    }
}
