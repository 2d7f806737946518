// Stands in for the maker's library zalrator.Revit.Api (not served): its licence check.
using zalrator.Revit.Api.Services;

namespace zalrator.Revit.Api
{
    /// <summary>
    /// The licence check of an add-in.
    /// </summary>
    public interface IApiController
    {
        /// <summary>
        /// True when the add-in is licensed.
        /// </summary>
        bool Check();

        /// <summary>
        /// True when the licence is a full one.
        /// </summary>
        bool IsFull();

        /// <summary>
        /// Shows the licence state with the message.
        /// </summary>
        void Show(string message);

        /// <summary>
        /// Sets the address of the licence server.
        /// </summary>
        void UpdateUri(string uri);

        /// <summary>
        /// Ends the licence session.
        /// </summary>
        void Finish();

        /// <summary>
        /// The file service of the licence server.
        /// </summary>
        IFileService GetFileService();
    }
}
