/*
 * Keeps a static registry of IAssemblyLoader instances keyed by the assembly's display name.
 * Create reads the name from the file's metadata, then either returns the registered loader or
 * creates and registers a new AssemblyLoader. The Unload overloads call the loader's Unload and
 * drop it from the registry, and UnloadAll empties the registry. Every lookup is a linear scan of
 * one shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AssemblyLoaderFactory class.
    /// </summary>
    public static class AssemblyLoaderFactory
    {
        /// <summary>
        /// Force to use Context reference
        /// </summary>
        public static bool ForceToUseContext { get => _ForceToUseContext; set => _ForceToUseContext = value; }
        /// <summary>
        /// Exposed through ForceToUseContext; nothing else in this class reads it.
        /// </summary>
        private static bool _ForceToUseContext = false;

        private static List<IAssemblyLoader> AssemblyLoaders = new List<IAssemblyLoader>();

        /// <summary>
        /// ForceToUseContextSwap.
        /// </summary>
        public static void ForceToUseContextSwap()
        {
        }

        /// <summary>
        /// Show.
        /// </summary>
        public static void Show()
        {
            foreach (var item in AssemblyLoaders)
            {
                Console.WriteLine($"AppLoader: {item.GetHashCode()} {item}");
            }
        }

        /// <summary>
        /// DebugShow.
        /// </summary>
        public static void DebugShow()
        {
        }

        private static IAssemblyLoader CreateLoader(string assemblyPath) => new AssemblyLoader(assemblyPath);

        /// <summary>
        /// Create AssemblyLoader service with assemblyPath
        /// </summary>
        /// <param name="assemblyPath"></param>
        /// <returns>Return AssemblyLoader</returns>
        public static IAssemblyLoader Create(string assemblyPath)
        {
            // Reads the name from the file's metadata without loading the assembly; a missing file
            // or a non-assembly file throws here.
            var assemblyName = AssemblyName.GetAssemblyName(assemblyPath);
            var assemblyLoader = Get(assemblyName);
            if (assemblyLoader == null)
            {
                // Only the first path is used to create a loader, so a later Create with another
                // path but the same name returns that first loader.
                assemblyLoader = CreateLoader(assemblyPath);
                AssemblyLoaders.Add(assemblyLoader);
            }
            return assemblyLoader;
        }

        /// <summary>
        /// Get AssemblyLoader from AssemblyName.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public static IAssemblyLoader Get(AssemblyName assemblyName)
        {
            // Compares full display names (name, version, culture, public key token), so two
            // versions of one assembly get separate loaders; returns null when none match.
            return AssemblyLoaders
                .FirstOrDefault(a => a.AssemblyName.ToString() == assemblyName.ToString());
        }

        /// <summary>
        /// Unload Assembly File
        /// </summary>
        /// <param name="assemblyName"></param>
        public static void Unload(AssemblyName assemblyName)
        {
            var assemblyLoader = Get(assemblyName);
            // Names with no registered loader are ignored.
            if (assemblyLoader == null) return;
            assemblyLoader.Unload();
            AssemblyLoaders.Remove(assemblyLoader);
        }

        /// <summary>
        /// Unload Assembly File
        /// </summary>
        /// <param name="assemblyLoader"></param>
        public static void Unload(IAssemblyLoader assemblyLoader)
        {
            if (assemblyLoader != null)
            {
                assemblyLoader.Unload();
                AssemblyLoaders.Remove(assemblyLoader);
            }
        }

        /// <summary>
        /// Unload Assembly File
        /// </summary>
        /// <param name="assemblyPath"></param>
        public static void Unload(string assemblyPath)
        {
            // Create registers a loader if none exists, so unloading by path works even for a path
            // never passed to Create; such a loader is created and removed at once.
            Unload(Create(assemblyPath));
        }

        /// <summary>
        /// UnloadAll.
        /// </summary>
        public static void UnloadAll()
        {
            // Each loader is unloaded before the list is cleared; AssemblyLoader.Unload itself
            // does nothing.
            foreach (var assemblyLoader in AssemblyLoaders)
            {
                assemblyLoader.Unload();
            }
            AssemblyLoaders.Clear();
        }
    }
}
