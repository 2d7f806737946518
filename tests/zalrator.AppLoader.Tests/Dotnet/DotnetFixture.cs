using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Dotnet
{
    /// <summary>
    /// The dotnet CLI with its own home (DOTNET_CLI_HOME, so ~/.templateengine stays untouched) and
    /// the stand-in template (stubs/templates/RevitSolution) installed; stubs/ must be on PATH.
    /// </summary>
    [CollectionDefinition("Dotnet")]
    public class DotnetFixture : ICollectionFixture<DotnetFixture>, IDisposable
    {
        private readonly string _cliHome = Environment.GetEnvironmentVariable("DOTNET_CLI_HOME");

        /// <summary>Temporary folder of this run; the CLI's home is its "cli" folder.</summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "apploader-dotnet-" + Guid.NewGuid().ToString("N"));

        /// <summary>The stubs folder, found by the cmd.exe stand-in on PATH.</summary>
        public static string Stubs { get; } = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator)
            .First(d => File.Exists(Path.Combine(d, "cmd.exe")));

        public DotnetFixture()
        {
            Directory.CreateDirectory(Path.Combine(Root, "cli"));
            Environment.SetEnvironmentVariable("DOTNET_CLI_HOME", Path.Combine(Root, "cli"));
            Environment.SetEnvironmentVariable("DOTNET_NOLOGO", "1");
            new DotnetSdkService().Install(Path.Combine(Stubs, "templates", "RevitSolution"));
        }

        /// <summary>A new empty folder under Root.</summary>
        public string NewFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        /// <summary>
        /// Lays down "&lt;id&gt;.&lt;version&gt;.nupkg" in <paramref name="folder"/>: a template package
        /// holding the stand-in template and the given files.
        /// </summary>
        public static string Pack(string folder, string version, params string[] nameAndText)
        {
            var id = NugetPackage.DotnetTemplatePackageId;
            var path = Path.Combine(Directory.CreateDirectory(folder).FullName, $"{id}.{version}.nupkg");
            var template = Path.Combine(Stubs, "templates", "RevitSolution");
            var files = Directory.GetFiles(template, "*", SearchOption.AllDirectories)
                .SelectMany(f => new[] { "content/RevitSolution/" + f.Substring(template.Length + 1), File.ReadAllText(f) })
                .Concat(new[] { id + ".nuspec", $"<package><metadata><id>{id}</id><version>{version}</version><authors>t</authors><description>t</description><packageTypes><packageType name=\"Template\" /></packageTypes></metadata></package>" })
                .Concat(nameAndText).ToArray();
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                for (int i = 0; i < files.Length; i += 2)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(files[i]).Open()))
                        writer.Write(files[i + 1]);
                }
            }
            return path;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DOTNET_CLI_HOME", _cliHome);
            Directory.Delete(Root, true);
        }
    }
}
