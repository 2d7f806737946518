/*
 * Changes the process's current directory for the length of a using block and sets it back on
 * Dispose. With no argument, it uses the folder of the assembly that called the constructor.
 */
namespace zalrator.AppLoader.Services
{
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    public class CurrentDirectory : System.IDisposable
    {
        private readonly string _oldPath;

        /// <summary>
        /// NoInlining keeps this constructor as its own stack frame, so GetCallingAssembly reports
        /// the caller's assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurrentDirectory(string currentDirectory = null)
        {
            _oldPath = Directory.GetCurrentDirectory();
            if (currentDirectory == null)
                currentDirectory = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            Directory.SetCurrentDirectory(currentDirectory);
        }

        public void Dispose()
        {
            // Sets back the directory saved at construction, even if code inside the block changed
            // it again.
            Directory.SetCurrentDirectory(_oldPath);
        }
    }
}
