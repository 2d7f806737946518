/*
 * Keeps a dotnet template package installed and runs the script files shipped inside it.
 * InstallTemplateDotnet installs through DotnetSdkService when no local package file is found, or
 * when NugetPackageMetadataService reports a higher version than the one in the local file name.
 * When forced, Check unpacks the listed package file next to itself and runs the matching install
 * or uninstall scripts from the top extracted folder. It then deletes that folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// TemplateDotnetService
    /// </summary>
    public partial class TemplateDotnetService
    {
        private static string PackageId => NugetPackage.DotnetTemplatePackageId;
        private static string InstallFilter => Template.Tools.Install;
        private static string UninstallFilter => NugetPackage.Uninstall;

        /// <summary>
        /// Install zalrator.DotnetTemplate
        /// </summary>
        public static Task InstallTemplateDotnet()
        {
            return Task.Run(async () =>
            {
                await Task.Delay(0);
                var templateDotnetService = new TemplateDotnetService();
                // Check only reports whether a package file is present locally; a missing package
                // and a newer published version both lead to the same Install call.
                if (!templateDotnetService.Check())
                {
                    templateDotnetService.Install();
                }
                else if (templateDotnetService.CheckLocalAndLast())
                {
                    templateDotnetService.Install();
                }
            });
        }

        /// <summary>
        /// Install DotNetNewInstall.zalrator.DotnetTemplate
        /// </summary>
        public string Install(bool forceToInstall = false)
        {
            var cmd = dotnetSdkService.Install(PackageId);
            // The scripts run after the SDK install, from whatever package file LocationPackage
            // finds at that point, and only when forceToInstall is true.
            this.Check(forceToInstall);
            return cmd;
        }

        /// <summary>
        /// Uninstall DotNetNewInstall.zalrator.DotnetTemplate
        /// </summary>
        public string Uninstall(bool forceToUninstall = false)
        {
            // The uninstall scripts are extracted from the local package before the SDK uninstall
            // is requested.
            this.Check(false, forceToUninstall);
            return dotnetSdkService.Uninstall(PackageId);
        }

        private string LocationFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), TemplateEngineFolder, "packages");
        }

        /// <summary>
        /// Location of the last *.nupkg of the package
        /// </summary>
        private string LocationPackage(string packageId)
        {
            var folder = LocationFolder();
            if (Directory.Exists(folder))
                return Directory.EnumerateFiles(folder, packageId + NugetPackage.Extension).LastOrDefault();
            return null;
        }

        /// <summary>
        /// This need to be upper, to be a new version
        /// </summary>
        public bool CheckLocalAndLast()
        {
            var upperVersion = nugetPackageMetadataService.GetUpperVersion(PackageId);

            var localVersion = GetPackageInstalledVersion();
            try
            {
                // For example, 1.3.0 against 1.2.5 gives true. A null local version when nothing
                // is installed, or any text Version cannot parse, throws, is caught and gives
                // false.
                return (new Version(upperVersion) > new Version(localVersion));
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Get version of PackageInstalled, null if not installed
        /// </summary>
        public string GetPackageInstalledVersion()
        {
            var location = LocationPackage(PackageId);
            if (location != null)
            {
                // With PackageId Id and the file Id.1.2.3.nupkg, dropping the extension, removing
                // Id and trimming the dots leaves 1.2.3.
                return Path.GetFileNameWithoutExtension(location)
                    .Replace(PackageId, string.Empty)
                    .Trim('.');
            }
            return null;
        }

        /// <summary>
        /// Check if is installed, if it has it can force install or uninstall
        /// </summary>
        public bool Check(bool forceToInstall = false, bool forceToUninstall = false)
        {
            var location = LocationPackage(PackageId);
            if (location != null)
            {
                // Both flags may be set; the install scripts then run before the uninstall
                // scripts, each from a fresh extraction.
                if (forceToInstall)
                    Action(location, TemplateDotnetService.CmdInstall);

                if (forceToUninstall)
                    Action(location, TemplateDotnetService.CmdUninstall);

                return true;
            }
            return false;
        }

        private void Action(string location, Action<string> action)
        {
            // The package is unpacked into a folder beside it named after the file, and that
            // folder is removed recursively once the action returns.
            var folder = ExtractFileNoOverwrite(location);
            if (action != null)
                action(folder);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static void CmdInstall(string folder)
        {
            // Only the files that match the filter in the top extracted folder are run, one after
            // another, and their output is discarded.
            foreach (var item in Directory.EnumerateFiles(folder, InstallFilter))
            {
                RunCmd(item);
            }
        }

        private static void CmdUninstall(string folder)
        {
            foreach (var item in Directory.EnumerateFiles(folder, UninstallFilter))
            {
                RunCmd(item);
            }
        }

        private static string RunCmd(string file)
        {
            // The run happens inside a CurrentDirectory scope for the script's own folder, and the
            // using block disposes that scope even if Run throws.
            using (new CurrentDirectory(Path.GetDirectoryName(file)))
            {
                return new CmdService().Run(CmdPrefix + file, false);
            }
        }

        private string ExtractFileNoOverwrite(string location)
        {
            // The target is the package path without its extension, so packages\Id.1.2.3.nupkg
            // unpacks into packages\Id.1.2.3, overwriting existing files.
            string fileName = Path.GetFileNameWithoutExtension(location);
            string folderName = Path.Combine(Path.GetDirectoryName(location), fileName);
            this.ExtractFile(location, folderName);
            return folderName;
        }

        private void ExtractFile(string fileName, string folderName, bool overwrite = true)
        {
            if (!overwrite)
            {
                ZipFile.ExtractToDirectory(fileName, folderName);
                return;
            }
            // The trailing separator makes the prefix test exact, so a root of C:\pkg does not
            // accept an entry that resolves to C:\pkg2\file.
            var rootFolder = Path.GetFullPath(folderName);
            if (!rootFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                rootFolder += Path.DirectorySeparatorChar;
            using (ZipArchive archive = ZipFile.OpenRead(fileName))
            {
                foreach (var entry in archive.Entries)
                {
                    var newFileName = Path.GetFullPath(Path.Combine(folderName, entry.FullName));
                    // An entry such as ../x resolves outside the root and stops extraction with an
                    // IOException, and the entries already written stay in place.
                    if (!newFileName.StartsWith(rootFolder, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Extracting zip entry would have resulted in a file outside the specified destination directory.");
                    var newFolder = Path.GetDirectoryName(newFileName);

                    if (!Directory.Exists(newFolder) && !string.IsNullOrEmpty(newFolder))
                    {
                        Directory.CreateDirectory(newFolder);
                    }

                    // An entry with an empty Name is a folder entry, so only its directory is
                    // created.
                    if (entry.Name != string.Empty)
                        entry.ExtractToFile(newFileName, true);
                }
            }
        }

        private DotnetSdkService dotnetSdkService = new DotnetSdkService();
        private NugetPackageMetadataService nugetPackageMetadataService = new NugetPackageMetadataService();
    }
}
