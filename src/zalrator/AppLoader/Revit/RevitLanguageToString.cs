using zalrator.AppLoader.Properties;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// Labels, tooltips and addresses of the add-in's ribbon panel.
    /// </summary>
    public static class RevitLanguageToString
    {
        /// <summary>Title of the panel, by which App finds it again.</summary>
        public static string GetAppLoaderName() => "AppLoader";
        /// <summary>Revit's Add-Ins tab, which also labels the pulldown.</summary>
        public static string AddIns() => Consoles.Constants.RibbonTabAddIns;
        /// <summary>Tooltip of the pulldown.</summary>
        public static string AppLoaderNameDescription() => "Load, run and reload add-ins without restarting Revit.";
        /// <summary>Address of the pulldown's image.</summary>
        public static string AppLoader() => ResourcesUtils.zalrator;
        /// <summary>Address of the panel's help.</summary>
        public static string Help() => ResourcesUtils.AppLoader;
        /// <summary>Text of the command opening the manager.</summary>
        public static string AppLoaderOpen() => "AppLoader";
        /// <summary>Tooltip of the command opening the manager.</summary>
        public static string AppLoaderOpenDescription() => "Open the AppLoader to load, list and run the commands of add-ins.";
        /// <summary>Text of the command running the last command again.</summary>
        public static string AppLoaderOpenNewRevit() => "Last Command";
        /// <summary>Tooltip of the command running the last command again.</summary>
        public static string AppLoaderOpenNewRevitDescription() => "Run the last command again; with none, open the AppLoader.";
        /// <summary>Text of the console command.</summary>
        public static string Console() => "Console";
        /// <summary>Tooltip of the console command.</summary>
        public static string ConsoleDescription() => "Show or hide the console with the output of the add-ins.";
        /// <summary>Context-menu item opening the Addins folder.</summary>
        public static string RevitAddIn() => "Revit Addins Folder";
        /// <summary>Tooltip of the Addins folder item.</summary>
        public static string RevitAddInDescription() => "Open the Revit Addins folder of all users (Shift: of the current user).";
        /// <summary>Context-menu item opening the ApplicationPlugins folder.</summary>
        public static string ApplicationPlugin() => "ApplicationPlugins Folder";
        /// <summary>Tooltip of the ApplicationPlugins folder item.</summary>
        public static string ApplicationPluginDescription() => "Open the ApplicationPlugins folder of all users (Shift: of the current user).";
        /// <summary>Context-menu item opening the bundle settings.</summary>
        public static string AppLoaderSettings() => "AppLoader Settings";
        /// <summary>Tooltip of the bundle settings item.</summary>
        public static string AppLoaderSettingsDescription() => "Install a .bundle.zip into the ApplicationPlugins folder of the current user.";
        /// <summary>Context-menu item of the dotnet templates.</summary>
        public static string TemplateDotnet() => "Dotnet Templates";
        /// <summary>Tooltip of the dotnet templates item.</summary>
        public static string TemplateDotnetDescription() => "Create an add-in solution from the dotnet templates.";
    }
}
