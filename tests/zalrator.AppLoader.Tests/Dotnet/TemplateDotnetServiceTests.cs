using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Dotnet
{
    /// <summary>
    /// The local template package. Mono reads the user's profile (HOME) once at start-up, so the
    /// package is laid in the real "~/.templateengine/&lt;id&gt;" folder, which the tests need
    /// absent and remove when done.
    /// </summary>
    [Collection("Dotnet")]
    public class TemplateDotnetServiceTests : IDisposable
    {
        private readonly DotnetFixture _fixture;
        private readonly string _folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), TemplateDotnetService.sa, NugetPackage.DotnetTemplatePackageId);
        private readonly TemplateDotnetService _service = new TemplateDotnetService();

        public TemplateDotnetServiceTests(DotnetFixture fixture)
        {
            _fixture = fixture;
            Assert.False(Directory.Exists(_folder), _folder + " exists already");
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void Check_ReadsTheLocalPackageAndItsVersion()
        {
            Assert.False(_service.Check());
            Assert.Null(_service.GetPackageInstalledVersion());

            DotnetFixture.Pack(_folder, "1.2.3");

            Assert.True(_service.Check());
            Assert.Equal("1.2.3", _service.GetPackageInstalledVersion());
        }

        [Fact]
        public void Check_ForcedRunsThePackageScriptsAndRemovesTheExtraction()
        {
            var marks = _fixture.NewFolder("marks");
            DotnetFixture.Pack(_folder, "1.0.0",
                "tools/install.cmd", $"mkdir \"{marks}/installed\"\r\n",
                "tools/uninstall.cmd", $"mkdir \"{marks}/uninstalled\"\r\n");

            Assert.True(_service.Check(forceToInstall: true));
            Assert.True(Directory.Exists(Path.Combine(marks, "installed")));
            Assert.False(Directory.Exists(Path.Combine(marks, "uninstalled")));

            Assert.True(_service.Check(forceToUninstall: true));
            Assert.True(Directory.Exists(Path.Combine(marks, "uninstalled")));
            Assert.Equal(new[] { Path.Combine(_folder, NugetPackage.DotnetTemplatePackageId + ".1.0.0.nupkg") }, Directory.GetFileSystemEntries(_folder));
        }

        [Fact]
        public async Task InstallTemplateDotnet_InstallsAMissingPackageAndUninstallRemovesIt()
        {
            // A local feed only (nuget.config in the working folder), so no request leaves here.
            var work = _fixture.NewFolder("feed");
            DotnetFixture.Pack(Path.Combine(work, "packages"), "2.0.0");
            File.WriteAllText(Path.Combine(work, "nuget.config"), "<configuration><packageSources><clear /><add key=\"local\" value=\"packages\" /></packageSources></configuration>");
            var installed = Path.Combine(_fixture.Root, "cli", ".templateengine", "packages", NugetPackage.DotnetTemplatePackageId + ".2.0.0.nupkg");

            using (new CurrentDirectory(work))
            {
                await TemplateDotnetService.InstallTemplateDotnet();
                Assert.True(File.Exists(installed));

                _service.Uninstall();
                Assert.False(File.Exists(installed));
            }
        }
    }
}
