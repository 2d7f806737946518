/*
 * Exposes two fixed web address strings as static properties.
 */
namespace zalrator.AppLoader.Properties
{
    public static class ResourcesUtils
    {
        public static string zalrator => "https://maker.example/";
        public static string AppLoader => "https://maker.example/AppLoader/";
    }
}
