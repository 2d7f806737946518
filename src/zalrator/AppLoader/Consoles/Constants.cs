namespace zalrator.AppLoader.Consoles
{
    /// <summary>
    /// Constants of the console and its pane.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Put between the buffered console entries; each entry already ends with its own line
        /// break (ConsoleViewModel.WriteLine), so nothing more is added.
        /// </summary>
        public const string nl = "";

        /// <summary>
        /// Id of Revit's Add-Ins ribbon tab.
        /// </summary>
        public const string RibbonTabAddIns = "Add-Ins";

        /// <summary>
        /// Address of the console pane's contextual help (F1).
        /// </summary>
        public static string ChmFile => Properties.ResourcesUtils.AppLoader;
    }
}
