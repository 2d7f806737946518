using System;
using System.IO;
using System.Reflection;
using Xunit;
using Loader = zalrator.AppLoader.App;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 1. Under Mono the loader's module discovery (Assembly.GetTypes) stops at the WPF types,
    /// so its module start and stop can't run here; what the constructor does before it is tested.
    /// </summary>
    public class LoaderTests
    {
        [Fact]
        public void Loader_ResetsAnExistingLog_AndLogsOnlyWhileTheFileExists()
        {
            var path = Loader.Logger.FilePath;
            File.WriteAllLines(path, new[] { "old 1", "old 2", "old 3" });
            try
            {
                try
                {
                    new Loader();
                }
                catch (ReflectionTypeLoadException)
                {
                    // Mono: the WPF types of the assembly can't load.
                }
                // Reset: the old lines are gone, the header and the loader's line are written.
                Assert.Equal(2, File.ReadAllLines(path).Length);
                Assert.DoesNotContain("old", File.ReadAllText(path));

                Loader.Logger.WriteLine(new Exception("x"));
                Assert.Equal(3, File.ReadAllLines(path).Length);

                File.Delete(path);
                Loader.Logger.WriteLine("type", "text");
                Loader.Logger.Initialize();
                Assert.False(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
