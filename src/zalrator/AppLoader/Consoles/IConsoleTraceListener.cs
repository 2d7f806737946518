namespace zalrator.AppLoader.Consoles
{
    /// <summary>
    /// Receives the lines that ConsoleOutInterceptor captures.
    /// </summary>
    public interface IConsoleTraceListener
    {
        /// <summary>A line written to Console.Out.</summary>
        void OnConsoleOutLine(string text);

        /// <summary>A line written to Console.Error.</summary>
        void OnErrorOutLine(string text);

        /// <summary>A line written to Debug or Trace.</summary>
        void OnDebugOutLine(string text);
    }
}
