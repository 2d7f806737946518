/*
 * Rebuilds a loaded sample in place and checks how the watched service reacts. `UpdateUntil` from
 * the fixture waits until the given condition holds and reports whether it did. A good rebuild
 * shuts the old applications down, starts the new ones, raises `OnUpdateCommand` with the same
 * service and runs the new code. A half-written file only unloads the service until the next good
 * build. A last test unloads a shadow copy while its original is locked.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Loading
{
    public class ReloadTests : LoadingFixture
    {
        /// <summary>
        /// Creates `Sample.CommandA` from the service's current assembly and runs it without
        /// command data; the message it returns is the build label, so it shows which build is
        /// loaded.
        /// </summary>
        private static string Run(CommandService service)
        {
            var message = "";
            service.CreateInstance<IExternalCommand>("Sample.CommandA").Execute(null, ref message, new ElementSet());
            return message;
        }

        [Fact]
        public void ARebuildInTheOutputFolderReloads_RaisesOnUpdateCommand_AndTheNewCodeRuns()
        {
            // The output path has a version folder and a framework folder, and `OriginalPath`
            // keeps exactly the path that was loaded.
            var path = SampleAddIn.Build(Path.Combine(Dir, "bin", "2024", "net48", "Sample.dll"));
            var service = Load(path);
            Assert.Equal(path, service.OriginalPath);
            var model = service.GetApplicationModel();
            CommandService updated = null;
            Factory.OnUpdateCommand += s => updated = s;
            SampleAddIn.TakeLog();

            // The loaded add-in holds nothing open on its file.
            using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            SampleAddIn.Build(path, "v2");

            // The rebuild is picked up without any call from the test, so the test waits until the
            // update event has fired.
            Assert.True(UpdateUntil(() => updated != null));
            Assert.Same(service, updated);
            // All the old applications are shut down before any new one starts; `v2` in the
            // startup entries proves the new build was loaded.
            Assert.Equal("App.OnShutdown v1;Db.OnShutdown v1;App.OnStartup v2 T8;Db.OnStartup v2 T8;", SampleAddIn.TakeLog());
            Assert.Equal("v2", Run(service));
            // The model taken before the rebuild is updated in place: its second item now carries
            // the `v2` display name.
            Assert.Equal("Zeta Command v2", model.Items[1].DisplayName);
        }

        [Fact]
        public void ABrokenBuildLeavesTheServiceUnloaded_AndTheNextGoodBuildLoadsIt()
        {
            var path = SampleAddIn.Build(Path.Combine(Dir, "Sample.dll"));
            var service = Load(path);
            var updates = 0;
            Factory.OnUpdateCommand += s => updates++;
            SampleAddIn.TakeLog();

            // Overwrites the assembly with text, as a build that has only half written its output.
            File.WriteAllText(path, "half written");
            Assert.True(UpdateUntil(() => !service.HasAssemblyEnabled));
            Assert.Equal("App.OnShutdown v1;Db.OnShutdown v1;", SampleAddIn.TakeLog());
            // Unloading a broken build does not count as an update.
            Assert.Equal(0, updates);

            SampleAddIn.Build(path, "v3");
            // The next good build loads into the same service and raises exactly one update.
            Assert.True(UpdateUntil(() => updates == 1));
            Assert.Equal("v3", Run(service));
        }

        [Fact]
        public void ShadowCopyUnload_KeepsTheEditedCopyWhenTheOriginalIsLocked()
        {
            var original = Path.Combine(Dir, "Plugin", "Plugin.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(original));
            File.WriteAllText(original, "v1");
            // The original is backdated an hour, so the copy written after it is newer.
            File.SetLastWriteTime(original, DateTime.Now.AddHours(-1));
            var shadow = new ShadowCopyAssemblyService(original);
            var copy = shadow.ShadowCopyLoad();
            File.WriteAllText(copy, "edited");

            // `EnableShadowCopy` is static, so it is set only inside this `try`, and the `finally`
            // turns it off for the other tests.
            ShadowCopyAssemblyService.EnableShadowCopy = true;
            try
            {
                // Holds the original open with no sharing while `Unload` runs, so it cannot be
                // written to.
                using (File.Open(original, FileMode.Open, FileAccess.Read, FileShare.None))
                    shadow.Unload();
                // The edit made to the copy is still there after unloading.
                Assert.Equal("edited", File.ReadAllText(copy));
            }
            finally
            {
                ShadowCopyAssemblyService.EnableShadowCopy = false;
                // Deletes the folder two levels above the copy, which holds the shadow-copy
                // folder.
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(copy)), true);
            }
        }
    }
}
