namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Fixed values of the services.
    /// </summary>
    public static class Values
    {
        /// <summary>
        /// Title of the add-in's messages.
        /// </summary>
        public const string AppTitle = "AppLoader";

        /// <summary>
        /// The empty text.
        /// </summary>
        public const string Empty = "";

        /// <summary>
        /// Folder name of a parent folder.
        /// </summary>
        public const string PathRoot = "..";

        /// <summary>
        /// Folder of the resource files.
        /// </summary>
        public const string ResourcesDirectory = "Resources";

        /// <summary>
        /// Namespace part of an embedded resource in the Resources folder.
        /// </summary>
        public const string ResourcesNamespace = ".Resources.";

        /// <summary>
        /// The add-in's image.
        /// </summary>
        public const string ResourceImage = "AppLoader.png";

        /// <summary>
        /// Name of the project folder that holds the Resources folder.
        /// </summary>
        public const string ProjectDirectoryName = "src";

        /// <summary>
        /// Separator between a bundle's name and version in its file name, e.g. "Name-1.2.3.bundle.zip".
        /// </summary>
        public const string BundleName = "-";

        /// <summary>
        /// Separator of name parts (and of an embedded resource's name), e.g. "Name.1.2.3.bundle.zip".
        /// </summary>
        public const string BundleVersion = ".";

        /// <summary>
        /// A bundle file name with its version: group 1 the name, group 2 the version (two or more
        /// numbers), parts separated by <see cref="BundleVersion"/>, ending in <see cref="ZipExtension"/>.
        /// </summary>
        public const string RegexPattern = @"^(.+?)\.(\d+(?:\.\d+)+)\.bundle\.zip$";

        /// <summary>
        /// Ending of a bundle file.
        /// </summary>
        public const string ZipExtension = ".bundle.zip";

        /// <summary>
        /// Common name part of a certificate's issuer or subject.
        /// </summary>
        public const string SignatureCN = "CN=";
    }
}
