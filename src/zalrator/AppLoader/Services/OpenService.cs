/*
 * Opens the folder, solution or project file related to a given file path, and empties build
 * output folders. Each method starts from the folder that contains filePath. Solution and project
 * lookups step upward by Values.PathRoot for up to five passes and return the first match. Files
 * are opened through ProcessUtils.Start, with errors reported through Error.WriteLine, and
 * individual delete failures are ignored.
 */
using zalrator.AppLoader.Services;
using System.IO;

namespace zalrator.AppLoader.Services
{
    public class OpenService
    {
        const string solutionExtension = "*.sln";
        const string solutionXExtension = "*.slnx";
        /// <summary>
        /// Open Folder with the location of filePath
        /// </summary>
        public void OpenFolder(string filePath)
        {
            string path = Path.GetDirectoryName(filePath);
            OpenPath(path);
        }
        /// <summary>
        /// Clear the obj folders when filePath is in a bin folder, otherwise clear the folder of filePath
        /// </summary>
        public void ClearFolderAndTargetFramework(string filePath)
        {
            string path = Path.GetDirectoryName(filePath);

            // Only a folder whose own name starts with bin counts here. Example: X\bin\a.dll
            // empties and deletes every obj* folder in X. X\bin\Debug\a.dll gives Debug instead,
            // so only the contents of X\bin\Debug are removed and the folder itself is kept.
            if (Path.GetFileName(path).StartsWith("bin"))
            {
                string[] directories = Directory.GetDirectories(Path.GetDirectoryName(path), "obj*");
                foreach (var directory in directories)
                {
                    // Emptying first removes every file that can be deleted, even when the
                    // recursive Directory.Delete then fails on a locked item.
                    CleanDirectory(directory);
                    try
                    {
                        Directory.Delete(directory, true);
                    }
                    catch { }
                }
            }
            else
            {
                CleanDirectory(path);
            }
        }
        public void ClearFolder(string filePath)
        {
            string path = Path.GetDirectoryName(filePath);
            CleanDirectory(path);
        }

        /// <summary>
        /// True only when the folder exists and has at least one *.dll directly inside it;
        /// subfolders are not searched.
        /// </summary>
        public bool IsFolderNotAssemblyEmpty(string filePath)
        {
            string path = Path.GetDirectoryName(filePath);

            var directory = new DirectoryInfo(path);

            return directory.Exists && directory.GetFiles("*.dll").Length != 0;
        }
        /// <summary>
        /// True when the folder exists and holds any file or subfolder.
        /// </summary>
        public bool IsFolderNotEmpty(string filePath)
        {
            string path = Path.GetDirectoryName(filePath);

            var directory = new DirectoryInfo(path);

            return directory.Exists && directory.GetFileSystemInfos().Length != 0;
        }

        public bool IsExistsFolder(string filePath)
        {
            return Directory.Exists(Path.GetDirectoryName(filePath));
        }

        /// <summary>
        /// Receives the file path, not a folder. *.sln is searched before *.slnx, and the first
        /// pattern that gives a match wins.
        /// </summary>
        private string FindFile(string directory)
        {
            string filePath = FindFile(directory, solutionExtension);
            if (filePath != null)
                return filePath;
            return FindFile(directory, solutionXExtension);
        }

        /// <summary>
        /// Open Solution file
        /// </summary>
        public void OpenSolution(string filePath)
        {
            string file = FindFile(filePath);
            if (file != null)
                OpenPath(file);
        }

        public bool IsExistsSolution(string filePath)
        {
            return FindFile(filePath) != null;
        }

        /// <summary>
        /// Open Csproj file
        /// </summary>
        public void OpenCsproj(string filePath)
        {
            string file = FindFile(filePath, "*.csproj");
            if (file != null)
                OpenPath(file);
        }

        /// <summary>
        /// Deletes the top-level files one at a time, then each subfolder recursively. Items that
        /// fail to delete are left behind without notice. GetFiles throws when the folder does not
        /// exist.
        /// </summary>
        private void CleanDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);

            foreach (var file in directory.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch { }
            }

            foreach (var folder in directory.GetDirectories())
            {
                try
                {
                    folder.Delete(true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Errors from starting the process are reported through Error.WriteLine with the ShowError
        /// level and are not thrown.
        /// </summary>
        private void OpenPath(string path)
        {
            try
            {
                ProcessUtils.Start(path);
            }
            catch (System.Exception e)
            {
                Error.WriteLine("[OpenService] OpenPath", e, Error.ErrorLevel.ShowError);
            }
        }

        /// <summary>
        /// Starts from the folder of path. Every pass first appends Values.PathRoot and normalizes
        /// the result with FileInfo.FullName, and only then searches, for up to five passes. If
        /// several files match, whichever GetFiles lists first is returned. Any exception ends the
        /// search with null.
        /// </summary>
        private string FindFile(string path, string search = "*")
        {
            try
            {
                string directory = Path.GetDirectoryName(path);
                for (int i = 0; i < 5; i++)
                {
                    directory = Path.Combine(directory, Values.PathRoot);
                    directory = new FileInfo(directory).FullName;
                    var files = Directory.GetFiles(directory, search);
                    foreach (var file in files)
                    {
                        return file;
                    }
                }
            }
            catch { }
            return null;
        }
    }
}
