/*
 * Reads a TargetFrameworkAttribute once, when the type is initialized. It checks the assembly that
 * defines TargetFrameworkAttribute first and the executing assembly second, then passes the
 * attribute found to the GetTargetFramework extension.
 */
using System.Reflection;
using System.Runtime.Versioning;

namespace zalrator.AppLoader.Services
{
    public static class TargetFrameworkUtils
    {
        private static string GetTargetFramework()
        {
            TargetFrameworkAttribute framework = (typeof(TargetFrameworkAttribute).Assembly.GetCustomAttribute<TargetFrameworkAttribute>() ?? Assembly.GetExecutingAssembly().GetCustomAttribute<TargetFrameworkAttribute>());
            return framework.GetTargetFramework();
        }
        private static readonly string _TargetFramework = GetTargetFramework();
        public static string TargetFramework => _TargetFramework;
    }
}
