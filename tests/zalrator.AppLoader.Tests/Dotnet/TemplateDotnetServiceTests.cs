using System.IO;
using Xunit;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Tests.Loading;

namespace zalrator.AppLoader.Tests.Dotnet
{
    /// <summary>
    /// The template package, installed by the add-in's own start from a local feed. Mono reads the
    /// user's profile once at start-up, so the service runs in a mono process of its own whose
    /// profile and dotnet CLI home are one temporary home; the real ~/.templateengine stays untouched.
    /// </summary>
    [Collection("Dotnet")]
    public class TemplateDotnetServiceTests
    {
        private const string Program = @"
using System.IO; using zalrator.AppLoader.Services;
class Template
{
    static void Main(string[] a)
    {
        Directory.SetCurrentDirectory(a[0]);
        var service = new TemplateDotnetService();
        Show(service, a[1]);
        TemplateDotnetService.InstallTemplateDotnet().Wait();
        Show(service, a[1]);
        service.Install(true);
        Show(service, a[1]);
        service.Uninstall(true);
        Show(service, a[1]);
    }
    static void Show(TemplateDotnetService service, string marks)
    {
        System.Console.WriteLine(service.Check() + "" "" + service.GetPackageInstalledVersion() + "" ""
            + Directory.Exists(Path.Combine(marks, ""installed"")) + "" "" + Directory.Exists(Path.Combine(marks, ""uninstalled"")));
    }
}";

        private readonly DotnetFixture _fixture;

        public TemplateDotnetServiceTests(DotnetFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void InstallTemplateDotnet_InAFreshHome_IsFoundWithItsVersion_AndForcedInstallAndUninstallRunItsScripts()
        {
            // A local feed only (nuget.config in the working folder), so no request leaves here.
            var work = _fixture.NewFolder("feed");
            var marks = _fixture.NewFolder("marks");
            var home = _fixture.NewFolder("home");
            DotnetFixture.Pack(Path.Combine(work, "packages"), "2.0.0",
                "tools/install.cmd", $"mkdir \"{marks}/installed\"\r\n",
                "tools/uninstall.cmd", $"mkdir \"{marks}/uninstalled\"\r\n");
            File.WriteAllText(Path.Combine(work, "nuget.config"), "<configuration><packageSources><clear /><add key=\"local\" value=\"packages\" /></packageSources></configuration>");
            var program = SampleAddIn.Compile(Path.Combine(_fixture.Root, "program", "Template.exe"), Program, typeof(TemplateDotnetService).Assembly.Location);

            SampleAddIn.Run(program, $"\"{work}\" \"{marks}\"", home, out var output, typeof(TemplateDotnetService));

            Assert.Equal(new[] { "False  False False", "True 2.0.0 False False", "True 2.0.0 True False", "False  True True" },
                output.TrimEnd().Split('\n'));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(home, TemplateDotnetService.TemplateEngineFolder, "packages")));
        }
    }
}
