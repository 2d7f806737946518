// Stands in for the maker's library zalrator.IO.FileSetting.Utils (not served): JSON through Newtonsoft.Json.
using Newtonsoft.Json;

namespace zalrator.IO.FileSetting.Utils
{
    /// <summary>
    /// Objects to JSON text and back.
    /// </summary>
    public static class JsonExtension
    {
        /// <summary>
        /// The value as indented JSON.
        /// </summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        /// <summary>
        /// The JSON text as a <typeparamref name="T"/>.
        /// </summary>
        public static T FromJson<T>(this string content)
        {
            return JsonConvert.DeserializeObject<T>(content);
        }
    }
}
