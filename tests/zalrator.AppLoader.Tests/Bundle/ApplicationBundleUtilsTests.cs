/*
 * Tests how GetBundleName reads bundle file names and how DownloadAsync installs local .bundle.zip
 * files. Each test instance gets its own temp root and points XDG_CONFIG_HOME inside it, so the
 * current user's plug-in folder lands there. Console.Out is captured for the extraction log, and
 * Dispose restores both and deletes the root. Within caps every DownloadAsync at ten seconds.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using zalrator.AppLoader.Services.Bundle;
using Xunit;

namespace zalrator.AppLoader.Tests.Bundle
{
    /// <summary>
    /// Bundle names and installing .bundle.zip files made here. Under Mono the current user's
    /// folder (ApplicationData) follows XDG_CONFIG_HOME, pointed at a temp folder; the all-users
    /// folder (CommonApplicationData) is fixed to /usr/share, so that case links
    /// /usr/share/Autodesk to a temp folder for its run.
    /// </summary>
    public class ApplicationBundleUtilsTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "t10-bundle-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is saved so Dispose can put it back; if the variable was unset, restoring null
        /// removes it again.
        /// </summary>
        private readonly string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        public ApplicationBundleUtilsTests()
        {
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
            // The synchronized wrapper puts every write through one lock, since output can come
            // from the download task while the test reads it.
            Console.SetOut(TextWriter.Synchronized(output));
        }

        public void Dispose()
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// libc's symlink and unlink return 0 on success; they place a temporary link at the fixed
        /// all-users folder.
        /// </summary>
        [DllImport("libc")]
        private static extern int symlink(string target, string link);

        [DllImport("libc")]
        private static extern int unlink(string link);

        /// <summary>
        /// Each entry holds its own name as text, so entry "Contents/App.dll" contains
        /// "Contents/App.dll", and an extracted file can be checked for both its place and its
        /// content.
        /// </summary>
        private string Zip(string name, params string[] entries)
        {
            var file = Path.Combine(root, name);
            using (var archive = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                        writer.Write(entry);
                }
            }
            return file;
        }

        /// <summary>
        /// Fails the test unless the task finishes first within ten seconds, so a DownloadAsync
        /// that never completes cannot hang the run; otherwise returns its result.
        /// </summary>
        private static async Task<bool> Within(Task<bool> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(10000)));
            return task.Result;
        }

        /// <summary>
        /// "App-1.2.3" splits name from version at the dash and "App.2.0" at the dot after the
        /// name. A version-like folder supplies the version when the file has none, while a folder
        /// like "lib" gives null. A name without ".bundle.zip" gives an empty name and a null
        /// version.
        /// </summary>
        [Theory]
        [InlineData("/in/App-1.2.3.bundle.zip", "App", "1.2.3")]
        [InlineData("/in/App.2.0.bundle.zip", "App", "2.0")]
        [InlineData("/in/2.1/App.bundle.zip", "App", "2.1")]
        [InlineData("/in/lib/App.bundle.zip", "App", null)]
        [InlineData("/in/App.zip", "", null)]
        [InlineData("/in/Appbundle.zip", "", null)]
        public void GetBundleNameGivesNameAndVersionOrEmpty(string url, string name, string version)
        {
            Assert.Equal(name, ApplicationBundleUtils.GetBundleName(url, out var bundleVersion));
            Assert.Equal(version, bundleVersion);
        }

        [Fact]
        public async Task DownloadAsyncInstallsIntoTheCurrentUserBundleFolder()
        {
            var zip = Zip("App-1.0.bundle.zip", "PackageContents.xml", "Contents/App.dll");

            Assert.True(await Within(ApplicationBundleUtils.DownloadAsync(zip)));

            // The folder is named App.bundle, without the "-1.0" version part of the zip's name.
            var bundle = Path.Combine(ApplicationPluginsUtils.CurrentUserApplicationPluginsFolder, "App.bundle");
            // This proves the current-user folder followed XDG_CONFIG_HOME into this test's root.
            Assert.StartsWith(root, bundle);
            Assert.Equal("Contents/App.dll", File.ReadAllText(Path.Combine(bundle, "Contents", "App.dll")));
            Assert.True(File.Exists(Path.Combine(bundle, "PackageContents.xml")));
            // DownloadAsync logs each entry as "Extracting: " followed by the entry name.
            Assert.Contains("Extracting: PackageContents.xml", output.ToString());
            Assert.Contains("Extracting: Contents/App.dll", output.ToString());
        }

        [Fact]
        public async Task DownloadAsyncCompletesFalseForBrokenOrMissingZip()
        {
            var broken = Path.Combine(root, "Broken.bundle.zip");
            File.WriteAllText(broken, "not a zip");

            // A corrupt archive, a missing .bundle.zip and a missing plain .zip all complete with
            // false rather than throwing, each within the time limit.
            Assert.False(await Within(ApplicationBundleUtils.DownloadAsync(broken)));
            Assert.False(await Within(ApplicationBundleUtils.DownloadAsync(Path.Combine(root, "Missing.bundle.zip"))));
            Assert.False(await Within(ApplicationBundleUtils.DownloadAsync(Path.Combine(root, "Missing.zip"))));
        }

        [Fact]
        public async Task DownloadAsyncInstallsWhereTheBundleExistsUnderAllUsers()
        {
            // This is the parent of the all-users ApplicationPlugins folder, the one the link
            // replaces.
            var autodesk = Path.GetDirectoryName(ApplicationPluginsUtils.AllUsersApplicationPluginsFolder);
            var common = Path.Combine(root, "common");
            Directory.CreateDirectory(Path.Combine(common, "ApplicationPlugins", "Shared.bundle"));
            // The link needs the path to be absent; if it exists, the test stops here rather than
            // touching a real folder.
            Assert.False(Directory.Exists(autodesk), autodesk + " exists");
            // From here on, the all-users ApplicationPlugins folder resolves to
            // common/ApplicationPlugins, where Shared.bundle already exists.
            Assert.Equal(0, symlink(common, autodesk));
            try
            {
                Assert.True(await Within(ApplicationBundleUtils.DownloadAsync(Zip("Shared.bundle.zip", "Contents/Shared.dll"))));
            }
            finally
            {
                // unlink removes only the link, never the temp folder it points at.
                unlink(autodesk);
            }

            // Because Shared.bundle already existed under all users, the file is installed there
            // and no copy appears in the current user's folder.
            Assert.True(File.Exists(Path.Combine(common, "ApplicationPlugins", "Shared.bundle", "Contents", "Shared.dll")));
            Assert.False(Directory.Exists(Path.Combine(ApplicationPluginsUtils.CurrentUserApplicationPluginsFolder, "Shared.bundle")));
        }
    }
}
