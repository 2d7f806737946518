// Stands in for the maker's sign-in library zalrator.Revit.Aps (not served): signs nobody in.
namespace zalrator.Revit
{
    /// <summary>
    /// The sign-in to the maker's online services.
    /// </summary>
    public class Aps
    {
        /// <summary>
        /// The one sign-in of the process.
        /// </summary>
        public static Aps Instance { get; } = new Aps();

        /// <summary>
        /// Starts the sign-in; the stand-in has no service to reach, so nobody is signed in.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
