/*
 * Loads satellite resource assemblies found below the folder of a given assembly. Every subfolder
 * is walked recursively, and each dll is loaded when its immediate folder name equals its own
 * culture name. Loading can be limited to one culture and can use a caller-supplied load function
 * instead of Assembly.LoadFile. A failure on one file is reported and the walk continues.
 */
using System;
using System.IO;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AssemblyResourcesService class.
    /// </summary>
    public class AssemblyResourcesService
    {
        private const string dll = "*.dll";

        /// <summary>
        /// Null loads every culture.
        /// </summary>
        private readonly string culture;
        /// <summary>
        /// Null falls back to AssemblyLoadFileUtils.LoadFile.
        /// </summary>
        private readonly Func<string, Assembly> loadFile;

        /// <summary>
        /// AssemblyResourcesService Constructor.
        /// </summary>
        /// <param name="cultureName">CultureInfo name "en-us".</param>
        /// <param name="loadFile">Function to Load File</param>
        public AssemblyResourcesService(string cultureName = null, Func<string, Assembly> loadFile = null)
        {
            this.culture = cultureName;
            this.loadFile = loadFile;
        }

        /// <summary>
        /// LoadFile in resources.
        /// Message: "{assembly}-{hashcode}"
        /// </summary>
        /// <param name="assemblyFile"></param>
        public void LoadFile(string assemblyFile)
        {
            var directory = Path.GetDirectoryName(assemblyFile);
            // Only subfolders are scanned; dlls beside the assembly itself are never loaded here.
            var directories = Directory.GetDirectories(directory);
            foreach (var item in directories)
            {
                LoadFileCulture(item);
            }
        }

        private void LoadFileCulture(string folder)
        {
            var files = Directory.GetFiles(folder, dll);
            foreach (var file in files)
            {
                LoadResourceFile(file);
            }
            // Files are handled before nested folders, with no depth limit.
            var directories = Directory.GetDirectories(folder);
            foreach (var item in directories)
            {
                LoadFileCulture(item);
            }
        }

        private void LoadResourceFile(string file)
        {
            try
            {
                var folderName = Path.GetFileName(Path.GetDirectoryName(file));
                var assemblyName = AssemblyName.GetAssemblyName(file);
                // "fr/App.resources.dll" with culture "fr" matches. A neutral dll has an empty
                // CultureName and never matches. This comparison is case-sensitive, unlike the
                // culture filter below.
                if (folderName == assemblyName.CultureName)
                {
                    // The requested culture is matched case-insensitively.
                    if (culture != null && !culture.Equals(assemblyName.CultureName, StringComparison.OrdinalIgnoreCase))
                        return;

                    Assembly assemblyLoad = null;
                    if (loadFile == null)
                    {
                        assemblyLoad = AssemblyLoadFileUtils.LoadFile(file);
                    }
                    else
                    {
                        assemblyLoad = loadFile.Invoke(file);
                    }

                    // The null-conditional covers a load function that returns null.
                    Message.WriteLine($"LoadFile: {assemblyLoad}-{assemblyLoad?.GetHashCode()}");
                }
            }
            catch (Exception ex)
            {
                // Also catches failures from GetAssemblyName on dlls that are not assemblies, so
                // the remaining files still load.
                Error.WriteLine("Error. EntryPoint.LoadFile", ex, Error.ErrorLevel.ShowError);
            }
        }
    }
}
