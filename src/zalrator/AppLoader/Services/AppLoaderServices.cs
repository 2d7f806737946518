using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Wraps the dotnet CLI. The UI language is forced to English so the text read back does not
    /// depend on the system language. IsValid counts empty help output as no usable CLI.
    /// </summary>
    public class DotnetSdkService
    {
        /// <summary>
        /// dotnet new uninstall {Dotnet}
        /// </summary>
        const string CMD_UNINSTALL = "dotnet new uninstall \"{0}\"";

        /// <summary>
        /// dotnet new install {Dotnet}
        /// </summary>
        const string CMD_INSTALL = "dotnet new install \"{0}\"";

        /// <summary>
        /// dotnet new {Template} --help
        /// </summary>
        const string CMD_TEMPLATE_HELP = "dotnet new \"{0}\" --help";

        /// <summary>
        /// Change directory to {Folder}
        /// <para>mkdir {Name}</para>
        /// <para>cd {Name}</para>
        /// <para>dotnet new {Template} -n {Name} {Args}</para>
        /// </summary>
        const string CMD_TEMPLATE_NEW = "\r\n            cd \"{1}\"\r\n            mkdir \"{2}\"\r\n            cd \"{2}\"\r\n            dotnet new \"{0}\" -n \"{2}\" {3}";

        /// <summary>
        /// dotnet new -h
        /// </summary>
        const string CMD_NEW_HELP = "dotnet new -h";

        /// <summary>
        /// dotnet new list {Search}
        /// </summary>
        const string CMD_NEW_LIST = "dotnet new list {0}";

        /// <summary>
        /// dotnet --list-sdks
        /// </summary>
        const string CMD_SDK_LIST = "dotnet --list-sdks";

        /// <summary>
        /// dotnet sln {Solution} list
        /// </summary>
        const string CMD_SLN_LIST = "dotnet sln \"{0}\" list";

        /// <summary>
        /// Run Command
        /// </summary>
        private CmdService cmd = new CmdService()
        {
            Environment = { { "DOTNET_CLI_UI_LANGUAGE", "en" } }
        };

        /// <summary>
        /// Is Valid Dotnet
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(Help());

        /// <summary>
        /// Help
        /// </summary>
        public string Help() => Run(CMD_NEW_HELP);

        /// <summary>
        /// List Templates
        /// </summary>
        public string List(string search = "") => Run(CMD_NEW_LIST, search);

        /// <summary>
        /// List dotnet Sdk
        /// </summary>
        public string ListSdk() => Run(CMD_SDK_LIST);

        /// <summary>
        /// List the projects of a solution
        /// </summary>
        public string ListProjects(string solution) => Run(CMD_SLN_LIST, solution);

        /// <summary>
        /// Help
        /// </summary>
        public string Help(string dotnet) => Run(CMD_TEMPLATE_HELP, dotnet);

        /// <summary>
        /// New
        /// </summary>
        public string NewWithCompanyAndAuthors(string dotnet, string folder, string name, string company, string authors)
                => New(dotnet, folder, name, Constant.CompanyPropertyName, company, Constant.AuthorsPropertyName, authors);

        /// <summary>
        /// New Template
        /// </summary>
        public string New(string dotnet, string folder, string name, params object[] args)
        {
            using (new CurrentDirectory(folder))
            {
                var options = NewValues(args);
                // Placeholders are {0} template, {1} folder, {2} name and {3} options. The
                // options are not sanitized again because they are already clean, and doing so
                // would remove their quotes. The script also cds into folder, then makes and
                // enters a subfolder named name, so the project lands in folder\name.
                var command = FormatRun(CMD_TEMPLATE_NEW, SanitizeArgument(dotnet), SanitizeArgument(folder), SanitizeArgument(name), options);
                return cmd.Run(command, false);
            }
        }

        /// <summary>
        /// Install
        /// </summary>
        public string Install(string dotnet) => Run(CMD_INSTALL, dotnet);

        /// <summary>
        /// Uninstall
        /// </summary>
        public string Uninstall(string dotnet) => Run(CMD_UNINSTALL, dotnet);

        #region Run

        private string NewValues(params object[] args)
        {
            var options = "";
            // Arguments are read as option/value pairs. With fewer than two, no options are
            // appended.
            if (args.Length < 2) return options;
            for (int i = 0; i < args.Length; i += 2)
            {
                var option = SanitizeArgument(args[i]);
                var value = SanitizeArgument(args[i + 1]);
                // Sanitizing runs first, so these added quotes are kept. Only strings are quoted,
                // and numbers or bools go in bare.
                if (value is string) value = $"\"{value}\"";
                // For example, ("--company", "X", "--authors", "Y") gives ` --company "X"
                // --authors "Y"` with a leading space.
                options += $" {option} {value}";
            }
            return options;
        }

        private string Run(string format, params object[] args)
        {
            // Only the arguments are sanitized. The format string is a constant and keeps its own
            // quotes.
            var command = FormatRun(format, args.Select(SanitizeArgument).ToArray());
            return cmd.Run(command, false);
        }

        private static object SanitizeArgument(object arg)
        {
            // Strips & | < > ^ CR LF " and % from string arguments, so a value cannot close its
            // surrounding quotes or start a new line in the command text. For example, "a&b"
            // becomes "ab". Values that are not strings pass through unchanged.
            if (arg is string s) return Regex.Replace(s, @"[&|<>^\r\n""%]", "");
            return arg;
        }

        private string FormatRun(string format, params object[] args) => string.Format(format, args);
        #endregion

        /// <summary>
        /// Validate <see cref="DotnetSdkVersion"/>
        /// </summary>
        public bool HasDotnetSdkVersionGreater(Version version)
        {
            // This runs the CLI on every call.
            var dotnetSdkVersions = GetDotnetSdkVersions();
            return HasDotnetSdkVersionGreater(version, dotnetSdkVersions);
        }

        /// <summary>
        /// Has Dotnet Sdk Version Greater
        /// </summary>
        public bool HasDotnetSdkVersionGreater(Version version, DotnetSdkVersion[] dotnetSdkVersions)
        {
            foreach (var dotnetSdkVersion in dotnetSdkVersions)
            {
                // An equal version counts as a match. An empty array returns false.
                if (dotnetSdkVersion.Version >= version)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// List Dotnet Sdk Version
        /// </summary>
        public DotnetSdkVersion[] GetDotnetSdkVersions()
        {
            var listSdk = ListSdk();
            return GetDotnetSdkVersions(listSdk);
        }

        /// <summary>
        /// List Dotnet Sdk Version
        /// <para>Pattern version "(\d+(?:\.\d+)+\S*)\s+\[(.*?)\]"</para>
        /// </summary>
        public DotnetSdkVersion[] GetDotnetSdkVersions(string listSdk)
        {
            var dotnetSdkVersions = new List<DotnetSdkVersion>();

            // Regex to match version and path
            string pattern = @"(\d+(?:\.\d+)+\S*)\s+\[(.*?)\]";

            // Matches lines like "8.0.404 [C:\Program Files\dotnet\sdk]". The version needs at
            // least two dotted parts; a prerelease suffix ("-rc.2...") is kept. Text with no match
            // gives an empty array.
            var matches = Regex.Matches(listSdk, pattern);
            foreach (Match match in matches)
            {
                // The version and path are captured in groups
                string version = match.Groups[1].Value; // e.g. "8.0.119"
                string path = match.Groups[2].Value;    //  e.g. "C:\\Program Files\\dotnet\\sdk"
                dotnetSdkVersions.Add(new DotnetSdkVersion(version, path));
            }
            return dotnetSdkVersions.ToArray();
        }

        /// <summary>
        /// Dotnet Sdk Version, 8.0.404, C:\Program Files\dotnet\sdk
        /// </summary>
        public class DotnetSdkVersion
        {
            /// <summary>
            /// VersionName
            /// </summary>
            public string VersionName { get; }
            /// <summary>
            /// Path
            /// </summary>
            public string Path { get; }
            /// <summary>
            /// Dotnet Sdk Version for parametrs
            /// </summary>
            public DotnetSdkVersion(string version, string path)
            {
                // The name is stored as given. Version is parsed again on every access.
                this.VersionName = version;
                this.Path = path;
            }
            /// <summary>
            /// Version
            /// </summary>
            public Version Version => GetVersion();

            private Version GetVersion()
            {
                // "8.0.100-rc.2" becomes "8.0.100". Unparseable text falls back to 0.0, which is
                // below any real version.
                var firstVersionName = VersionName.Split(new[] { '-' }).FirstOrDefault(); // replace '-' to resolve rc
                if (Version.TryParse(firstVersionName, out var v))
                    return v;
                return new Version();
            }
            /// <summary>
            /// string format VersionName - Path
            /// </summary>
            public override string ToString() => $"{VersionName} - {Path}";
        }
    }

    public class NugetPackageMetadataService
    {
        /// <summary>
        /// Registration5 Semver1:
        /// <para>https://api.nuget.org/v3/registration5-semver1/{Id}/index.json</para>
        /// </summary>
        const string NUGET_REGISTRATION5_SEMVER1_METADATA = @"https://api.nuget.org/v3/registration5-semver1/{0}/index.json";

        #region Metadata
        public string GetUpperVersion(string id)
        {
            var url = GetMetadataUrl(id);
            if (string.IsNullOrEmpty(url)) return null;
            var json = RequestUtils.DownloadString(url);
            var metadata = DeserializeMetadata(json);
            return UpperVersion(metadata);
        }

        private string GetMetadataUrl(string id)
        {
            // The registration path on the public feed uses the lowercase package ID.
            return string.Format(NUGET_REGISTRATION5_SEMVER1_METADATA, id.ToLowerInvariant());
        }

        private string UpperVersion(NugetRegistration5 metadata)
        {
            // Pages are ordered by version, so the last page's upper bound is the newest version.
            var item = metadata.items.Last();
            var version = item.upper;

            // A prerelease upper bound loses its suffix, and then the last listed stable entry on
            // that page is preferred. For example, upper "2.0.0-beta" with stable "1.9.0" listed
            // gives "1.9.0". With no stable entry listed, or when the page's entries are not
            // inlined (a large package), it gives "2.0.0".
            if (version.Contains("-"))
            {
                // replace -rc -beta
                version = version.Substring(0, version.IndexOf("-"));
                var packageItem = item.items?.LastOrDefault(i => IsValidPackageItem(i));
                if (packageItem != null)
                {
                    version = packageItem.catalogEntry.version;
                }
            }

            return version;
        }

        /// <summary>
        /// Unlisted entries and versions with a prerelease suffix are excluded.
        /// </summary>
        private static bool IsValidPackageItem(NugetRegistrationItem i) => i.catalogEntry.listed && !i.catalogEntry.version.Contains("-");
        #endregion

        #region Newtonsoft removed
        private NugetRegistration5 DeserializeMetadata(string json)
        {
            return JsonHelper.Deserialize<NugetRegistration5>(json);
        }

        /// <summary>
        /// NugetRegistration5
        /// </summary>
        private class NugetRegistration5
        {
            public string __context { get; set; }
            public string[] __type { get; set; }
            public string commitId { get; set; }
            public DateTime commitTimeStamp { get; set; }
            public int count { get; set; }
            public NugetRegistration5Item[] items { get; set; }
            public object typeName { get; set; }
        }

        /// <summary>
        /// NugetRegistration5Item
        /// </summary>
        private class NugetRegistration5Item
        {
            public string __id { get; set; }
            public string __type { get; set; }
            public string commitId { get; set; }
            public DateTime commitTimeStamp { get; set; }
            public int count { get; set; }
            public NugetRegistrationItem[] items { get; set; }
            public string lower { get; set; }
            public string parent { get; set; }
            public string upper { get; set; }
        }

        /// <summary>
        /// NugetRegistrationItem
        /// </summary>
        private class NugetRegistrationItem
        {
            public string __id { get; set; }
            public string __type { get; set; }
            public string commitId { get; set; }
            public DateTime commitTimeStamp { get; set; }
            public NugetCatalogEntry catalogEntry { get; set; }
            public string packageContent { get; set; }
            public string registration { get; set; }
        }

        /// <summary>
        /// NugetCatalogEntry
        /// </summary>
        private class NugetCatalogEntry
        {
            public string id { get; set; }
            public string authors { get; set; }
            public string description { get; set; }
            public string language { get; set; }
            public bool listed { get; set; }
            public string packageContent { get; set; }
            public string version { get; set; }
        }
        #endregion
    }

    public static class RequestUtils
    {
        /// <summary>
        /// Every request is sent with this assembly's name as its User-Agent.
        /// </summary>
        static string UserAgent = typeof(RequestUtils).Assembly.GetName().Name;

        /// <summary>
        /// New HttpClient created with UserAgent
        /// </summary>
        public static HttpClient NewHttpClient()
        {
            // The protocol setting is process-wide. Using |= adds TLS 1.2 without removing
            // protocols that are already enabled.
            var client = new HttpClient();
            // Ensure TLS 1.2 is used
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", UserAgent);
            return client;
        }

        /// <summary>
        /// Request DownloadStringAsync
        /// </summary>
        public static async Task<string> DownloadStringAsync(string address)
        {
            // Each download creates its own client and disposes it afterwards.
            using (var client = NewHttpClient())
            {
                return await client.GetStringAsync(address);
            }
        }

        /// <summary>
        /// Request DownloadString
        /// </summary>
        public static string DownloadString(string address) => Task.Run(async () => await DownloadStringAsync(address)).GetAwaiter().GetResult();
    }
}
