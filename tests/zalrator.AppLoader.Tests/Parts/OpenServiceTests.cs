/*
 * Checks `OpenService`'s folder clearing and its search for a solution file above a built dll, in
 * a per-instance temp root. `Write` creates each empty file with its folders, and `Dispose`
 * deletes the root with everything under it.
 */
using System;
using System.IO;
using zalrator.AppLoader.Services;
using Xunit;

namespace zalrator.AppLoader.Tests.Parts
{
    /// <summary>
    /// OpenService's folder clearing and solution search (its Open* calls start a shell, so they
    /// are not run).
    /// </summary>
    public class OpenServiceTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "t12-open-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Joins the parts under the root, creates the parent folders and writes an empty file,
        /// returning its full path.
        /// </summary>
        private string Write(params string[] parts)
        {
            var file = Path.Combine(root, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            return file;
        }

        [Fact]
        public void ClearsObjBesideBinOrTheFolderContents()
        {
            // The dll sits in `bin`, beside `obj`, `objRelease` and a source file.
            var dll = Write("App", "bin", "App.dll");
            Write("App", "obj", "sub", "App.cache");
            Write("App", "objRelease", "App.cache");
            var source = Write("App", "Command.cs");

            new OpenService().ClearFolderAndTargetFramework(dll);
            // Only `bin` is left, so both `obj` and `objRelease` are removed, subfolders included.
            // The dll and the source file stay.
            Assert.Equal(new[] { Path.Combine(root, "App", "bin") }, Directory.GetDirectories(Path.Combine(root, "App")));
            Assert.True(File.Exists(dll) && File.Exists(source));

            var other = Write("Other", "Other.dll");
            Write("Other", "sub", "Other.pdb");
            // A dll outside any `bin` folder gets its whole folder emptied, itself and subfolders
            // included, while the folder is kept.
            new OpenService().ClearFolderAndTargetFramework(other);
            Assert.True(Directory.Exists(Path.Combine(root, "Other")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(root, "Other")));
        }

        [Fact]
        public void FindsSolutionUpToFiveLevelsAbove()
        {
            // The dll's folder is `L5`, so `L0` is five levels above it and the root six.
            var dll = Write("L0", "L1", "L2", "L3", "L4", "L5", "App.dll");
            Write("App.sln");
            // `App.sln` in the root, six levels up, is out of reach.
            Assert.False(new OpenService().IsExistsSolution(dll));

            Write("L0", "App.slnx");
            // An `.slnx` file in `L0`, five levels up, is found.
            Assert.True(new OpenService().IsExistsSolution(dll));
        }
    }
}
