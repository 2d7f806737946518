/*
 * Writes byte arrays, bitmaps, streams or text to files under a folder and records each path.
 * Dispose then deletes every file recorded. The folder defaults to the executing assembly's
 * directory. A file already at the target path is deleted before writing, and a null name is
 * replaced with Values.Empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    public class ResourceCreator : IDisposable
    {
        private string Folder
        {
            get { return folder; }
            set { folder = value; }
        }

        /// <summary>
        /// List of files to be removed
        /// </summary>
        List<string> files = new List<string>();
        /// <summary>
        /// Path.Combine with a single argument returns it unchanged, so this is simply the assembly
        /// directory.
        /// </summary>
        string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        /// <summary>
        /// Passing null keeps the assembly directory as the default folder.
        /// </summary>
        public ResourceCreator(string folder = null)
        {
            if (folder != null)
                Folder = folder;
        }

        public string AddFile(string name, byte[] bytes)
        {
            string file = Path.Combine(this.Folder, name ?? Values.Empty);
            string directory = Path.GetDirectoryName(file);

            // Directory.Exists is given the file path, which is false for an ordinary file, so
            // CreateDirectory runs. It does nothing when the folder already exists. Example: a
            // name of img\a.png creates Folder\img. Only this overload creates folders.
            if (!Directory.Exists(file)) Directory.CreateDirectory(directory);
            if (File.Exists(file)) File.Delete(file);

            File.WriteAllBytes(file, bytes);
            files.Add(file);
            return file;
        }

        public string AddFile(string name, Bitmap icon)
        {
            string file = Path.Combine(this.Folder, name ?? Values.Empty);
            if (File.Exists(file)) File.Delete(file);

            icon.Save(file);
            files.Add(file);
            return file;
        }
        public string AddFile(string name, Stream stream)
        {
            string file = Path.Combine(this.Folder, name ?? Values.Empty);
            if (File.Exists(file)) File.Delete(file);

            // CopyTo copies from the stream's current position to its end.
            using (var fileStream = new FileStream(file, FileMode.Create)) stream.CopyTo(fileStream);
            files.Add(file);
            return file;
        }

        public string AddFile(string name, string text)
        {
            string file = Path.Combine(this.Folder, name ?? Values.Empty);
            if (File.Exists(file)) File.Delete(file);

            // WriteLine adds a line terminator, so the file always ends with a newline after the
            // text.
            using (StreamWriter sw = File.CreateText(file)) sw.WriteLine(text);
            files.Add(file);
            return file;
        }

        /// <summary>
        /// Deletes every recorded path and ignores failures such as a file in use. The list is then
        /// cleared, so a second Dispose deletes nothing.
        /// </summary>
        public void Dispose()
        {
            foreach (string path in files)
            {
                try
                {
                    File.Delete(path);
                }
                catch { }
            }
            files.Clear();
        }
    }
}
