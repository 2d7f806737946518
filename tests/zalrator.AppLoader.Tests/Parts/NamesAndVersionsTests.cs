/*
 * Checks how names and versions are read. `TypeInfoService` reads display name, description and
 * the obsolete flag from a type's attributes. `DotnetModel` splits a template-list line into
 * columns. `FileNameVersionUtils` splits a versioned file name. `TargetFrameworkUtils` and its
 * extensions turn framework attributes and versions into target-framework names.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Versioning;
using zalrator.AppLoader.Services;
using Xunit;

// DescribedCommand is marked obsolete on purpose.
#pragma warning disable CS0612

namespace zalrator.AppLoader.Tests.Parts
{
    /// <summary>
    /// Names read from command types, template lines, versioned file names and target frameworks.
    /// </summary>
    public class NamesAndVersionsTests
    {
        /// <summary>
        /// The display name holds a CR and LF, and the type carries a description and is obsolete,
        /// so every field is read from an attribute.
        /// </summary>
        [DisplayName("Load\r\nCommand"), Description("Loads it."), Obsolete]
        private class DescribedCommand
        {
        }

        private class PlainCommand
        {
        }

        [Fact]
        public void TypeInfoTakesNamesDescriptionAndObsolete()
        {
            var described = TypeInfoService.GetTypeInfo(typeof(DescribedCommand));
            // The CR and the LF each become a space, leaving two spaces in `Load  Command`.
            Assert.Equal((typeof(DescribedCommand).FullName, "Load  Command", "Loads it.", true),
                (described.FullName, described.DisplayName, described.Description, described.Obsolete));

            var plain = TypeInfoService.GetTypeInfo(typeof(PlainCommand));
            // With no attributes, the display name falls back to the full type name, the
            // description is empty and the type is not obsolete.
            Assert.Equal((typeof(PlainCommand).FullName, "", false), (plain.DisplayName, plain.Description, plain.Obsolete));
        }

        [Fact]
        public void DotnetModelSplitsTemplateColumns()
        {
            // Single spaces stay inside a column, gaps of two and three spaces separate columns,
            // and the trailing CR is dropped.
            var model = new DotnetModel("Revit AddIn Solution  revit-addin-sln   [C#]  Revit/AddIn/Resources\r");
            Assert.Equal(("Revit AddIn Solution", "revit-addin-sln", "[C#]", "Revit/AddIn/Resources"),
                (model.Name, model.Solution, model.Languages, model.Tags));

            var shortLine = new DotnetModel("Revit AddIn  revit-addin");
            // A line with only two columns leaves `Languages` and `Tags` null.
            Assert.Equal(("Revit AddIn", "revit-addin", null, null), (shortLine.Name, shortLine.Solution, shortLine.Languages, shortLine.Tags));
        }

        [Fact]
        public void FileNameVersionSplitsLastThreePartNumber()
        {
            // The last three dot-separated numbers before `.dll` form the version; the rest is the
            // name.
            Assert.True(FileNameVersionUtils.TryGetAssemblyNameVersion("MyAddIn.1.2.30.dll", out var name, out var version));
            Assert.Equal(("MyAddIn", "1.2.30"), (name, version));

            // Two numbers are not enough: it returns false and sets both outs to null.
            Assert.False(FileNameVersionUtils.TryGetAssemblyNameVersion("MyAddIn.1.2.dll", out name, out version));
            Assert.Null(name);
            Assert.Null(version);
        }

        [Fact]
        public void TargetFrameworkComesFromDisplayName()
        {
            // The test assembly runs as `net48`.
            Assert.Equal("net48", TargetFrameworkUtils.TargetFramework);
            Assert.Equal(new Version(8, 0), new TargetFrameworkAttribute(".NETCoreApp,Version=v8.0") { FrameworkDisplayName = ".NET 8.0" }.GetVersion());
            // The version becomes `net8`, not `net8.0`.
            Assert.Equal("net8", new Version(8, 0).ToTargetFramework());
            Assert.Equal("net472", new TargetFrameworkAttribute(".NETFramework,Version=v4.7.2") { FrameworkDisplayName = ".NET Framework 4.7.2" }.GetTargetFramework());
            // An empty display name gives plain `net`, and so does a null attribute, since the
            // extension is called on null without throwing.
            Assert.Equal("net", new TargetFrameworkAttribute(".NETStandard,Version=v2.0") { FrameworkDisplayName = "" }.GetTargetFramework());
            Assert.Equal("net", ((TargetFrameworkAttribute)null).GetTargetFramework());
        }
    }
}
