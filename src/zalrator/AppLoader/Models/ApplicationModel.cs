/*
 * Holds one application entry for display: its name, path, expand and enable flags, and the
 * CommandModel items listed under it. ToolTip is rebuilt on each read from Name, the folder of
 * Path and both lists of loaded application names. IsBold and IsFolderNotEmpty ask a new
 * OpenService about Path on every read, so their value follows the file system at that moment and
 * is never cached.
 */
using zalrator.AppLoader.Services;
using zalrator.Revit.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace zalrator.AppLoader.Models
{
    /// <summary>
    /// Each property is a view of a private field; the setters' changes are raised by
    /// PropertyChanged.Fody, and Clear empties Items.
    /// </summary>
    public class ApplicationModel : ObservableObject
    {
        private bool isExpanded = true;
        private bool isEnabled = true;
        private string name;
        private string path;
        private ObservableCollection<CommandModel> items = new ObservableCollection<CommandModel>();
        private IList<string> loadedApplications;
        private IList<string> loadedDBApplications;

        public bool IsExpanded { get => isExpanded; set => isExpanded = value; }
        public bool IsEnabled { get => isEnabled; set => isEnabled = value; }
        public bool IsBold => IsFolderNotEmpty;
        public bool IsFolderNotEmpty => new OpenService().IsFolderNotAssemblyEmpty(Path);
        public string Name { get => name; set => name = value; }
        public string DisplayName => Name;
        public string Path { get => path; set => path = value; }
        public ObservableCollection<CommandModel> Items => items;
        public string ToolTip => GetToolTip();
        public IList<string> LoadedApplications { get => loadedApplications; set => loadedApplications = value; }
        public IList<string> LoadedDBApplications { get => loadedDBApplications; set => loadedDBApplications = value; }

        public override string ToString()
        {
            return string.Format("{0}", Name);
        }

        /// <summary>
        /// Each part adds a line ending in a newline, e.g. Name "X", Path "C:\a\b.dll" and
        /// LoadedApplications ["App"] give "Name: X\nFolder: C:\a\nApplication: App" once Trim
        /// drops the last newline.
        /// </summary>
        private string GetToolTip()
        {
            var toolTip = "Name: " + Name + "\n";
            if (!string.IsNullOrEmpty(Path))
            {
                // GetDirectoryName gives the folder that contains Path, so a file path shows its
                // parent folder rather than the file itself.
                var directory = System.IO.Path.GetDirectoryName(Path);
                toolTip = toolTip + "Folder: " + directory + "\n";
            }
            // Either list may be null; a null list just adds no lines.
            if (LoadedApplications != null)
            {
                foreach (var application in LoadedApplications)
                {
                    toolTip = toolTip + "Application: " + application + "\n";
                }
            }
            if (LoadedDBApplications != null)
            {
                foreach (var application in LoadedDBApplications)
                {
                    toolTip = toolTip + "DBApplication: " + application + "\n";
                }
            }
            // Trim removes the trailing newline left by the last appended line.
            return toolTip.Trim();
        }

        /// <summary>
        /// Empties Items first and then calls RefreshAllProperties, so every property is announced
        /// again after the collection changes.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            RefreshAllProperties();
        }
    }
}
