/*
 * Describes one command inside an application: its name, display text, description and path, plus
 * a tooltip text built from them and a ToString that returns Name.
 */
using zalrator.Revit.Mvvm;

namespace zalrator.AppLoader.Models
{
    public class CommandModel : ObservableObject
    {
        private string displayName;
        private string description;
        private string name;
        private string path;

        public string DisplayName { get => displayName; set => displayName = value; }
        public string Description { get => description; set => description = value; }
        public string Name { get => name; set => name = value; }
        public string Path { get => path; set => path = value; }
        public string ToolTip => GetToolTip();

        /// <summary>
        /// Plain concatenation, so a null field shows as empty text after its label instead of
        /// throwing.
        /// </summary>
        private string GetToolTip()
        {
            return "Name: " + Name + "\nText: " + DisplayName + "\nDescription: " + Description;
        }

        /// <summary>
        /// string.Format turns a null Name into an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", Name);
        }
    }
}
