/*
 * Resolves assembly paths that sit under a per-framework folder (name starting with "net") or a
 * numeric version folder. RemoveToOutputPath strips at most one framework folder and then at most
 * one numeric folder directly above the file name. GetAssemblySimilar first looks for a non-empty
 * numeric subfolder equal to ProductVersionUtils.ProductVersion. Failing that, it tries framework
 * folders, putting those named after the current target framework first. The chosen folder is
 * passed back to AssemblyNameExtension.GetAssemblySimilar, which calls into this class whenever it
 * finds no matching dll in a folder.
 */
using System;
using System.IO;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AppendTargetFrameworkUtils class.
    /// </summary>
    public static class AppendTargetFrameworkUtils
    {
        /// <summary>
        /// Any framework folder matches the "net" prefix, but RemoveTargetFramework only strips
        /// folders starting with "net4".
        /// </summary>
        private const string TargetFramework_NET = "net";
        private const string TargetFramework_NET4 = "net4";

        internal static string GetTargetFramework() => TargetFrameworkUtils.TargetFramework;
        internal static bool StartWithNET(string filename) => filename.StartsWith(TargetFramework_NET);

        /// <summary>
        /// Remove folder that contains TargetFramework numbers on output path.
        /// </summary>
        /// <param name="path">Assembly path</param>
        /// <returns>New Assembly path</returns>
        public static string RemoveToOutputPath(string path)
        {
            // Framework first, then version: "bin/2024/net48/App.dll" becomes "bin/2024/App.dll"
            // and then "bin/App.dll". In the reverse order "net48" is not numeric, so only the
            // framework folder would be removed.
            path = RemoveTargetFramework(path);
            path = RemoveVersion(path);
            return path;
        }

        internal static string RemoveTargetFramework(string path)
        {
            var filename = Path.GetFileName(path);
            var directoryName = Path.GetDirectoryName(path);

            var folderName = Path.GetFileName(directoryName);
            // Only "net4…" folders qualify, so a folder such as "net8.0-windows" is left in the
            // path.
            if (folderName.StartsWith(TargetFramework_NET4))
            {
                Message.WriteLine($"{nameof(RemoveTargetFramework)}: {folderName}/{filename}");
                // Only the single immediate parent folder is dropped; the file name is kept.
                path = Path.Combine(Path.GetDirectoryName(directoryName), filename);
            }

            return path;
        }
        internal static string RemoveVersion(string path)
        {
            var filename = Path.GetFileName(path);
            var directoryName = Path.GetDirectoryName(path);

            var folderName = Path.GetFileName(directoryName);
            // Any name that int.TryParse accepts counts, such as "2024"; names like "v2024" or
            // "2024.1" do not.
            if (IsInt(folderName))
            {
                Message.WriteLine($"{nameof(RemoveVersion)}: {folderName}/{filename}");
                path = Path.Combine(Path.GetDirectoryName(directoryName), filename);
            }

            return path;
        }
        private static bool IsInt(string text) => int.TryParse(text, out _);
        /// <summary>
        /// True only when the text parses and equals value exactly.
        /// </summary>
        private static bool IsInt(string text, int value) => int.TryParse(text, out var result) && (result == value);

        ///<inheritdoc cref = "AssemblyNameExtension.GetAssemblySimilar(string, bool)"/>
        public static string GetAssemblySimilar(string baseFile, string folder, bool forceToDeleteSimilar)
        {
            Message.WriteLine($"{nameof(GetAssemblySimilar)}: {baseFile}/{folder}");

            // A candidate must be numeric, contain at least one file or subfolder, and equal
            // ProductVersion; the first match in GetDirectories order wins.
            var versionDirectory = Directory.GetDirectories(folder)
                .Where(e => IsInt(Path.GetFileName(e)))
                .Where(e => Directory.GetFiles(e).Any() || Directory.GetDirectories(e).Any())
                .Where(e => IsInt(Path.GetFileName(e), ProductVersionUtils.ProductVersion))
                .FirstOrDefault();

            if (versionDirectory is string subDirectory)
            {
                Message.WriteLine($"{nameof(GetAssemblySimilar)}: {subDirectory}", Message.MessageLevel.ShowMessage);
                // The recursive lookup runs inside the version folder and can come back here if
                // that folder has no matching dll.
                return AssemblyNameExtension.GetAssemblySimilar(Path.Combine(subDirectory, baseFile), forceToDeleteSimilar);
            }
            // Used when no folder matches the product version.
            return GetAssemblySimilar_Version(baseFile, folder, forceToDeleteSimilar);
        }
        private static string GetAssemblySimilar_Version(string baseFile, string folder, bool forceToDeleteSimilar)
        {
            var directories = Directory.GetDirectories(folder, "net*");

            var currentVersion = GetTargetFramework();

            // Only folders holding files directly are kept. Sorting on a bool puts true first and
            // leaves the rest in their original order, so with current framework "net8",
            // "net8.0-windows" comes before "net48".
            var selection = directories
                .Where(e => StartWithNET(Path.GetFileName(e)))
                .Where(e => Directory.GetFiles(e).Any())
                .OrderByDescending(e => Path.GetFileName(e).StartsWith(currentVersion))
                .ToList();

            Message.WriteLine($"{nameof(GetAssemblySimilar_Version)}: .NET={currentVersion}", Message.MessageLevel.ShowMessage);
            foreach (var item in selection)
            {
                Message.WriteLine($"{nameof(GetAssemblySimilar_Version)}: {Path.GetFileName(item)}", Message.MessageLevel.ShowMessage);
            }

            // The loop returns on its first item, so only the top candidate is tried; the others
            // are only logged above.
            foreach (var directory in selection)
            {
                var name = Path.GetFileName(directory);
                Message.WriteLine($"{nameof(GetAssemblySimilar_Version)}: {name}/{baseFile}", Message.MessageLevel.ShowMessage);
                return AssemblyNameExtension.GetAssemblySimilar(Path.Combine(directory, baseFile), forceToDeleteSimilar);
            }

            // Null when no framework folder contains files.
            return null;
        }
    }
}
