/*
 * Tests the list of applications saved by CommandFileService. An old Commands.json beside the
 * assembly is taken into the list when the list is empty, and a list written with Update reads
 * back the same in a separate process. The test saves the list found at start and writes it back
 * in finally, and it deletes Commands.json, because that file sits next to the assembly and is
 * shared by every run.
 */
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using Xunit;
using zalrator.AppLoader.Services;
using zalrator.IO.FileSetting;

namespace zalrator.AppLoader.Tests.Loading
{
    public class ApplicationsFileTests : LoadingFixture
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(CommandFileService).Assembly.Location);

        /// <summary>
        /// The list as the program reads it on its next start, in a mono process of its own.
        /// </summary>
        private string[] ReadInNewProcess()
        {
            // The reader program loads the list and prints each entry as
            // Name|Path|IsExpanded|IsEnabled, one entry per line.
            var reader = SampleAddIn.Compile(Path.Combine(Dir, "Reader.exe"),
                "class Reader { static void Main() { foreach (var a in new zalrator.AppLoader.Services.CommandFileService().Load().Applications) System.Console.WriteLine(a.Name + \"|\" + a.Path + \"|\" + a.IsExpanded + \"|\" + a.IsEnabled); } }",
                typeof(CommandFileService).Assembly.Location);
            SampleAddIn.Run(reader, "", null, out var output, typeof(CommandFileService), typeof(FileSettingDocument<>), typeof(JsonConvert));
            // Only lines containing "|" are kept, dropping any other output of the process.
            return output.Split('\n').Where(e => e.Contains("|")).ToArray();
        }

        [Fact]
        public void CommandsJsonIsMigratedOnce_AndTheListWrittenOnCloseReadsBackInANewProcess()
        {
            var service = new CommandFileService();
            var before = service.Load().Applications;
            var commands = Path.Combine(Bin, "Commands.json");
            try
            {
                // The list is emptied first so the next Load takes its entries from Commands.json.
                service.Update(new ApplicationJsonData[0]);
                File.WriteAllText(commands, "{ \"Commands\": [ { \"Name\": \"Old.dll\", \"Path\": \"/old/Old.dll\", \"IsExpanded\": true } ] }");
                Assert.Equal("Old.dll", Assert.Single(new CommandFileService().Load().Applications).Name);

                new CommandFileService().Update(new[] { new ApplicationJsonData { Name = "Sample.dll", Path = "/x/Sample.dll", IsEnabled = false } });

                // Sample.dll reads back with IsExpanded false by default and IsEnabled false as
                // set. Old.dll is gone even though Commands.json still exists, so the migration
                // did not repeat.
                Assert.Equal(new[] { "Sample.dll|/x/Sample.dll|False|False" }, ReadInNewProcess());
            }
            finally
            {
                File.Delete(commands);
                service.Update(before);
            }
        }
    }
}
