/*
 * Places copies of one sample build under several names and folders with stepped write times. It
 * then asks `AssemblyNameExtension.GetAssemblySimilar` which file stands for `Sample.dll`. The
 * inline data gives the order of preference: a Revit version folder and then a framework folder
 * outweigh age, and otherwise the newest file named like the assembly wins. A second test checks
 * that companion files of older copies are deleted only when asked.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Loading
{
    public class SimilarFileTests : LoadingFixture
    {
        /// <summary>
        /// Puts a build of the sample at each name, the first oldest.
        /// </summary>
        private void Place(params string[] files)
        {
            // The build goes under `src`, a folder, so `Directory.GetFiles(Dir)` in the later test
            // does not see it.
            var build = SampleAddIn.Build(Path.Combine(Dir, "src", "Sample.dll"));
            for (int i = 0; i < files.Length; i++)
            {
                var file = Path.Combine(Dir, files[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.Copy(build, file);
                // Stamps file `i` `(i - n)` minutes back. With three names that is -3, -2 and -1
                // minutes, so the last name is the newest.
                File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(i - files.Length));
            }
        }

        [Theory]
        [InlineData("Sample.dll|Sample.Dev.dll", "Sample.Dev.dll")]
        [InlineData("Sample.Dev.dll|Sample.1.2.3.dll|Other.dll", "Sample.1.2.3.dll")]
        [InlineData("2024/Sample.dll|2023/Sample.dll|net48/Sample.dll", "2024/Sample.dll")]
        [InlineData("net48/Sample.dll|net8.0/Sample.dll|2023/Sample.dll", "net48/Sample.dll")]
        [InlineData("2024/net48/Sample.dll|2024/net8.0/Sample.dll", "2024/net48/Sample.dll")]
        [InlineData("2023/Sample.dll|Other.dll", null)]
        public void TheNewestBuildOfTheSameNameIsFound_ThenTheRevitVersionFolder_ThenTheFrameworkFolder(string files, string expected)
        {
            // Row 2 shows age at work: `Sample.1.2.3.dll` is newer than `Sample.Dev.dll`, and
            // `Other.dll`, though newest, does not share the name.
            Place(files.Split('|'));

            // Rows 3 to 5 show folder preference. `2024/` wins though it is the oldest, and within
            // `2024` the `net48` build beats the newer `net8.0` one; the last row, with only
            // `2023` and another name, finds nothing.
            var found = AssemblyNameExtension.GetAssemblySimilar(Path.Combine(Dir, "Sample.dll"));

            Assert.Equal(expected == null ? null : Path.Combine(Dir, expected), found);
        }

        [Fact]
        public void OnlyOlderCopiesLoseTheirCompanionFiles_AndOnlyWhenAsked()
        {
            // `Sample.1.0.0.dll` is two minutes old and `Sample.dll` one minute, so the versioned
            // copy is the older one.
            Place("Sample.1.0.0.dll", "Sample.dll");
            var companions = new[] { "Sample.1.0.0.pdb", "Sample.1.0.0.deps.json", "Sample.1.0.0.xml", "Sample.pdb" };
            foreach (var file in companions)
                File.WriteAllText(Path.Combine(Dir, file), "");

            // With `false` as the second argument nothing is deleted.
            AssemblyNameExtension.GetAssemblySimilar(Path.Combine(Dir, "Sample.dll"), false);
            Assert.All(companions, e => Assert.True(File.Exists(Path.Combine(Dir, e))));

            Assert.Equal(Path.Combine(Dir, "Sample.dll"), AssemblyNameExtension.GetAssemblySimilar(Path.Combine(Dir, "Sample.dll")));
            // By default the older copy's `.pdb`, `.deps.json` and `.xml` are deleted. The older
            // dll itself and the newest copy's `.pdb` stay.
            Assert.Equal(new[] { "Sample.1.0.0.dll", "Sample.dll", "Sample.pdb" },
                Directory.GetFiles(Dir).Select(Path.GetFileName).OrderBy(e => e, StringComparer.Ordinal));
        }
    }
}
