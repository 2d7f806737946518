// Stands in for the maker's library zalrator.Revit.Api (not served): its licence check, which here always refuses.
using System;
using zalrator.Revit.Api.Services;

namespace zalrator.Revit.Api
{
    /// <summary>
    /// The licence check. The stand-in has no licence server, and no key, setting or date makes
    /// it pass: every check refuses.
    /// </summary>
    public class ApiController : IApiController
    {
        /// <inheritdoc/>
        public bool Check()
        {
            return false;
        }

        /// <inheritdoc/>
        public bool IsFull()
        {
            return false;
        }

        /// <inheritdoc/>
        public void Show(string message)
        {
            Console.WriteLine(message + Environment.NewLine + "No licence.");
        }

        /// <summary>
        /// The stand-in asks no server, so the address changes nothing.
        /// </summary>
        public void UpdateUri(string uri)
        {
        }

        /// <summary>
        /// No session was started, so there is nothing to end.
        /// </summary>
        public void Finish()
        {
        }

        /// <summary>
        /// Null: without a licence server there is no file service.
        /// </summary>
        public IFileService GetFileService()
        {
            return null;
        }
    }
}
