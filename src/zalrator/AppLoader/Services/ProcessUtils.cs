/*
 * Starts a process, or opens a file or folder, by passing the name straight to Process.Start.
 */
using System.Diagnostics;

namespace zalrator.AppLoader.Services
{
    public static class ProcessUtils
    {
        /// <summary>
        /// Process.Start(fileName)
        /// </summary>
        public static Process Start(string fileName)
        {
            return Process.Start(fileName);
        }
    }
}
