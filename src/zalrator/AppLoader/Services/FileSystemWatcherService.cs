/*
 * Reports whether anything under a directory tree has changed. It offers a consume-once Updated
 * flag and a WatcherUpdated callback that runs on every change. SetPath and SetPathDirectory store
 * the directory and try to start watching. Each read of Updated then re-checks the watcher,
 * restarting it when the directory exists again and stopping it when the directory has gone. The
 * updated flag is written by the watcher's event handlers and is read and cleared by Updated.
 */
using System;
using System.IO;

namespace zalrator.AppLoader.Services
{
    public class FileSystemWatcherService : IDisposable
    {
        readonly FileSystemWatcher fileSystemWatcher;
        bool updated;
        string path;

        /// <summary>
        /// Invoked on every create, delete, change or rename event. Any exception it throws is
        /// swallowed.
        /// </summary>
        public Action WatcherUpdated;

        /// <summary>
        /// Reading this clears the flag. After one change, two reads in a row return true and then
        /// false.
        /// </summary>
        public bool Updated => CheckUpdate();
        public FileSystemWatcher FileSystemWatcher => fileSystemWatcher;

        public FileSystemWatcherService()
        {
            this.fileSystemWatcher = new FileSystemWatcher();
            this.fileSystemWatcher.NotifyFilter =
                  NotifyFilters.FileName
                | NotifyFilters.DirectoryName
                | NotifyFilters.Attributes
                | NotifyFilters.Size
                | NotifyFilters.LastWrite
                | NotifyFilters.LastAccess
                | NotifyFilters.CreationTime
                | NotifyFilters.Security;
            this.fileSystemWatcher.IncludeSubdirectories = true;

            this.fileSystemWatcher.Created += Listener_Change;
            this.fileSystemWatcher.Deleted += Listener_Change;
            this.fileSystemWatcher.Changed += Listener_Change;
            this.fileSystemWatcher.Renamed += Listener_Change;
            this.fileSystemWatcher.Error += Listener_Error;
        }

        /// <summary>
        /// Stops raising events after a watcher error. The next Updated read restarts watching if
        /// the directory exists and reports that as a change, so events lost in the error still
        /// count.
        /// </summary>
        private void Listener_Error(object sender, ErrorEventArgs e)
        {
            fileSystemWatcher.EnableRaisingEvents = false;
        }

        private void Listener_Change(object sender, FileSystemEventArgs e)
        {
            updated = true;
            try
            {
                WatcherUpdated?.Invoke();
            }
            catch { }
        }

        private bool CheckUpdate()
        {
            CheckFileSystemWatcher();
            if (updated)
            {
                updated = false;
                return true;
            }
            return updated;
        }

        /// <summary>
        /// Watches the folder containing fullPath. The path is stored even when starting fails, so
        /// a later Updated read can start the watcher once the folder appears.
        /// </summary>
        public bool SetPath(string fullPath)
        {
            return SetPathDirectory(Path.GetDirectoryName(fullPath));
        }

        public bool SetPathDirectory(string directory)
        {
            this.path = directory;
            return SetDirectoryPath();
        }

        /// <summary>
        /// A watcher that is off but whose folder now exists is restarted and marked updated, so a
        /// folder appearing counts as a change. A running watcher whose folder has disappeared is
        /// switched off. Directory.Exists returns false for a null path.
        /// </summary>
        private void CheckFileSystemWatcher()
        {
            if (!fileSystemWatcher.EnableRaisingEvents)
            {
                if (Directory.Exists(path))
                {
                    SetDirectoryPath();
                    this.updated = true;
                    return;
                }
            }
            else
            {
                if (!Directory.Exists(path))
                    fileSystemWatcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>
        /// Setting Path throws for a folder that does not exist. Any failure returns false, and the
        /// watcher stays in its previous state.
        /// </summary>
        private bool SetDirectoryPath()
        {
            try
            {
                fileSystemWatcher.Path = path;
                fileSystemWatcher.EnableRaisingEvents = true;
                return true;
            }
            catch { }
            return false;
        }

        public void Dispose()
        {
            fileSystemWatcher.Dispose();
        }
    }
}
