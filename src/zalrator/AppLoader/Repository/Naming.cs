using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Repository
{
    /// <summary>
    /// Where an add-in lies in its solution folder, as a new solution lays it down
    /// (&lt;solution&gt;\&lt;name&gt;\&lt;name&gt;.dll, or &lt;solution&gt;\&lt;name&gt;.bundle\&lt;name&gt;.dll).
    /// </summary>
    public static class Naming
    {
        /// <summary>
        /// Start of the add-in file's name before the solution's name: none.
        /// </summary>
        public const string AddIn = "";

        /// <summary>
        /// End of the add-in file's name after the solution's name.
        /// </summary>
        public static readonly ManifestName Manifest = new ManifestName();

        /// <summary>
        /// End of the add-in file's name: the add-in's file extension.
        /// </summary>
        public sealed class ManifestName
        {
            /// <summary>
            /// End of the name in the built (bundle) folder.
            /// </summary>
            public string X64 => Constant.AddinFileExtension;

            /// <inheritdoc/>
            public override string ToString() => Constant.AddinFileExtension;
        }

        /// <summary>
        /// The add-in's folders.
        /// </summary>
        public static class Folder
        {
            /// <summary>
            /// The build output folder.
            /// </summary>
            public const string BIN = "bin";

            /// <summary>
            /// End of the built (bundle) folder's name after the solution's name.
            /// </summary>
            public const string X64 = Constant.ApplicationPluginsFolder;
        }
    }
}
