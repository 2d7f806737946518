using System;
using System.IO;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Revit's Addins and ApplicationPlugins folders, for the current user and for all users.
    /// </summary>
    public static class RevitFolderUtils
    {
        private static string Autodesk(Environment.SpecialFolder folder) => Path.Combine(Environment.GetFolderPath(folder), "Autodesk");

        /// <summary>
        /// The current user's Addins folder of the running Revit version.
        /// </summary>
        public static string GetCurrentUserAddInFolder() => Path.Combine(Autodesk(Environment.SpecialFolder.ApplicationData), "Revit", "Addins", ProductVersionUtils.ProductVersion.ToString());

        /// <summary>
        /// The all-users Addins folder of the running Revit version.
        /// </summary>
        public static string GetAllUsersAddInFolder() => Path.Combine(Autodesk(Environment.SpecialFolder.CommonApplicationData), "Revit", "Addins", ProductVersionUtils.ProductVersion.ToString());

        /// <summary>
        /// The current user's ApplicationPlugins folder.
        /// </summary>
        public static string GetCurrentUserApplicationPluginsFolder() => Path.Combine(Autodesk(Environment.SpecialFolder.ApplicationData), "ApplicationPlugins");

        /// <summary>
        /// The all-users ApplicationPlugins folder.
        /// </summary>
        public static string GetAllUsersApplicationPluginsFolder() => Path.Combine(Autodesk(Environment.SpecialFolder.CommonApplicationData), "ApplicationPlugins");
    }
}
