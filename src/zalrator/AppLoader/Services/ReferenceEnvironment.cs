namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Whether add-ins use their local references, kept in the process environment (so that the
    /// processes it starts, such as dotnet builds, see it too). GlobalKeyboard reads it as
    /// Environment, beside System.Environment.
    /// </summary>
    public static class ReferenceEnvironment
    {
        private const string Variable = "UseLocalReferences";

        /// <summary>
        /// True when local references are used.
        /// </summary>
        public static bool UseLocalReferences()
        {
            return bool.TryParse(System.Environment.GetEnvironmentVariable(Variable), out var value) && value;
        }

        /// <summary>
        /// Sets whether local references are used.
        /// </summary>
        public static void UseLocalReferences(bool enabled)
        {
            System.Environment.SetEnvironmentVariable(Variable, enabled.ToString());
        }
    }
}
