/*
 * A plain holder of a user profile: every value is a getter and setter over a backing field, and
 * the class has no checks of its own.
 */
namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Profile fields filled by JsonHelper.Deserialize in UserService. ToString shows "Name -
    /// Company".
    /// </summary>
    public class UserData
    {
        private string _UserName;
        public string UserName { get => _UserName; set => _UserName = value; }
        private string _Name;
        public string Name { get => _Name; set => _Name = value; }
        private string _Company;
        public string Company { get => _Company; set => _Company = value; }
        private string _JobTitle;
        public string JobTitle { get => _JobTitle; set => _JobTitle = value; }
        private string _Industry;
        public string Industry { get => _Industry; set => _Industry = value; }
        private string _State;
        public string State { get => _State; set => _State = value; }
        private string _Country;
        public string Country { get => _Country; set => _Country = value; }
        private string _Language;
        public string Language { get => _Language; set => _Language = value; }
        private bool _AutodeskEmployee;
        public bool AutodeskEmployee { get => _AutodeskEmployee; set => _AutodeskEmployee = value; }
        /// <summary>
        /// Null values print as empty text, so a profile with neither Name nor Company gives just "
        /// - ".
        /// </summary>
        public override string ToString()
        {
            return $"{Name} - {Company}";
        }
    }
}
