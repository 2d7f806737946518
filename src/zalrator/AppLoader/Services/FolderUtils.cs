using System.IO;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    public static class FolderUtils
    {
        /// <summary>
        /// Open ApplicationFolder
        /// </summary>
        public static void OpenFolder()
        {
            // Opens the folder holding this assembly through the shell.
            ProcessUtils.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        }

        /// <summary>
        /// Open Folder from the path
        /// </summary>
        public static void OpenFolder(string location)
        {
            // Opens the parent folder of location, not location itself.
            ProcessUtils.Start(Path.GetDirectoryName(location));
        }
    }
}
