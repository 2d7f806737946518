/*
 * Works out, once when the type is initialized, a four-digit product year from the major version
 * of the first loaded assembly whose name starts with Revit. Example: major version 24 becomes
 * 2024, while 2019 stays 2019. With no such assembly loaded the value is 0, and it is never
 * recomputed.
 */
using System;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    public static class ProductVersionUtils
    {
        private static readonly int _ProductVersion = GetProductVersion();
        public static int ProductVersion => _ProductVersion;

        internal static int GetProductVersion()
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name.StartsWith("Revit"));
            if (assembly == null) return 0;
            var version = assembly.GetName().Version;
            int productVersion = version.Major;
            if (productVersion < 2000)
                productVersion = productVersion + 2000;
            return productVersion;
        }
    }
}
