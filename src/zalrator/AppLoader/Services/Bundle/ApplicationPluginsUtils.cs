/*
 * Finds or creates an application's "<name>.bundle" folder under Revit's ApplicationPlugins
 * folders. Lookups check the current-user folder first and then the all-users folder, and report
 * which one holds the bundle along with its full path. Creation uses an existing bundle's location
 * instead of the requested one, so a bundle that already exists in either place is not created
 * again in the other.
 */
using System;
using System.IO;

namespace zalrator.AppLoader.Services.Bundle
{
	public class ApplicationPluginsUtils
	{
        /// <summary>
        /// Both paths are fetched from RevitFolderUtils on each access and never cached.
        /// </summary>
        public static string CurrentUserApplicationPluginsFolder => RevitFolderUtils.GetCurrentUserApplicationPluginsFolder();
        public static string AllUsersApplicationPluginsFolder => RevitFolderUtils.GetAllUsersApplicationPluginsFolder();

        /// <summary>
        /// Gets the ApplicationPluginsFolder of the applicationName
        /// </summary>
        /// <param name="applicationName"></param>
        /// <returns></returns>
        public static ApplicationPluginsFolder GetApplicationPluginsFolder(string applicationName)
        {
            // The bundle path is discarded; only the location is returned.
            return TryGetApplicationPluginsFolder(applicationName, out _);
        }

        /// <summary>
        /// Gets the ApplicationPluginsFolder of the applicationName
        /// </summary>
        /// <param name="applicationName"></param>
        /// <param name="applicationBundleFolder">{Application name}.bundle folder</param>
        /// <returns></returns>
        public static ApplicationPluginsFolder TryGetApplicationPluginsFolder(string applicationName, out string applicationBundleFolder)
        {
            applicationBundleFolder = null;
            // A null or empty name returns None with a null path.
            if (string.IsNullOrEmpty(applicationName))
                return ApplicationPluginsFolder.None;

            // The current user is checked first, so a bundle in both places is reported as
            // CurrentUser.
            if (GetApplicationPluginsFolder(CurrentUserApplicationPluginsFolder, applicationName, out applicationBundleFolder))
                return ApplicationPluginsFolder.CurrentUser;

            if (GetApplicationPluginsFolder(AllUsersApplicationPluginsFolder, applicationName, out applicationBundleFolder))
                return ApplicationPluginsFolder.AllUsers;

            return ApplicationPluginsFolder.None;
        }

        /// <summary>
        /// Create the Bundle folder in the CurrentUser or AllUsers ApplicationPlugins Folder.
        /// </summary>
        /// <param name="applicationName"></param>
        /// <param name="applicationPluginsFolder">Revit ApplicationPlugins CurrentUser or AllUsers</param>
        /// <returns></returns>
        public static string CreateApplicationPluginsFolder(string applicationName, ApplicationPluginsFolder applicationPluginsFolder = ApplicationPluginsFolder.CurrentUser)
        {

            var currentApplicationPluginsFolder = TryGetApplicationPluginsFolder(applicationName, out string applicationBundleFolder);

            // For example, if CurrentUser is requested but the bundle exists only under AllUsers,
            // AllUsers is used; a None request also switches to the found location.
            if (currentApplicationPluginsFolder != ApplicationPluginsFolder.None && currentApplicationPluginsFolder != applicationPluginsFolder)
                applicationPluginsFolder = currentApplicationPluginsFolder;

            switch (applicationPluginsFolder)
            {
                case ApplicationPluginsFolder.CurrentUser:
                    applicationBundleFolder = CreateApplicationPluginsFolder(CurrentUserApplicationPluginsFolder, applicationName);
                    break;
                case ApplicationPluginsFolder.AllUsers:
                    applicationBundleFolder = CreateApplicationPluginsFolder(AllUsersApplicationPluginsFolder, applicationName);
                    break;
                // Reached only when no bundle was found and None was requested; the lookup left
                // the path null, so null is returned.
                case ApplicationPluginsFolder.None:
                default:
                    break;
            }
            return applicationBundleFolder;
        }

        /// <summary>
        /// Creates the plugins root and then the bundle folder; CreateDirectory leaves existing
        /// folders as they are and returns them. Any exception, such as a null name or denied
        /// access, yields null.
        /// </summary>
        internal static string CreateApplicationPluginsFolder(string applicationPluginsFolder, string applicationName)
        {
            string applicationBundleFolder = null;
            try
            {
                var applicationBundleFolderName = GetApplicationBundleFolderName(applicationName);
                Directory.CreateDirectory(applicationPluginsFolder);
                applicationBundleFolder = Path.Combine(applicationPluginsFolder, applicationBundleFolderName);
                Directory.CreateDirectory(applicationBundleFolder);
            }
            catch (Exception)
            {
                applicationBundleFolder = null;
            }
            return applicationBundleFolder;
        }

        /// <summary>
        /// Returns true only when both the plugins root and the bundle folder exist; in every other
        /// case the out path is null.
        /// </summary>
        internal static bool GetApplicationPluginsFolder(string applicationPluginsFolder, string applicationName, out string applicationBundleFolder)
        {
            if (Directory.Exists(applicationPluginsFolder))
            {
                var applicationBundleFolderName = GetApplicationBundleFolderName(applicationName);
                applicationBundleFolder = Path.Combine(applicationPluginsFolder, applicationBundleFolderName);
                var isExist = Directory.Exists(applicationBundleFolder);
                if (!isExist)
                    applicationBundleFolder = null;
                return isExist;
            }
            applicationBundleFolder = null;
            return false;
        }

        /// <summary>
        /// Appends ".bundle" unless it is already there, ignoring case: "App" becomes "App.bundle",
        /// and "App.BUNDLE" stays unchanged.
        /// </summary>
        internal static string GetApplicationBundleFolderName(string applicationName)
        {
            var folderName = applicationName;
            if (!folderName.EndsWith(".bundle", StringComparison.InvariantCultureIgnoreCase))
            {
                folderName += ".bundle";
            }
            return folderName;
        }

        /// <summary>
        /// None means no bundle was found or no target location was chosen.
        /// </summary>
        public enum ApplicationPluginsFolder
        {
            None,
            CurrentUser,
            AllUsers
        }
    }
}
