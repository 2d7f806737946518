namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Texts of the services.
    /// </summary>
    public static class Resources
    {
        /// <summary>Listing the console applications failed.</summary>
        public const string ConsoleLoadedApps = "Console Applications";
        /// <summary>Listing the console DB applications failed.</summary>
        public const string ConsoleLoadedDBApps = "Console DBApplications";
        /// <summary>Listing the commands failed.</summary>
        public const string ConsoleLoadedCommands = "Commands";
        /// <summary>A console application started: {0}.</summary>
        public const string ConsoleLoaded = "Console Application loaded: {0}";
        /// <summary>A console application failed to start.</summary>
        public const string ConsoleLoadError = "Console Application load error";
        /// <summary>A console application stopped: {0}.</summary>
        public const string ConsoleUnloaded = "Console Application unloaded: {0}";
        /// <summary>A console application failed to stop.</summary>
        public const string ConsoleUnloadError = "Console Application unload error";
        /// <summary>A console DB application started: {0}.</summary>
        public const string ConsoleDBLoaded = "Console DBApplication loaded: {0}";
        /// <summary>A console DB application failed to start.</summary>
        public const string ConsoleDBLoadError = "Console DBApplication load error";
        /// <summary>A console DB application stopped: {0}.</summary>
        public const string ConsoleDBUnloaded = "Console DBApplication unloaded: {0}";
        /// <summary>A console DB application failed to stop.</summary>
        public const string ConsoleDBUnloadError = "Console DBApplication unload error";
        /// <summary>An application failed to shut down.</summary>
        public const string ConsoleApplicationShutdownError = "Application shutdown error";
        /// <summary>A file is copied (followed by its name).</summary>
        public const string ConsoleCopy = "Copy: ";
        /// <summary>A shadow copy is removed (followed by its name).</summary>
        public const string ConsoleUnload = "Unload: ";
        /// <summary>Between a message and its detail.</summary>
        public const string Separator = " - ";
        /// <summary>Indent of a listed command.</summary>
        public const string Tab = "\t";
        /// <summary>Between listed values.</summary>
        public const string Comma = ", ";
        /// <summary>The empty text.</summary>
        public const string Empty = "";
        /// <summary>Between a command's output and its error output.</summary>
        public const string EndOfLine = "\r\n";
        /// <summary>Folder beside a plug-in that holds its files for each Revit version.</summary>
        public const string dll = "dll";
        /// <summary>Marks the name of a shadow copy (followed by its ticks).</summary>
        public const string TimesTemp = "_temp_";
        /// <summary>The running Revit version, e.g. "2024".</summary>
        public static string RevitVersion => ProductVersionUtils.ProductVersion.ToString();
        /// <summary>No solution template is installed.</summary>
        public const string DotnetNotFoundMessage = "The dotnet templates were not found, reinstall the templates to fix the issue.";
        /// <summary>No dotnet SDK of the required version is installed (put before another message).</summary>
        public const string DotnetSdkVersionNotFoundMessage = Template.Sdk.ErrorMessageVersion + "\r\n";
    }
}
