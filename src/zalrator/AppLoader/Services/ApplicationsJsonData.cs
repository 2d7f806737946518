using zalrator.IO.FileSetting;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// ApplicationsJsonDataMigration class.
    /// </summary>
    public class ApplicationsJsonDataMigration
    {
        /// <summary>
        /// Commands JsonData
        /// </summary>
        public List<ApplicationJsonData> Commands { get; set; } = new List<ApplicationJsonData>();

        /// <summary>
        /// Migration
        /// </summary>
        public ApplicationsJsonData Migration()
        {
            // Older format that keeps its list under "Commands". The result is a new list holding
            // the same entry objects, now under "Applications".
            return new ApplicationsJsonData() { Applications = Commands.ToList() };
        }
    }

    /// <summary>
    /// ApplicationsJsonData class.
    /// </summary>
    public class ApplicationsJsonData
    {
        /// <summary>
        /// Applications JsonData
        /// </summary>
        public List<ApplicationJsonData> Applications { get; set; } = new List<ApplicationJsonData>();


        /// <inheritdoc/>
        public override string ToString()
        {
            // Entries are numbered from 1 in list order, one a line.
            string text = "";
            int index = 0;
            foreach (var item in Applications)
            {
                text += $"{++index}: {item}{System.Environment.NewLine}";
            }
            return text;
        }
    }

    /// <summary>
    /// ApplicationJsonData class.
    /// </summary>
    public class ApplicationJsonData
    {
        /// <summary>
        /// Command Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Command Path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Command IsExpanded
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Flag to Enable Loader.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <inheritdoc/>
        public override string ToString()
        {
            // Path and IsEnabled are left out of the text.
            return $"{Name}, Expanded={IsExpanded}";
        }
    }
}
