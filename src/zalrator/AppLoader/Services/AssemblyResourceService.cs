/*
 * Finds resource content, either images or text, first as a loose file in a resources folder near
 * the executing assembly and then as a manifest resource embedded in it. FindFile probes a fixed
 * list of locations. GetBitmapSource and GetContentFile use FindFile first and fall back to the
 * manifest lookups, which try three resource names in turn. SetContentFile overwrites the file
 * that FindFile locates, or else writes into the first folder that FindResourcesDirectory finds.
 * GetResourcesDirectory works out its folder on its own and creates it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Media.Imaging;

namespace zalrator.AppLoader.Services
{
    internal class AssemblyResourceService
    {
        private const string Resources = "Resources";

        public string GetDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public Assembly GetAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Tries three names and returns the first that decodes: the bare name, then assembly name
        /// + Values.BundleVersion + name, then assembly name + Values.ResourcesNamespace + name. It
        /// returns null when none of them decodes.
        /// </summary>
        private BitmapSource GetManifestBitmapSource(string name)
        {
            string assemblyName = GetAssembly().GetName().Name;
            BitmapSource bitmapSource = CreateManifestBitmapSource(name);
            if (bitmapSource != null)
                return bitmapSource;
            bitmapSource = CreateManifestBitmapSource(assemblyName + Values.BundleVersion + name);
            if (bitmapSource != null)
                return bitmapSource;
            bitmapSource = CreateManifestBitmapSource(assemblyName + Values.ResourcesNamespace + name);
            if (bitmapSource != null)
                return bitmapSource;
            return null;
        }

        /// <summary>
        /// Any failure gives null, so the caller can move on to its next candidate name. That
        /// covers a missing resource, where BitmapFrame.Create gets a null stream and throws, and
        /// also data that cannot be decoded.
        /// </summary>
        private BitmapSource CreateManifestBitmapSource(string resourceName)
        {
            try
            {
                return BitmapFrame.Create(GetAssembly().GetManifestResourceStream(resourceName));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same three-name fallback as GetManifestBitmapSource, but reads the resource as
        /// text.
        /// </summary>
        private string GetManifestContent(string name)
        {
            string assemblyName = GetAssembly().GetName().Name;
            string content = ReadManifestContent(name);
            if (content != null)
                return content;
            content = ReadManifestContent(assemblyName + Values.BundleVersion + name);
            if (content != null)
                return content;
            content = ReadManifestContent(assemblyName + Values.ResourcesNamespace + name);
            if (content != null)
                return content;
            return null;
        }

        /// <summary>
        /// A missing resource returns null. Embedded text is decoded with Encoding.Default, while
        /// loose files in ReadFileContent are decoded as UTF-8.
        /// </summary>
        private string ReadManifestContent(string resourceName)
        {
            using (Stream stream = GetAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    return null;
                using (StreamReader reader = new StreamReader(stream, Encoding.Default))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// A loose file takes priority over an embedded resource. If a file is found but cannot be
        /// decoded, the result is null and the manifest is not tried.
        /// </summary>
        public BitmapSource GetBitmapSource(string name)
        {
            string file = FindFile(name);
            if (file != null)
                return CreateFileBitmapSource(file);
            return GetManifestBitmapSource(name);
        }

        private BitmapSource CreateFileBitmapSource(string file)
        {
            try
            {
                // Decoded at once (OnLoad), so the file is closed and not kept locked.
                using (var stream = File.OpenRead(file))
                {
                    return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
            }
            catch
            {
                return null;
            }
        }

        public BitmapSource GetImage()
        {
            return GetBitmapSource(Values.ResourceImage);
        }

        /// <summary>
        /// Creates name inside the first existing folder from FindResourcesDirectory only when no
        /// existing file is found. It returns false only when neither the file nor a folder is
        /// found. Errors from the write itself are not caught and propagate to the caller.
        /// </summary>
        public bool SetContentFile(string name, string content)
        {
            string file = FindFile(name);
            if (file != null)
            {
                File.WriteAllText(file, content, Encoding.UTF8);
                return true;
            }
            file = FindResourcesDirectory();
            if (file != null)
            {
                file = Path.Combine(file, name);
                File.WriteAllText(file, content, Encoding.UTF8);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Probes directory/PathRoot/PathRoot/PathRoot/ResourcesDirectory/name, then the same path
        /// with two and then one Values.PathRoot segment, then directory/ResourcesDirectory/name,
        /// and finally directory/name. The first file that exists wins; otherwise the result is
        /// null.
        /// </summary>
        private string FindFile(string name)
        {
            string directory = GetDirectory();
            string file = Path.Combine(directory, Values.PathRoot, Values.PathRoot, Values.PathRoot, Values.ResourcesDirectory, name);
            if (File.Exists(file))
                return file;
            file = Path.Combine(directory, Values.PathRoot, Values.PathRoot, Values.ResourcesDirectory, name);
            if (File.Exists(file))
                return file;
            file = Path.Combine(directory, Values.PathRoot, Values.ResourcesDirectory, name);
            if (File.Exists(file))
                return file;
            file = Path.Combine(directory, Values.ResourcesDirectory, name);
            if (File.Exists(file))
                return file;
            file = Path.Combine(directory, name);
            if (File.Exists(file))
                return file;
            return null;
        }

        /// <summary>
        /// Checks at most five ancestors, starting at the parent of path, so the folder path names
        /// is never checked itself. Example: for path X\Proj\bin\Debug it checks bin, then Proj. It
        /// matches when Values.ProjectDirectoryName equals the folder name, ignoring case. Past the
        /// root the name becomes null, and the comparison just fails.
        /// </summary>
        private bool TryFindProjectDirectory(string path, out string projectDirectory)
        {
            projectDirectory = null;
            string directory = Path.GetDirectoryName(path);
            for (int i = 0; i < 5; i++)
            {
                string name = Path.GetFileName(directory);
                if (Values.ProjectDirectoryName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    projectDirectory = directory;
                    return true;
                }
                directory = Path.GetDirectoryName(directory);
            }
            return false;
        }

        /// <summary>
        /// Defaults to assembly directory/PathRoot/ResourcesDirectory, or uses
        /// ProjectDirectory/ResourcesDirectory when a project folder is found above the assembly.
        /// Creation errors are swallowed, so the returned folder may not exist. It does not use
        /// FindResourcesDirectory, so the two methods can name different folders.
        /// </summary>
        public string GetResourcesDirectory()
        {
            string directory = GetDirectory();
            string resourcesDirectory = Path.Combine(directory, Values.PathRoot, Values.ResourcesDirectory);
            if (TryFindProjectDirectory(directory, out string projectDirectory))
            {
                resourcesDirectory = Path.Combine(projectDirectory, Values.ResourcesDirectory);
            }
            try
            {
                if (!Directory.Exists(resourcesDirectory))
                    Directory.CreateDirectory(resourcesDirectory);
            }
            catch { }
            return resourcesDirectory;
        }

        /// <summary>
        /// Probes in the same order as FindFile. The last candidate is the assembly directory
        /// itself, because Path.Combine with a single argument returns that argument unchanged.
        /// </summary>
        private string FindResourcesDirectory()
        {
            string directory = GetDirectory();
            string resourcesDirectory = Path.Combine(directory, Values.PathRoot, Values.PathRoot, Values.PathRoot, Values.ResourcesDirectory);
            if (Directory.Exists(resourcesDirectory))
                return resourcesDirectory;
            resourcesDirectory = Path.Combine(directory, Values.PathRoot, Values.PathRoot, Values.ResourcesDirectory);
            if (Directory.Exists(resourcesDirectory))
                return resourcesDirectory;
            resourcesDirectory = Path.Combine(directory, Values.PathRoot, Values.ResourcesDirectory);
            if (Directory.Exists(resourcesDirectory))
                return resourcesDirectory;
            resourcesDirectory = Path.Combine(directory, Values.ResourcesDirectory);
            if (Directory.Exists(resourcesDirectory))
                return resourcesDirectory;
            resourcesDirectory = Path.Combine(directory);
            if (Directory.Exists(resourcesDirectory))
                return resourcesDirectory;
            return null;
        }

        /// <summary>
        /// Returns null only when neither a loose file nor any of the three manifest names is
        /// found.
        /// </summary>
        public string GetContentFile(string name)
        {
            string file = FindFile(name);
            if (file != null)
                return ReadFileContent(file);
            return GetManifestContent(name);
        }

        /// <summary>
        /// Reads as UTF-8, the same encoding SetContentFile writes. Errors from File.OpenRead, such
        /// as a file deleted after FindFile saw it, propagate to the caller.
        /// </summary>
        private string ReadFileContent(string file)
        {
            using (Stream stream = File.OpenRead(file))
            {
                if (stream == null)
                    return null;
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
