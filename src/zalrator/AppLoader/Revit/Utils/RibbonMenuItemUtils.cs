/*
 * Builds two context-menu items that open Revit folders: one for the add-in folder and one for the
 * ApplicationPlugins folder. Holding Left Shift when an item runs picks the current user's folder;
 * otherwise the all-users folder is used. Folder opens the path only if the directory exists and
 * writes any exception to the console.
 */
using zalrator.Revit.UI.ContextMenu;
using System;
using System.IO;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Services.Bundle;

namespace zalrator.AppLoader.Revit.Utils
{
    /// <summary>
    /// RibbonMenuItemUtils
    /// </summary>
    public static class RibbonMenuItemUtils
    {
        /// <summary>
        /// GetRevitFolders
        /// </summary>
        /// <returns></returns>
        public static IRibbonMenuItem[] GetRevitFolders()
        {
            var AddInsFolder = new RibbonMenuItem(RevitLanguageToString.RevitAddIn(),
                () =>
                {
                    // The Shift key is read when the item runs, not when the menu is built, so one
                    // item can open either folder.
                    if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift))
                    {
                        Folder(RevitFolderUtils.GetCurrentUserAddInFolder());
                    }
                    else
                    {
                        Folder(RevitFolderUtils.GetAllUsersAddInFolder());
                    }

                })
            { ToolTip = RevitLanguageToString.RevitAddInDescription() };

            var ApplicationPluginsFolder = new RibbonMenuItem(RevitLanguageToString.ApplicationPlugin(),
                () =>
                {
                    if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift))
                    {
                        Folder(RevitFolderUtils.GetCurrentUserApplicationPluginsFolder());
                    }
                    else
                    {
                        Folder(RevitFolderUtils.GetAllUsersApplicationPluginsFolder());
                    }
                })
            { ToolTip = RevitLanguageToString.ApplicationPluginDescription() };

            // The add-in folder item comes first, followed by the ApplicationPlugins item.
            return new IRibbonMenuItem[] { AddInsFolder, ApplicationPluginsFolder };
        }

        static void Folder(string fullPath)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(fullPath);
                // A missing folder does nothing and shows no message.
                if (directoryInfo.Exists)
                    ProcessUtils.Start(fullPath);
            }
            catch (Exception e)
            {
                // Errors from the path or from starting the process are printed and not rethrown.
                Console.WriteLine(e);
            }
        }
    }
}
