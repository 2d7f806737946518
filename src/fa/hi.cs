// Plain stand-in for the class that hides the add-in's own strings (the resource A.e lies beside
// it). Those strings are not decoded here and no decoder is written: every member gives
// an empty string, which hides nothing and reveals nothing. The module loader still constructs,
// starts and stops its modules with these values.
namespace fa
{
    /// <summary>
    /// Hidden strings of the add-in; each is empty here (see the comment at the top of the file).
    /// </summary>
    internal static class hi
    {
        /// <summary>Hidden string.</summary>
        public static string a() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string i() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string j() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string k() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string l() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string m() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string n() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string t() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string u() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string J() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string K() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string L() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string M() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string N() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string O() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string P() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string Q() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string R() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string S() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string T() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string U() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string Fe() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string FF() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string Ff() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string FG() => string.Empty;
        /// <summary>Hidden string.</summary>
        public static string Fg() => string.Empty;
    }
}
