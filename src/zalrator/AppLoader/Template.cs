namespace zalrator.AppLoader
{
    /// <summary>
    /// Template All
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Package id of the dotnet templates 'zalrator.Revit.Templates'
        /// </summary>
        public const string Name = "zalrator.Revit.Templates";

        /// <summary>
        /// Struct with Links for zip package.
        /// </summary>
        public class Tools
        {
            /// <summary>
            /// Install
            /// </summary>
            public const string Install = "tools/install.cmd";
            /// <summary>
            /// Uninstall
            /// </summary>
            public const string Uninstall = "tools/uninstall.cmd";
        }
        /// <summary>
        /// Struct Sdk
        /// </summary>
        public class Sdk
        {
            /// <summary>
            /// Version required
            /// </summary>
            public const int MajorVersion = 8;
            /// <summary>
            /// Error Message Version
            /// </summary>
            public const string ErrorMessageVersion = "The dotnet SDK 8.0 or greater not found, install to fix the issue.";
        }
    }
}
