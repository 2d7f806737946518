using zalrator.AppLoader.Services;
using zalrator.Revit.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace zalrator.AppLoader.Models
{
    /// <summary>
    /// Every property is a read-only view of a private field. Nothing in this class assigns the
    /// fields except Clear, which empties Items.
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

        public bool IsExpanded => isExpanded;
        public bool IsEnabled => isEnabled;
        public bool IsBold => IsFolderNotEmpty;
        /// <summary>
        /// Recomputed on every read. A new OpenService checks the disk each time, and IsBold reads
        /// it too.
        /// </summary>
        public bool IsFolderNotEmpty => new OpenService().IsFolderNotAssemblyEmpty(Path);
        public string Name => name;
        public string DisplayName => Name;
        public string Path => path;
        public ObservableCollection<CommandModel> Items => items;
        public string ToolTip => GetToolTip();
        public IList<string> LoadedApplications => loadedApplications;
        public IList<string> LoadedDBApplications => loadedDBApplications;

        public override string ToString()
        {
            return string.Format("{0}", Name);
        }

        /// <summary>
        /// Adds one line per part that is present, and Trim drops the final newline. Name "X" with
        /// Path "C:\a\x.dll" gives "Name: X\nFolder: C:\a".
        /// </summary>
        private string GetToolTip()
        {
            var toolTip = "Name: " + Name + "\n";
            if (!string.IsNullOrEmpty(Path))
            {
                // Path points to a file, so only its folder is shown.
                var directory = System.IO.Path.GetDirectoryName(Path);
                toolTip = toolTip + "Folder: " + directory + "\n";
            }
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
            return toolTip.Trim();
        }

        /// <summary>
        /// Items is emptied first, so the refreshed properties show the empty list.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            RefreshAllProperties();
        }
    }
}
