/*
 * Persists the application list in "Applications.json" through one static FileSettingDocument
 * shared by every instance. Constructing an instance migrates entries from the legacy
 * "Commands.json" when the current list is empty. Update either replaces the whole list or upserts
 * one entry by name and keeps the list sorted by name.
 */
using zalrator.IO.FileSetting;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// CommandFileService
    /// </summary>
    public class CommandFileService
    {
        private const string FileName = "Applications.json";
        /// <summary>
        /// Static, so every CommandFileService reads and writes the same settings object.
        /// </summary>
        private static IFileSettingData<ApplicationsJsonData> fileSetting = new FileSettingDocument<ApplicationsJsonData>(FileName);

        /// <summary>
        /// CommandFileService Constructor.
        /// </summary>
        public CommandFileService()
        {
            Convert();
        }

        private void Convert()
        {
            // Migration runs whenever the list is empty, so an emptied list is refilled from
            // "Commands.json" on the next construction if that file still deserializes.
            if (fileSetting.Data.Applications.Count == 0)
            {
                var jsonService = new JsonService();
                // A null result leaves the current data untouched.
                var applicationsMigration = jsonService.JsonDeserializeFile<ApplicationsJsonDataMigration>("Commands.json");
                if (applicationsMigration != null)
                {
                    fileSetting.Data = applicationsMigration.Migration();
                    System.Console.WriteLine("AppLoader: Migration: " + fileSetting.GetFilePath());
                }
            }
        }

        /// <summary>
        /// Load the Commands from "Commands.json"
        /// </summary>
        /// <returns>Commands list.</returns>
        public ApplicationsJsonData Load()
        {
            // Falls back to an empty list when the setting holds no data.
            return fileSetting.Data ?? new ApplicationsJsonData();
        }

        /// <summary>
        /// Update the "Commands.json" with list of Commands.
        /// </summary>
        /// <param name="applications">list of Commands</param>
        public void Update(IEnumerable<ApplicationJsonData> applications)
        {
            fileSetting.Data = new ApplicationsJsonData() { Applications = applications.ToList() };
        }

        /// <summary>
        /// Update the "Commands.json" with a Command
        /// </summary>
        /// <param name="name">Command name</param>
        /// <param name="path">Command path</param>
        /// <param name="IsExpanded">Command IsExpanded</param>
        /// <returns>Commands list.</returns>
        public ApplicationsJsonData Update(string name, string path, bool IsExpanded)
        {
            fileSetting.Update(Apply);

            void Apply(ApplicationsJsonData data)
            {
                // An entry with the same name (exact, case-sensitive match) is replaced by a new
                // one. The replacement's IsEnabled is reset to its default of true.
                var exists = data.Applications.FirstOrDefault(e => e.Name == name);
                if (exists != null) data.Applications.Remove(exists);
                data.Applications.Add(new ApplicationJsonData() { Name = name, Path = path, IsExpanded = IsExpanded });
                // Sorts with the default string comparer.
                data.Applications = data.Applications.OrderBy(e => e.Name).ToList();
            }

            // Returns the shared data as it stands after the update.
            return Load();
        }
    }
}
