// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB.Events;
using System;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The session as an application sees it while starting or stopping; it shares the session's events.
    /// </summary>
    public class ControlledApplication
    {
        private readonly Application application;

        internal ControlledApplication(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// The Revit release, e.g. "2024" (the major version of this API).
        /// </summary>
        public string VersionNumber => typeof(ControlledApplication).Assembly.GetName().Version.Major.ToString();

        /// <summary>
        /// Appends a comment line to the journal.
        /// </summary>
        public void WriteJournalComment(string comment, bool timeStamp)
        {
            application.WriteJournalComment(comment, timeStamp);
        }

        /// <summary>
        /// Raised once Revit has finished starting.
        /// </summary>
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized
        {
            add { application.ApplicationInitialized += value; }
            remove { application.ApplicationInitialized -= value; }
        }

        /// <summary>
        /// Raised after a document is opened.
        /// </summary>
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened
        {
            add { application.DocumentOpened += value; }
            remove { application.DocumentOpened -= value; }
        }

        /// <summary>
        /// Raised after a document is created.
        /// </summary>
        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated
        {
            add { application.DocumentCreated += value; }
            remove { application.DocumentCreated -= value; }
        }
    }
}
