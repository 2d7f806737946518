/*
 * Maps an assembly path to an internal name, which is the file name with any recognised version
 * part and the ".Dev" suffix removed. It then picks the most recently written dll in the same
 * folder that shares that name, optionally deleting the side files of older copies. When nothing
 * in the folder matches, the search moves on to version and framework subfolders through
 * AppendTargetFrameworkUtils. Under Mono the internal name comes from the file's version resource
 * and the path is returned unchanged.
 */
using zalrator.IO.FileSetting;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AssemblyNameExtension class.
    /// </summary>
    public static class AssemblyNameExtension
    {
        private const string DevFile = ".Dev";

        /// <summary>
        /// Get Assembly InternalName from Assembly Path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetAssemblyInternalName(this string path)
        {
            // Under Mono the InternalName field of the file's version resource is used instead of
            // parsing the file name.
            if (Test.IsMono()) return FileVersionInfo.GetVersionInfo(path).InternalName;

            var filename = Path.GetFileName(path);
            // When FileNameVersionUtils recognises a name-plus-version pattern, only its name part
            // is kept, with the original extension appended.
            if (FileNameVersionUtils.TryGetAssemblyNameVersion(filename, out var internalName, out _))
            {
                filename = internalName + Path.GetExtension(path);
            }

            // Remove Dev Suffix
            var nameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            var extension = Path.GetExtension(filename);
            filename = nameWithoutExtension.TrimEnd(DevFile) + extension;

            return filename;
        }

        /// <summary>
        /// Get if AssemblyPath exists.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool GetAssemblyExists(string path)
        {
            var exists = new FileInfo(path).Exists;
            // Under Mono only real existence counts; elsewhere a missing file still counts as
            // existing when a similar assembly can be found.
            if (exists || Test.IsMono()) return exists;
            return GetAssemblySimilar(path) != null;
        }

        /// <summary>
        /// Get the Assembly Similar from a AssemblyPath.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="forceToDeleteSimilar">Force to Delete similar files.</param>
        /// <returns>Similar AssemblyFile</returns>
        public static string GetAssemblySimilar(string path, bool forceToDeleteSimilar = true)
        {
            // AssemblyResolve for Mono
            if (Test.IsMono()) return path;

            var assemblyInternalName = GetAssemblyInternalName(path);
            var folder = Path.GetDirectoryName(path);

            if (!Directory.Exists(folder))
            {
                return null;
            }

            // Internal names are compared case-insensitively, and the newest write time comes
            // first. For example, "App.dll" and "App.Dev.dll" both map to "App.dll", and whichever
            // was written last wins.
            var files = Directory.GetFiles(folder, "*.dll")
                .Where(e => GetAssemblyInternalName(e).Equals(assemblyInternalName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(e => new FileInfo(e).LastWriteTime.Ticks)
                .ToList();

            if (files.Count == 0)
            {
                // The internal name, not the original file name, becomes the base file, so the
                // subfolders are searched for, e.g., "App.dll".
                return AppendTargetFrameworkUtils.GetAssemblySimilar(assemblyInternalName, folder, forceToDeleteSimilar);
            }

            var result = files.FirstOrDefault();

            // function to delete old Assembly and similar files.
            if (forceToDeleteSimilar)
            {
                var length = files.Count;
                if (length > 1)
                {
                    // Starting at 1 keeps the newest copy. Only the .pdb, .deps.json and .xml
                    // files beside older copies are deleted, not the older dlls themselves.
                    for (int i = 1; i < length; i++)
                    {
                        DeleteSimilarFiles(files[i]);
                    }
                }
            }

            return result;
        }

        private static void DeleteSimilarFiles(string file)
        {
            DeleteSimilarFiles(file, new string[] { ".pdb", ".deps.json", ".xml" });
        }
        private static void DeleteSimilarFiles(string file, params string[] args)
        {
            foreach (var item in args)
            {
                // The leading dot is trimmed so that ".deps.json" with file "App.dll" gives
                // "App.deps.json".
                var trim = item.Trim(new char[] { '.', });
                var otherFile = $"{Path.GetFileNameWithoutExtension(file)}.{trim}";
                var otherFilePath = Path.Combine(Path.GetDirectoryName(file), otherFile);
                if (File.Exists(otherFilePath))
                {
                    Message.WriteLine($"{nameof(DeleteSimilarFiles)}: {otherFile}");
                    // Delete failures, such as a locked file, are swallowed and the file stays.
                    try { File.Delete(otherFilePath); } catch { }
                }
            }
        }
    }
}
