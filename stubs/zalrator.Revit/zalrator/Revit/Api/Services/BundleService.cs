// Stands in for the maker's library zalrator.Revit.Api.Services (not served): downloads a .bundle.zip and extracts it.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;

namespace zalrator.Revit.Api.Services
{
    /// <summary>
    /// Downloads a bundle from a URL or a local path and extracts it into a folder, in the
    /// background, reporting through its events.
    /// </summary>
    public class BundleService
    {
        private readonly string directoryPath;

        /// <summary>
        /// A service that extracts into the folder <paramref name="path"/>.
        /// </summary>
        public BundleService(string path)
        {
            directoryPath = path;
        }

        /// <summary>
        /// When set, an error on one entry is reported and the other entries are still extracted,
        /// and the download still completes; otherwise the first error ends it.
        /// </summary>
        public bool ContinueExtractFileWhenException { get; set; }

        /// <summary>
        /// Raised at the end of the download and extraction.
        /// </summary>
        public event Action DownloadFileCompleted;

        /// <summary>
        /// Raised with the name of each entry extracted.
        /// </summary>
        public event Action<string> DownloadExtractFileChanged;

        /// <summary>
        /// Raised with each error.
        /// </summary>
        public event Action<Exception> DownloadFileException;

        /// <summary>
        /// The folder the bundle is extracted into.
        /// </summary>
        public string GetDirectoryPath()
        {
            return directoryPath;
        }

        /// <summary>
        /// Starts downloading <paramref name="url"/> (an http(s) address or an existing local file)
        /// and extracting it; false when it can't start.
        /// </summary>
        public bool Download(string url)
        {
            var local = File.Exists(url);
            if (!local && !(Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)))
                return false;

            Task.Run(() =>
            {
                var file = local ? url : Path.GetTempFileName();
                bool completed;
                try
                {
                    if (!local)
                    {
                        using (var client = new WebClient())
                        {
                            client.DownloadFile(url, file);
                        }
                    }
                    completed = Extract(file);
                }
                catch (Exception ex)
                {
                    DownloadFileException?.Invoke(ex);
                    completed = ContinueExtractFileWhenException;
                }
                finally
                {
                    if (!local)
                        File.Delete(file);
                }
                if (completed)
                    DownloadFileCompleted?.Invoke();
            });
            return true;
        }

        /// <summary>
        /// Extracts every entry; false when an error ended it.
        /// </summary>
        private bool Extract(string file)
        {
            using (var archive = ZipFile.OpenRead(file))
            {
                foreach (var entry in archive.Entries)
                {
                    try
                    {
                        var path = Path.Combine(directoryPath, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        // Entries ending in '/' are folders.
                        if (entry.Name.Length > 0)
                            entry.ExtractToFile(path, true);
                        DownloadExtractFileChanged?.Invoke(entry.FullName);
                    }
                    catch (Exception ex)
                    {
                        DownloadFileException?.Invoke(ex);
                        if (!ContinueExtractFileWhenException)
                            return false;
                    }
                }
            }
            return true;
        }
    }
}
