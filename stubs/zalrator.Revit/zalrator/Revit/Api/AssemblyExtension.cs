// Stands in for the maker's library zalrator.Revit.Api (not served): names and versions from an assembly's attributes.
using System.Reflection;

namespace zalrator.Revit.Api
{
    /// <summary>
    /// Reads an assembly's name and versions from its attributes.
    /// </summary>
    public static class AssemblyExtension
    {
        /// <summary>
        /// The product name (AssemblyProduct), or the assembly name when there is none.
        /// </summary>
        public static string GetApp(Assembly assembly)
        {
            return assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
        }

        /// <summary>
        /// The assembly version (AssemblyVersion), e.g. "1.2.3.0".
        /// </summary>
        public static string GetVersion(Assembly assembly)
        {
            return assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The informational version (AssemblyInformationalVersion) without its build metadata,
        /// e.g. "1.2.3-beta" from "1.2.3-beta+abc"; the first three parts of the assembly version
        /// when there is none.
        /// </summary>
        public static string GetSemanticVersion(Assembly assembly)
        {
            var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            return version?.Split('+')[0] ?? assembly.GetName().Version.ToString(3);
        }
    }
}
