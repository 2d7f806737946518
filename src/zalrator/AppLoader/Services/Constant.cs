namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Names of the add-in solutions that the dotnet templates create.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Folder under the user's "source" folder where new solutions go by default.
        /// </summary>
        public const string ProjectsAddinFolder = "repos";

        /// <summary>
        /// Ending of the folder, in a new solution, where its add-in is built.
        /// </summary>
        public const string ApplicationPluginsFolder = ".bundle";

        /// <summary>
        /// Extension of an add-in file, the assembly the manager loads.
        /// </summary>
        public const string AddinFileExtension = ".dll";

        /// <summary>
        /// Extension of a solution file.
        /// </summary>
        public const string SolutionFileExtension = ".sln";

        /// <summary>
        /// The templates' option for the company (as dotnet new --help lists it).
        /// </summary>
        public const string CompanyPropertyName = "--company";

        /// <summary>
        /// The templates' option for the authors (as dotnet new --help lists it).
        /// </summary>
        public const string AuthorsPropertyName = "--authors";
    }
}
