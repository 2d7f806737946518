/*
 * Lists the solution templates known to the dotnet SDK, creates solutions from them, and reads a
 * template's options out of its help text. GetList asks DotnetSdkService for templates matching
 * the combined prefix, group and suffix name. It keeps the rows that also name the resources
 * package and the filter given at construction, orders them and wraps each row in a DotnetModel.
 * Decode takes a model's Solution value, fetches its help text and turns it into typed option
 * models through DecodeLine and its line helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace zalrator.AppLoader.Services
{
    public class SolutionDotnetService
    {
        /// <summary>
        /// zalrator Static References
        /// </summary>
        const string TemplatePrefix = "zalrator";

        /// <summary>
        /// zalrator Static References
        /// </summary>
        const string TemplateGroup = "zalrator";

        /// <summary>
        /// zalrator Static References
        /// </summary>
        const string TemplateSuffix = "Solution";

        const string PrivateName = "Private";
        const string CommandGroup = "command";
        const string DescriptionGroup = "description";
        const string TypeGroup = "type";
        const string ValueGroup = "value";
        const string OptionsPattern = @"[ ||](?<command>--[\S]+)\W+(?<description>[\S ]+)\W+(?<type>[\S]+)\W+([\S ]+)\W+([\S]+):\W+(?<value>[\S ]+)[\n|\r]{2}";

        private DotnetSdkService _dotnetSdkService = new DotnetSdkService();

        public SolutionDotnetService(string filter = "Revit")
        {
            // A null filter becomes empty text, and IndexOf with empty text returns 0, so
            // FindSolution then keeps every row that passes its other two tests.
            this._filter = filter ?? string.Empty;
        }
        readonly string _filter;

        /// <summary>
        /// Find solution
        /// </summary>
        private bool FindSolution(string line)
        {
            if (string.IsNullOrEmpty(line))
                return false;
            // All three tests are case-insensitive substring searches, and a row is kept only when
            // all of them match.
            var solution = line.IndexOf($"{TemplatePrefix}.{TemplateGroup}.{TemplateSuffix}", StringComparison.InvariantCultureIgnoreCase) > -1;
            var resources = line.IndexOf(".Resources", StringComparison.InvariantCultureIgnoreCase) > -1;
            var filter = line.IndexOf(this._filter, StringComparison.InvariantCultureIgnoreCase) > -1;
            return solution && resources && filter;
        }

        /// <summary>
        /// Order Solution
        /// </summary>
        private static int OrderSolution(string line)
        {
            var order = 0;
            // Rows containing R2021 get key 2 and all others get 0, so in GetList they sort after
            // the rest.
            if (line.IndexOf("R2021", StringComparison.InvariantCultureIgnoreCase) > -1)
                order += 2;
            return order;
        }

        public IEnumerable<DotnetModel> GetList()
        {
            var output = this._dotnetSdkService.List($"{TemplatePrefix}.{TemplateGroup}.{TemplateSuffix}");
            // The list output is fetched once, but the filtering and mapping below are deferred
            // and build new DotnetModel objects on each enumeration.
            return output
                .Split('\n')
                .Where(FindSolution)
                .OrderBy(e => e)
                .OrderBy(e => OrderSolution(e))
                .Select(e => new DotnetModel(e))
                ;
        }

        public string Create(DotnetModel dotnetModel, string location, string projectName, string company, string authors)
        {
            // The model's Solution column is passed on as the template, and the SDK output comes
            // back with the whitespace at both ends trimmed.
            var response = this._dotnetSdkService.NewWithCompanyAndAuthors(dotnetModel.Solution, location, projectName, company, authors);
            return response.Trim();
        }

        public string CreateOptions(DotnetModel dotnetModel, string location, string projectName, params object[] options)
        {
            var response = this._dotnetSdkService.New(dotnetModel.Solution, location, projectName, options);
            return response.Trim();
        }

        /// <summary>
        /// The projects of the solution at <paramref name="solutionPath"/>, read from the output of
        /// dotnet sln list: one option per project, its name and its path as the value.
        /// </summary>
        public IEnumerable<IDotNetOptionsModel> GetAllProjectByOutput(string solutionPath)
        {
            // Splitting on both CR and LF leaves empty entries for CRLF line endings and keeps
            // header lines; the proj suffix test drops both. For src\App\App.csproj the option
            // gets the name App and the full path as description and value.
            return this._dotnetSdkService.ListProjects(solutionPath)
                .Split('\r', '\n')
                .Select(e => e.Trim())
                .Where(e => e.EndsWith("proj", StringComparison.InvariantCultureIgnoreCase))
                .Select(e => new DotNetOptionsModel<string>() { Name = System.IO.Path.GetFileNameWithoutExtension(e), Description = e, Value = e })
                .ToList();
        }

        public IList<IDotNetOptionsModel> Decode(DotnetModel dotnetModel)
        {
            return Decode(dotnetModel.Solution);
        }

        public IList<IDotNetOptionsModel> Decode(string dotnet)
        {
            var help = this._dotnetSdkService.Help(dotnet);
            return DecodeLine(help);
        }

        internal IList<IDotNetOptionsModel> DecodeLine(string help)
        {
            var listOption = new List<IDotNetOptionsModel>();
            // The text is split on CR only, so every line after the first starts with LF; the
            // helpers cope with that because they search or trim.
            var lines = help.Split('\r');
            // Each pass looks at a window of three lines: an option line containing --, an info
            // line holding the type and a line holding the default. Stopping two short of the end
            // keeps i + 2 in range, and help text with fewer than three lines gives an empty list.
            for (int i = 0; i < lines.Length - 2; i++)
            {
                var lineCommand = lines[i];
                var lineInfo = lines[i + 1];
                var lineValue = lines[i + 2];
                // For example, "  -n, --name  The project name", "  string - Optional" and "
                // Default: App" give a string option --name with description The project name and
                // value App; a window whose later lines contain -- is skipped.
                if (
                    TryGetCommand(lineCommand, out var command) &&
                    !TryGetCommand(lineInfo, out _) &&
                    !TryGetCommand(lineValue, out _) &&
                    TryGetDefaultValue(lineValue, out var defaultValue))
                {
                    var description = GetDescription(lineCommand);

                    // Types are matched as case-insensitive substrings, checked in the order
                    // string, bool, int, double (dotnet new names it float). An info line that
                    // matches none of them adds no option.
                    if (TryGetType(lineInfo, "string"))
                    {
                        listOption.Add(new DotNetOptionsModel<string>() { Name = command, Description = description, Value = defaultValue });
                    }
                    else if (TryGetType(lineInfo, "bool"))
                    {
                        // "True" in any case gives true; any other text gives false.
                        listOption.Add(new DotNetOptionsModel<bool>() { Name = command, Description = description, Value = defaultValue.Equals("True", StringComparison.OrdinalIgnoreCase) });
                    }
                    else if (TryGetType(lineInfo, "int"))
                    {
                        // A default that is not a plain integer makes int.Parse throw, which ends
                        // the whole decode.
                        listOption.Add(new DotNetOptionsModel<int>() { Name = command, Description = description, Value = int.Parse(defaultValue) });
                    }
                    else if (TryGetType(lineInfo, "double") || TryGetType(lineInfo, "float"))
                    {
                        // Invariant culture makes 1.5 read as one and a half whatever the user's
                        // locale is.
                        listOption.Add(new DotNetOptionsModel<double>() { Name = command, Description = description, Value = double.Parse(defaultValue, CultureInfo.InvariantCulture) });
                    }
                }
            }
            return listOption;
        }

        [Obsolete("Regex changed pattern")]
        private IList<IDotNetOptionsModel> DecodeRegex(string help)
        {
            var listOption = new List<IDotNetOptionsModel>();
            var regex = new Regex(OptionsPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            foreach (Match match in regex.Matches(help))
            {
                var groups = match.Groups;
                var command = groups[CommandGroup].Value;
                var description = groups[DescriptionGroup].Value.Trim();
                var type = groups[TypeGroup].Value.ToLower().Trim();
                var value = groups[ValueGroup].Value.Trim();

                switch (type)
                {
                    case "string":
                        listOption.Add(new DotNetOptionsModel<string>() { Name = command, Description = description, Value = value });
                        break;
                    case "bool":
                        listOption.Add(new DotNetOptionsModel<bool>() { Name = command, Description = description, Value = value.Equals("True") });
                        break;
                    case "int":
                        listOption.Add(new DotNetOptionsModel<int>() { Name = command, Description = description, Value = int.Parse(value) });
                        break;
                    case "double":
                        listOption.Add(new DotNetOptionsModel<double>() { Name = command, Description = description, Value = double.Parse(value, CultureInfo.InvariantCulture) });
                        break;
                }
            }
            return listOption;
        }

        internal static bool TryGetCommand(string line, out string command)
        {
            command = string.Empty;
            const string input = "--";
            var index = line.IndexOf(input);
            if (index == -1)
                return false;
            // The option name runs from the first -- up to the next space on the same line, so
            // "-n, --name  x" gives --name. With no later space, IndexOf returns -1 and Substring
            // throws.
            command = line.Substring(index, line.IndexOf(" ", index) - index);
            return true;
        }

        /// <summary>
        /// Returns the text after the last run of two or more spaces of the trimmed line, so
        /// "--name  The project name" gives "The project name". Without such a run it gives the
        /// trimmed line.
        /// </summary>
        internal static string GetDescription(string line)
        {
            line = line.Trim();
            var index = line.LastIndexOf("  ");
            return line.Substring(index + 1).Trim();
        }

        internal static bool TryGetType(string line, string type)
        {
            // This is a plain case-insensitive substring test, so the caller's order of checks
            // decides which type wins when a line names more than one.
            return line.IndexOf(type, StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool TryGetDefaultValue(string line, out string value)
        {
            value = string.Empty;
            line = line.Trim();
            const string input = ": ";
            // Only the first ": " counts, so "Default: a: b" gives "a: b". The line is trimmed
            // first, so "Default: " with nothing after it no longer contains ": " and returns
            // false.
            var index = line.IndexOf(input);
            if (index == -1)
                return false;
            value = line.Substring(index + 2).Trim();
            return true;
        }
    }
}
