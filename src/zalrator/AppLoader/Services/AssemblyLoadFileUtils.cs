using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AssemblyLoadFileUtils class.
    /// </summary>
    public static class AssemblyLoadFileUtils
    {
        /// <summary>
        /// LoadFile in this AppDomain.
        /// </summary>
        /// <param name="assemblyFile"></param>
        /// <returns></returns>
        public static Assembly LoadFile(string assemblyFile)
        {
            // LoadFile loads this exact file even when the same identity was already loaded from
            // another path. It throws rather than returning null.
            var assembly = Assembly.LoadFile(assemblyFile);
            Message.WriteLine($"LoadFile: {assembly.GetName()}");
            return assembly;
        }
    }
}
