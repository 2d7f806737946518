/*
 * Tests SolutionDotnetService on the one solution template installed for these tests. GetList
 * finds it, Decode turns its options into typed DotNetOptionsModel values with defaults, and
 * DecodeLine parses one option's help text. Create and CreateOptions generate a project whose
 * .csproj shows the chosen values. Each creation test writes into its own folder from
 * DotnetFixture.NewFolder.
 */
using System.IO;
using System.Linq;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Dotnet
{
    /// <summary>
    /// The calls CreateSolutionViewModel and OptionsViewModel make, on the stand-in template.
    /// </summary>
    [Collection("Dotnet")]
    public class SolutionDotnetServiceTests
    {
        private readonly DotnetFixture _fixture;
        private readonly SolutionDotnetService _service = new SolutionDotnetService();

        public SolutionDotnetServiceTests(DotnetFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void GetList_FindsTheStandInTemplateOnly()
        {
            var model = Assert.Single(_service.GetList());

            Assert.Equal("Revit add-in solution (stand-in)", model.Name);
            Assert.Equal("zalrator.zalrator.Solution.Revit.Resources", model.Solution);
        }

        [Fact]
        public void Decode_GivesTheOptionsTypedWithTheirDefaults()
        {
            var options = _service.Decode(_service.GetList().First());

            // Each option is rendered as name, type and default, in template order: company and
            // authors as String, --console Boolean True, --year Int32 2024 and --scale Double 0.5.
            Assert.Equal(
                new[] { $"{Constant.CompanyPropertyName} String Company", $"{Constant.AuthorsPropertyName} String Authors", "--console Boolean True", "--year Int32 2024", "--scale Double 0.5" },
                options.Select(o => $"{o.Name} {o.Type.Name} {o.Value}"));
        }

        [Fact]
        public void DecodeLine_ReadsALowerCaseTrue_AndADescriptionOfSeveralWords()
        {
            // The help block gives short and long names, a description of several words, then Type
            // and Default lines. Name keeps the long form, "bool" becomes Boolean and the
            // lower-case "true" becomes True.
            var option = Assert.Single(_service.DecodeLine("  -co, --console   Adds a console\r\n    Type: bool\r\n    Default: true\r\n"));

            Assert.Equal("--console Adds a console True", $"{option.Name} {option.Description} {option.Value}");
            // An option with no value prints as its name, a colon and an empty quoted string.
            Assert.Equal("--name : \"\"", new DotNetOptionsModel<string>() { Name = "--name" }.ToString());
        }

        [Fact]
        public void Create_MakesTheProjectInLocationSlashName()
        {
            var location = _fixture.NewFolder("create");

            // The project goes into location/MyAddIn, and the returned text reports "created
            // successfully".
            var result = _service.Create(_service.GetList().First(), location, "MyAddIn", "My Company", "Me");

            var project = File.ReadAllText(Path.Combine(location, "MyAddIn", "MyAddIn.csproj"));
            Assert.Contains("created successfully", result);
            Assert.Contains("<Company>My Company</Company>", project);
            Assert.Contains("<Authors>Me</Authors>", project);
        }

        [Fact]
        public void CreateOptions_MakesTheProjectWithTheOptionsSet()
        {
            var location = _fixture.NewFolder("options");
            var model = _service.GetList().First();
            var options = _service.Decode(model);
            // The decoded options are passed on as flat name and value pairs, for example "--year"
            // then 2030. Authors keeps its default, so it shows as "Authors".
            options.First(o => o.Name == Constant.CompanyPropertyName).Value = "My Company";
            options.First(o => o.Name == "--year").Value = 2030;
            options.First(o => o.Name == "--scale").Value = 0.25;

            _service.CreateOptions(model, location, "Options", options.SelectMany(o => new[] { o.Name, o.Value }).ToArray());

            var project = File.ReadAllText(Path.Combine(location, "Options", "Options.csproj"));
            Assert.Contains("<Company>My Company</Company>", project);
            Assert.Contains("<Authors>Authors</Authors>", project);
            // Year and scale both end up in the Product element, so 2030 and 0.25 appear there.
            Assert.Contains("<Product>2030 0.25</Product>", project);
        }
    }
}
