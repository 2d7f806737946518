using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Utils
{
    /// <summary>
    /// The target framework of the add-in.
    /// </summary>
    public static class TargetFramework
    {
        /// <summary>
        /// The target framework the add-in runs as, e.g. "net48".
        /// </summary>
        public static string Version => TargetFrameworkUtils.TargetFramework;
    }
}
