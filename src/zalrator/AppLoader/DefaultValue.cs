namespace zalrator.AppLoader
{
    /// <summary>
    /// Default values.
    /// </summary>
    public static class DefaultValue
    {
        /// <summary>
        /// The empty text.
        /// </summary>
        public const string Empty = "";

        /// <summary>
        /// Id of the console's dockable pane (ConsolePaneIdentifiers.GetGuid).
        /// </summary>
        public const string DockablePaneId = "9D136C52-6B75-40E1-9573-A736953C4928";
    }
}
