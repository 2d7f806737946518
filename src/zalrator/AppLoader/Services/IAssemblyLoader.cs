using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Loads an add-in's assembly and its references.
    /// </summary>
    public interface IAssemblyLoader
    {
        /// <summary>Name of the assembly file the loader is for.</summary>
        AssemblyName AssemblyName { get; }

        /// <summary>Loads the file at <paramref name="assemblyPath"/>.</summary>
        Assembly LoadFile(string assemblyPath);

        /// <summary>Loads the assembly named <paramref name="assemblyName"/>.</summary>
        Assembly Load(AssemblyName assemblyName);

        /// <summary>The assemblies the loader can see.</summary>
        Assembly[] GetAssemblies();

        /// <summary>Releases what the loader loaded.</summary>
        void Unload();
    }
}
