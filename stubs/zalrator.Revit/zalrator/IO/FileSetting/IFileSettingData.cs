// Stands in for the maker's library zalrator.IO.FileSetting (not served): a settings file's data.
using System;

namespace zalrator.IO.FileSetting
{
    /// <summary>
    /// Settings kept in a file.
    /// </summary>
    public interface IFileSettingData<T>
    {
        /// <summary>
        /// The settings: read from the file, and written to it when set.
        /// </summary>
        T Data { get; set; }

        /// <summary>
        /// Changes the settings and writes them to the file.
        /// </summary>
        void Update(Action<T> update);

        /// <summary>
        /// The path of the file.
        /// </summary>
        string GetFilePath();
    }
}
