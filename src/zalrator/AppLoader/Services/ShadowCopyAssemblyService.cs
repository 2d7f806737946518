namespace zalrator.AppLoader.Services
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Copies a plug-in folder to a new temp folder so it can be loaded from there. On unload, it
    /// copies back files changed since load and deletes the temp folder.
    /// </summary>
    internal class ShadowCopyAssemblyService
    {
        #region Load

        public static bool EnableShadowCopy { get; set; }

        private readonly string Name;
        private readonly string Path;
        private readonly string OriginalPath;
        private readonly string Location;

        private DateTime TimeLoad { get; } = DateTime.Now;

        /// <summary>
        /// Name holds the full assembly path. Example: C:\P\Foo\Foo.dll gives OriginalPath
        /// C:\P\Foo, and Location becomes &lt;temp&gt;\&lt;host
        /// assembly&gt;\Foo&lt;TimesTemp&gt;&lt;ticks&gt;\Foo.
        /// </summary>
        public ShadowCopyAssemblyService(string path)
        {
            Name = path;
            Path = CreateShadowCopyPath(path);
            OriginalPath = System.IO.Path.GetDirectoryName(path);
            Location = System.IO.Path.Combine(Path, System.IO.Path.GetFileName(OriginalPath));
        }

        public string AssemblyLocation => System.IO.Path.Combine(Location, System.IO.Path.GetFileName(Name));

        public string ShadowCopyLoad()
        {
            // Copy the path to the shadow copy
            CopyDirectory(OriginalPath, Location);

            // Tries to copy from Original Path the DLL
            StartCopyDLL();

            // Return the assembly location
            return AssemblyLocation;
        }

        /// <summary>
        /// Copies &lt;plug-in folder&gt;\&lt;Resources.dll&gt;\&lt;RevitVersion&gt; into
        /// Path\&lt;RevitVersion&gt;, beside Location rather than inside it. If the source folder
        /// is missing, the caught overload ignores it.
        /// </summary>
        public void StartCopyDLL()
        {
            string originalPath = System.IO.Path.GetDirectoryName(Name);
            string version = Resources.RevitVersion;
            string copyOriginalPath = System.IO.Path.Combine(originalPath, Resources.dll, version);
            string location = System.IO.Path.Combine(Path, version);

            CopyDirectory(copyOriginalPath, location);
        }

        /// <summary>
        /// Copy the changed files back to the original path and delete the shadow copy; when the
        /// copy back fails, the shadow copy is kept with the edits.
        /// </summary>
        public void Unload()
        {
            // TimeLoad filters out untouched copies, which keep their source's write time.
            // Example: loaded 10:00, edited 10:05, original 09:00, so the file is copied back.
            var copied = !EnableShadowCopy || CopyDirectory(Location, OriginalPath, this.TimeLoad);

            Message.WriteLine(Resources.ConsoleUnload + System.IO.Path.GetFileName(Path), Message.MessageLevel.ShowMessage);

            if (copied)
                DeleteDirectory(Path);
        }

        /// <summary>
        /// The file is renamed in place, not copied, and Name already includes the extension.
        /// Example: a.dll becomes a.dll&lt;TimesTemp&gt;&lt;ticks&gt;.dll.
        /// </summary>
        public string CopyFileWithTimeStamp(string fileToCopy)
        {
            FileInfo oFile = new FileInfo(fileToCopy);
            string newName = oFile.Name + Resources.TimesTemp + DateTime.Now.Ticks.ToString() + oFile.Extension;
            string newPath = System.IO.Path.Combine(oFile.Directory.FullName, newName);
            oFile.MoveTo(newPath);
            return newPath;
        }

        /// <summary>Create ShadowCopy Path</summary>
        private string CreateShadowCopyPath(string fullname)
        {
            var application = System.IO.Path.GetFileNameWithoutExtension(fullname);
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            string shadowCopyLocation = application + Resources.TimesTemp + DateTime.Now.Ticks.ToString();
            string result = System.IO.Path.Combine(
                System.IO.Path.GetTempPath(), assemblyName,
                shadowCopyLocation
                );
            Directory.CreateDirectory(result);
            return result;
        }

        /// <summary>Delete Directory with support for read-only files</summary>
        /// <param name="path">Directory path for delete</param>
        private void DeleteDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);

            // Delete files
            DeleteDirectoryInfo(directory);
        }

        /// <summary>
        /// Files are deleted one by one and errors are swallowed, so locked files stay behind while
        /// the rest is removed.
        /// </summary>
        private void DeleteDirectoryInfo(DirectoryInfo directory)
        {
            // Delete files
            foreach (FileInfo file in directory.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch (Exception)
                {
                }
            }
            // Recursive directories
            foreach (DirectoryInfo directoryChild in directory.GetDirectories())
            {
                DeleteDirectoryInfo(directoryChild);
            }
            // Delete Directory
            try
            {
                directory.Delete(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Verify if the shadow copy folder of the assembly still has files</summary>
        private bool TryDeleteDirectoryDLL(string shadowCopyLocation)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(shadowCopyLocation);
                if (directoryInfo.Exists)
                {
                    return directoryInfo.GetFiles("*.json.resources").Length == 0;
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Any exception, including a missing source folder, stops the copy partway and gives
        /// false.
        /// </summary>
        private bool CopyDirectory(string source, string destination, DateTime afterDateTime)
        {
            try
            {
                var sourceDirectory = new DirectoryInfo(source);
                var destinationDirectory = new DirectoryInfo(destination);

                // Copy all files and folders recursively
                CopyDirectory(sourceDirectory, destinationDirectory, afterDateTime);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void CopyDirectory(string source, string destination)
        {
            try
            {
                var sourceDirectory = new DirectoryInfo(source);
                var destinationDirectory = new DirectoryInfo(destination);

                // Copy all files and folders recursively
                CopyDirectory(sourceDirectory, destinationDirectory);
            }
            catch
            {
                // Ignore errors...
            }
        }

        private void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            CopyDirectory(source, target, DateTime.MinValue);
        }

        /// <summary>
        /// A file is copied only if the target is missing or older, and only if the source was
        /// written after afterDateTime. MinValue disables the second test.
        /// </summary>
        private void CopyDirectory(DirectoryInfo source, DirectoryInfo target, DateTime afterDateTime)
        {
            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                var fileCopyPath = System.IO.Path.Combine(target.FullName, fi.Name);
                var fileInfoCopy = new FileInfo(fileCopyPath);
                if (fileInfoCopy.Exists)
                {
                    // Copy only new files
                    if (fi.LastWriteTime <= fileInfoCopy.LastWriteTime)
                        continue;
                }
                // Copy only files changed after the given time
                if (fi.LastWriteTime > afterDateTime)
                {
                    // Put message to say file is copy
                    Message.WriteLine(Resources.ConsoleCopy + fi.Name, Message.MessageLevel.ShowMessage);
                    fi.CopyTo(fileCopyPath, true);
                }
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectory(diSourceSubDir, nextTargetSubDir, afterDateTime);
            }
        }

        private void CopyDirectoryUpdate(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                var fileCopyPath = System.IO.Path.Combine(target.FullName, fi.Name);
                var fileInfoCopy = new FileInfo(fileCopyPath);
                if (fileInfoCopy.Exists)
                {
                    if (fileInfoCopy.LastWriteTime <= fi.LastWriteTime)
                        continue;
                }
                // Put message to say file is copy
                Message.WriteLine(Resources.ConsoleCopy + fi.Name, Message.MessageLevel.ShowMessage);
                fi.CopyTo(fileCopyPath, true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectory(diSourceSubDir, nextTargetSubDir);
            }
        }
        #endregion
    }
}
