namespace zalrator.AppLoader.Properties
{
    /// <summary>
    /// Name and version of the add-in.
    /// </summary>
    public static class About
    {
        /// <summary>
        /// The add-in's name and version, e.g. "zalrator.AppLoader 1.0.0".
        /// </summary>
        public static string GetNameVersion() => Revit.App.AppVersion;
    }
}
