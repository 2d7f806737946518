/*
 * Extends AbstractAssemblyService so that, once initialized, it watches the folder of
 * OriginalPath. Callers can then poll FileUpdated to learn whether anything in that folder has
 * changed.
 */
using System;

namespace zalrator.AppLoader.Services
{
    public class FileWatcherAssemblyService : AbstractAssemblyService, IDisposable
    {
        /// <summary>
        /// Field initializers run before the base constructor, so this watcher already exists if
        /// Initialize is reached from there.
        /// </summary>
        protected FileSystemWatcherService fileSystemWatcherService = new FileSystemWatcherService();

        public FileWatcherAssemblyService(string pathFile) : base(pathFile)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            fileSystemWatcherService.SetPath(OriginalPath);
        }
        /// <summary>
        /// Returns true at most once per batch of changes, because reading Updated clears the flag.
        /// </summary>
        public virtual bool FileUpdated()
        {
            return fileSystemWatcherService.Updated;
        }

        public virtual void Dispose() => fileSystemWatcherService.Dispose();
    }
}
