// Stands in for the maker's library zalrator.IO.FileSetting (not served): a JSON settings file.
using System;
using System.IO;
using zalrator.IO.FileSetting.Utils;

namespace zalrator.IO.FileSetting
{
    /// <summary>
    /// Settings kept as JSON in a file beside the assembly that defines <typeparamref name="T"/>,
    /// so they are there again after a restart.
    /// </summary>
    public class FileSettingDocument<T> : IFileSettingData<T> where T : class, new()
    {
        private readonly string filePath;
        private T data;

        /// <summary>
        /// Settings in the file <paramref name="fileName"/>; new settings while the file is missing.
        /// </summary>
        public FileSettingDocument(string fileName)
        {
            filePath = Path.Combine(Path.GetDirectoryName(typeof(T).Assembly.Location), fileName);
        }

        /// <inheritdoc/>
        public T Data
        {
            get => data ??= (File.Exists(filePath) ? File.ReadAllText(filePath).FromJson<T>() : null) ?? new T();
            set
            {
                data = value;
                File.WriteAllText(filePath, value.ToJson());
            }
        }

        /// <inheritdoc/>
        public void Update(Action<T> update)
        {
            var value = Data;
            update(value);
            Data = value;
        }

        /// <inheritdoc/>
        public string GetFilePath()
        {
            return filePath;
        }
    }
}
