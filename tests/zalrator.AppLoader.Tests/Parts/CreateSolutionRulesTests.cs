/*
 * Checks the validation attributes of the create-solution and bundle dialogs, and how
 * `ValidationTemplate` reports them. `ValidationTemplate` wraps a form that raises
 * `PropertyChanged`, and it raises `ErrorsChanged` as properties change. Each test instance works
 * in its own temp folder holding an `Existing` subfolder; `Dispose` deletes it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace zalrator.AppLoader.Tests.Parts
{
    /// <summary>
    /// The rules of the create-solution and bundle dialogs, and ValidationTemplate reporting them.
    /// </summary>
    public class CreateSolutionRulesTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps parallel test runs out of each other's folders.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "t12-rules-" + Guid.NewGuid().ToString("N"));

        public CreateSolutionRulesTests()
        {
            // A folder that already exists under the location makes the project name `Existing`
            // invalid.
            Directory.CreateDirectory(Path.Combine(root, "Existing"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The rules CreateSolutionViewModel puts on its location and project name (its view
        /// model holds a WPF window, so it can't load under Mono).
        /// </summary>
        private class SolutionForm : INotifyPropertyChanged
        {
            private string projectName;
            private string location;

            /// <summary>
            /// The rule reads the `Location` property's value to know where to look for a folder
            /// with the project's name.
            /// </summary>
            [DirectoryFolderUnique("Location", ErrorMessage = "Project name already exists.")]
            public string ProjectName { get => projectName; set => Set(ref projectName, value); }

            [DirectoryExists(ErrorMessage = "Directory not exists.")]
            public string Location { get => location; set => Set(ref location, value); }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// `CallerMemberName` fills in the property's name, so `PropertyChanged` names the
            /// property that called `Set`.
            /// </summary>
            private void Set(ref string field, string value, [CallerMemberName] string name = null)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        [Fact]
        public void TemplateFollowsTheFormAsItChanges()
        {
            // Starts invalid: `Existing` is already a folder in `root`.
            var form = new SolutionForm { Location = root, ProjectName = "Existing" };
            var template = new ValidationTemplate(form);
            var changed = new System.Collections.Generic.List<string>();
            template.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.True(template.HasErrors);
            Assert.Equal("Project name already exists.", template["ProjectName"]);
            // `Error` gives the single message present.
            Assert.Equal("Project name already exists.", template.Error);

            // Renaming to a free name clears the error. `ErrorsChanged` is raised for
            // `ProjectName` alone, and `Error` becomes an empty string.
            form.ProjectName = "NewApp";
            // The member whose error went away is told too, so its view drops the error.
            Assert.Equal(new[] { "ProjectName" }, changed);
            changed.Clear();
            Assert.False(template.HasErrors);
            Assert.Empty(template.GetErrors("ProjectName").Cast<string>());
            Assert.Equal("", template.Error);

            form.Location = Path.Combine(root, "Missing");
            // A missing location invalidates `Location` and also the name that depends on it, so
            // both are reported; the order is not fixed, hence the sort.
            Assert.Equal(new[] { "Location", "ProjectName" }, changed.OrderBy(c => c));
            Assert.Equal(new[] { "Directory not exists." }, template.GetErrors("Location").Cast<string>());
            // The name's rule now gives a message about `Location` instead of its own.
            Assert.Equal("The property 'Location' is invalid", template["ProjectName"]);
        }

        [Fact]
        public void StringAndDirectoryRules()
        {
            Assert.True(new DirectoryExistsAttribute().IsValid(root));
            Assert.False(new DirectoryExistsAttribute().IsValid(Path.Combine(root, "Missing")));
            // Null is not an existing directory.
            Assert.False(new DirectoryExistsAttribute().IsValid(null));

            // As BundleViewModel sets it: ignoring case, the value trimmed.
            var endsWith = new StringEndsWithAttribute("bundle.zip", StringComparison.InvariantCultureIgnoreCase, true);
            // Passes once trimmed and compared ignoring case. Whitespace alone trims to an empty
            // string, which does not end with the suffix.
            Assert.True(endsWith.IsValid("App.BUNDLE.zip  "));
            Assert.False(endsWith.IsValid("App.zip"));
            Assert.False(endsWith.IsValid("   "));
            // Without trimming, a single trailing space is enough to fail.
            Assert.False(new StringEndsWithAttribute(".zip", StringComparison.Ordinal, false).IsValid("a.zip "));

            var length = new StringLengthRangeAttribute { Minimum = 3, Maximum = 5 };
            // Both bounds are inclusive, so lengths 3 and 5 pass; null fails.
            Assert.Equal(new[] { false, true, true, false, false },
                new[] { "ab", "abc", "abcde", "abcdef", null }.Select(length.IsValid));
        }
    }
}
