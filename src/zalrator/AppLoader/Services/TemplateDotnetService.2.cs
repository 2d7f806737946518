namespace zalrator.AppLoader.Services
{
    public partial class TemplateDotnetService
    {
        /// <summary>
        /// Folder, in the user's profile, of the local template packages (a folder per package id).
        /// </summary>
        internal const string sa = ".templateengine";

        /// <summary>
        /// Runs a package's script through cmd and comes back when it ends.
        /// </summary>
        private const string CmdPrefix = "call ";
    }
}
