/*
 * Shows a folder picker or a picker for a single .dll file and returns the resulting path. Both
 * dialogs are modal and block the calling UI thread until they close.
 */
using System.Windows.Forms;

namespace zalrator.AppLoader.Services
{
    public class FilePathService
    {
        public string GetPathFolder(string location)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = location;
            if (folderBrowserDialog.ShowDialog().ToString() != string.Empty)
                location = folderBrowserDialog.SelectedPath;
            return location;
        }

        public string GetPathDll()
        {
            string filePath = string.Empty;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "Assembly (.dll)|*.dll",
                FilterIndex = 1,
                Multiselect = false
            };
            // ShowDialog returns a nullable bool, so only a confirmed choice sets the path, and a
            // cancel or close returns an empty string.
            if (openFileDialog.ShowDialog() == true)
                filePath = openFileDialog.FileName;
            return filePath;
        }
    }
}
