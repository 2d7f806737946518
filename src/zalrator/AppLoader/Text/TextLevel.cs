namespace zalrator.AppLoader.Text
{
    /// <summary>
    /// Type names of the console lines, shown in their prefix when ShowType is on.
    /// </summary>
    public static class TextLevel
    {
        /// <summary>
        /// A line written to Console.Out.
        /// </summary>
        public const string Default = "Info";

        /// <summary>
        /// A line written to Console.Error.
        /// </summary>
        public const string Error = "Error";

        /// <summary>
        /// A line written to Debug or Trace.
        /// </summary>
        public const string Debug = "Debug";
    }
}
