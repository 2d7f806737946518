/*
 * Works out a bundle name and version from a URL and makes a per-user plugins folder for that
 * bundle. It then downloads and extracts the bundle with BundleService, turning the service's
 * completion, progress and exception events into a Task<bool> that the caller can await.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services.Bundle
{
    public static class ApplicationBundleUtils
    {
        public static string GetBundleName(string bundleUrl)
        {
            return GetBundleName(bundleUrl, out _);
        }

        /// <summary>
        /// First replaces Values.BundleName with Values.BundleVersion in the file name and matches
        /// Values.RegexPattern. Failing that, a name ending in Values.ZipExtension loses the
        /// extension, and its parent folder becomes the version if it has two or more dot-separated
        /// parts. Example: a parent named 1.0.3 splits into three parts, so the version is 1.0.3.
        /// In every other case the name is an empty string and bundleVersion stays null.
        /// </summary>
        public static string GetBundleName(string bundleUrl, out string bundleVersion)
        {
            string fileName = Path.GetFileName(bundleUrl);
            if (TryBundleNameVersion(fileName.Replace(Values.BundleName, Values.BundleVersion), out string bundleName, out bundleVersion))
                return bundleName;

            if (fileName.EndsWith(Values.ZipExtension))
            {
                string bundleZip = fileName.Substring(0, fileName.Length - Values.ZipExtension.Length);

                var parentName = Path.GetFileName(Path.GetDirectoryName(bundleUrl));
                // When parentName is null, the lifted comparison null >= 2 is false, so the
                // version is left unchanged.
                if (parentName?.Split(new char[] { '.' }).Length >= 2)
                {
                    bundleVersion = parentName;
                }

                return bundleZip;
            }
            return string.Empty;
        }

        /// <summary>
        /// Group 1 of the match is the name and group 2 is the version. Both outputs stay null when
        /// there is no match.
        /// </summary>
        public static bool TryBundleNameVersion(string bundleFileName, out string bundleName, out string bundleVersion)
        {
            bundleName = null;
            bundleVersion = null;

            string pattern = Values.RegexPattern;
            Match match = Regex.Match(bundleFileName, pattern);

            if (match.Success)
            {
                bundleName = match.Groups[1].Value;
                bundleVersion = match.Groups[2].Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An empty bundle name returns an already completed false task, and nothing is downloaded.
        /// Otherwise the target folder is created under the current user's plugins location before
        /// the download starts.
        /// </summary>
        public static Task<bool> DownloadAsync(string urlBundle)
        {
            var bundleName = ApplicationBundleUtils.GetBundleName(urlBundle, out string bundleVersion);
            if (string.IsNullOrEmpty(bundleName))
                return Task.FromResult(false);

            Console.WriteLine($"{bundleName}{Values.BundleName}{bundleVersion}");

            var folder = ApplicationPluginsUtils.CreateApplicationPluginsFolder(bundleName, ApplicationPluginsUtils.ApplicationPluginsFolder.CurrentUser);

            return DownloadAsync(folder, urlBundle);
        }

        /// <summary>
        /// The success flag is captured by the handlers, so an exception event makes a later
        /// completion event resolve false. Only the first TrySet call settles the task; any later
        /// calls are ignored.
        /// </summary>
        internal static Task<bool> DownloadAsync(string path, string url)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            var bundleService = new zalrator.Revit.Api.Services.BundleService(path);
            bundleService.ContinueExtractFileWhenException = true;
            var success = true;

            bundleService.DownloadFileCompleted += () =>
            {
                Console.WriteLine("Download Completed: " + bundleService.GetDirectoryPath());
                taskCompletionSource.TrySetResult(success);
            };

            bundleService.DownloadExtractFileChanged += (s) =>
            {
                Console.WriteLine("Extracting: " + s);
            };

            // ContinueExtractFileWhenException is set true just above, so the immediate
            // TrySetException is skipped. The task is faulted only if it is still pending three
            // seconds later.
            bundleService.DownloadFileException += (e) =>
            {
                Console.WriteLine("Download Exception: " + e.Message);
                success = false;
                if (!bundleService.ContinueExtractFileWhenException)
                {
                    taskCompletionSource.TrySetException(e);
                }
                // This source cancels itself after three seconds. The registered callback then
                // tries to fault the task and disposes the source.
                var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(3));
                cancellationTokenSource.Token.Register(() =>
                {
                    taskCompletionSource?.TrySetException(e);
                    cancellationTokenSource.Dispose();
                });
            };

            Console.WriteLine("Downloading: " + url);
            // When Download returns false, the task resolves false at once instead of waiting for
            // events.
            if (!bundleService.Download(url))
            {
                Console.WriteLine("Download Fail");
                taskCompletionSource.TrySetResult(false);
            }

            return taskCompletionSource.Task;
        }
    }
}
