using System;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AssemblyLoader class that loads in the current AppDomain.
    /// </summary>
    internal class AssemblyLoader : IAssemblyLoader
    {
        private AssemblyName assemblyName;

        /// <summary>
        /// AssemblyName of the assembly file.
        /// </summary>
        public AssemblyName AssemblyName => assemblyName;

        /// <summary>
        /// AssemblyLoader Constructor.
        /// </summary>
        /// <param name="assemblyPath"></param>
        public AssemblyLoader(string assemblyPath)
        {
            // Reads the identity from the file without loading it, and throws if the file is
            // missing or not an assembly. The name stays fixed for this instance even if the file
            // is rebuilt.
            assemblyName = AssemblyName.GetAssemblyName(assemblyPath);
        }

        /// <summary>
        /// LoadFile in this AppDomain.
        /// </summary>
        /// <param name="assemblyPath"></param>
        /// <returns></returns>
        public Assembly LoadFile(string assemblyPath)
        {
            return AssemblyLoadFileUtils.LoadFile(assemblyPath);
        }

        /// <summary>
        /// Load by AssemblyName.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public Assembly Load(AssemblyName assemblyName)
        {
            // Resolves by identity through normal probing and AssemblyResolve, unlike LoadFile,
            // which goes by path.
            return Assembly.Load(assemblyName);
        }

        /// <summary>
        /// GetAssemblies of the current AppDomain.
        /// </summary>
        /// <returns></returns>
        public Assembly[] GetAssemblies()
        {
            // Includes every assembly in the domain, not only those loaded through this loader.
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// Unload.
        /// </summary>
        public void Unload()
        {
        }
    }
}
