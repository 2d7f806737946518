using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Reads JSON without Newtonsoft. A key that starts with '@' (as "@id" in NuGet's API) is read
    /// into the property named with "__" instead ("__id").
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// The object that <paramref name="json"/> describes.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            json = Regex.Replace(json, "\"@(\\w+)\"(\\s*):", "\"__$1\"$2:");
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<T>(json);
        }
    }
}
