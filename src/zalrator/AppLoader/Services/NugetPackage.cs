namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// The dotnet template package.
    /// </summary>
    public static class NugetPackage
    {
        /// <summary>
        /// Id of the template package.
        /// </summary>
        public const string DotnetTemplatePackageId = Template.Name;

        /// <summary>
        /// Ending of a local package file after its id: ".{version}.nupkg".
        /// </summary>
        public const string Extension = ".*.nupkg";

        /// <summary>
        /// The package's uninstall script.
        /// </summary>
        public const string Uninstall = Template.Tools.Uninstall;
    }
}
