/*
 * Tests DotnetService.IsBuilding against a live process and CmdService.RunAsync against a command
 * that floods standard error. Both need real processes, and DotnetFixture supplies the folders.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Dotnet
{
    [Collection("Dotnet")]
    public class DotnetServiceTests
    {
        private readonly DotnetFixture _fixture;

        public DotnetServiceTests(DotnetFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void IsBuilding_SeesARunningDotnetBuild()
        {
            // A process named dotnet whose command line reads "dotnet ... build", as dotnet build's.
            var dotnet = Path.Combine(_fixture.NewFolder("bin"), "dotnet");
            // A copy of /bin/sh named dotnet runs "sleep 30; :" with "build" last on its command
            // line; with -c, that extra word becomes $0 and the script ignores it.
            File.Copy("/bin/sh", dotnet);
            using (var process = Process.Start(new ProcessStartInfo(dotnet, "-c \"sleep 30; :\" build") { UseShellExecute = false }))
            {
                try
                {
                    // SpinUntil polls IsBuilding for up to five seconds; the process is killed in
                    // finally because it would otherwise live thirty.
                    Assert.True(SpinWait.SpinUntil(DotnetService.IsBuilding, 5000));
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void CmdRun_EndsWhenTheCommandWritesMuchToStandardError()
        {
            // 200,000 characters on standard error would fill a pipe nobody reads. The run must
            // finish within 30 seconds and return only standard output, with "\r\n" line endings.
            var run = new CmdService().RunAsync("python3 -c \"import sys; sys.stderr.write('e' * 200000); print('done')\"");

            Assert.True(run.Wait(30000));
            Assert.Equal("done\r\n", run.Result);
        }
    }
}
