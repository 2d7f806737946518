/*
 * Builds a small console program that registers a handler with UnhandledExceptionService, can
 * dispose the service, and then throws from a new thread. Running it twice shows that the handler
 * gets the exception while the service lives and not after Dispose. Each run is its own process
 * because an unhandled thread exception ends the process, which is also why both runs must exit
 * non-zero.
 */
using System;
using System.IO;
using Xunit;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Tests.Loading;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 16. App's handler names MessageView (WPF) and Mono's Dispatcher raises nothing, so the
    /// AppDomain route is checked in a mono process that dies of an error thrown on a thread.
    /// </summary>
    public class UnhandledErrorTests
    {
        [Fact]
        public void AnErrorOnAThread_ReachesTheHandler_UntilTheServiceIsDisposed()
        {
            var dir = Path.Combine(Path.GetTempPath(), "t16-" + Guid.NewGuid().ToString("N"));
            // The compiled program appends the exception text to the file named by its first
            // argument; any second argument makes it call Dispose before the thread starts.
            var program = SampleAddIn.Compile(Path.Combine(dir, "Crash.exe"),
                "class Crash { static void Main(string[] a) { var s = new zalrator.AppLoader.Services.UnhandledExceptionService(null).Add(o => System.IO.File.AppendAllText(a[0], o.ToString()));"
                + " if (a.Length > 1) s.Dispose(); var t = new System.Threading.Thread(() => { throw new System.InvalidOperationException(\"T16 boom\"); }); t.Start(); t.Join(); } }",
                typeof(UnhandledExceptionService).Assembly.Location, "WindowsBase.dll");
            Func<string, int> run = args => SampleAddIn.Run(program, args, null, out _, typeof(UnhandledExceptionService));
            try
            {
                var live = Path.Combine(dir, "live.txt");
                var disposed = Path.Combine(dir, "disposed.txt");

                // The path is quoted so that a temp folder containing spaces stays one argument.
                Assert.NotEqual(0, run("\"" + live + "\""));
                Assert.Contains("System.InvalidOperationException: T16 boom", File.ReadAllText(live));

                Assert.NotEqual(0, run("\"" + disposed + "\" dispose"));
                // After Dispose the handler does not run, so the file is never created even though
                // the process still dies.
                Assert.False(File.Exists(disposed));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
