using zalrator.AppLoader.Services;

namespace zalrator.AppLoader
{
    /// <summary>
    /// The gate of the ribbon commands (CommandAddIn, CommandAddInFaseLess, CommandConsoleShow).
    /// </summary>
    internal static class CommandWindow
    {
        /// <summary>
        /// True while the licence check refuses; the ribbon commands then return without running.
        /// </summary>
        internal static bool IsRegisterClass()
        {
            return ApiService.IsNotValid;
        }
    }
}
