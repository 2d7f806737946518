namespace zalrator.AppLoader.Services
{
    public partial class TemplateDotnetService
    {
        /// <summary>
        /// Folder, in the user's profile, of the dotnet CLI's template engine; `dotnet new install`
        /// keeps the installed template packages in its "packages" folder.
        /// </summary>
        internal const string TemplateEngineFolder = ".templateengine";

        /// <summary>
        /// Runs a package's script through cmd and comes back when it ends.
        /// </summary>
        private const string CmdPrefix = "call ";
    }
}
