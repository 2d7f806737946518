namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Signs a file with the best code-signing certificate of the user (signtool).
    /// </summary>
    public class SignerService
    {
        /// <summary>
        /// Signs <paramref name="file"/>; gives back signtool's output.
        /// </summary>
        public string Sign(string file)
        {
            return new CmdService().Run($"signtool sign /a /fd SHA256 \"{file}\"", true);
        }
    }
}
