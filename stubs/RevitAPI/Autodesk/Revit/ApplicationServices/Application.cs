// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.DB.Events;
using System;
using System.IO;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The Revit session on the database side. The host creates it and raises its events.
    /// </summary>
    public class Application
    {
        /// <summary>
        /// The language of the session (set by the host).
        /// </summary>
        public LanguageType Language { get; set; } = LanguageType.English_USA;

        /// <summary>
        /// The signed-in user's id; empty when nobody is signed in.
        /// </summary>
        public string LoginUserId { get; set; } = string.Empty;

        /// <summary>
        /// The journal file of the session.
        /// </summary>
        public string RecordingJournalFilename { get; set; } = Path.Combine(Path.GetTempPath(), "journal.0001.txt");

        /// <summary>
        /// Appends a comment line to the journal.
        /// </summary>
        public void WriteJournalComment(string comment, bool timeStamp)
        {
            File.AppendAllText(RecordingJournalFilename, "' " + (timeStamp ? DateTime.Now + " " : string.Empty) + comment + Environment.NewLine);
        }

        /// <summary>
        /// Raised once Revit has finished starting.
        /// </summary>
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        /// <summary>
        /// Raised after a document is opened.
        /// </summary>
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;

        /// <summary>
        /// Raised after a document is created.
        /// </summary>
        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;

        /// <summary>
        /// Host side: raises <see cref="ApplicationInitialized"/>.
        /// </summary>
        public void RaiseApplicationInitialized()
        {
            ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());
        }

        /// <summary>
        /// Host side: raises <see cref="DocumentOpened"/>.
        /// </summary>
        public void RaiseDocumentOpened()
        {
            DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs());
        }

        /// <summary>
        /// Host side: raises <see cref="DocumentCreated"/>.
        /// </summary>
        public void RaiseDocumentCreated()
        {
            DocumentCreated?.Invoke(this, new DocumentCreatedEventArgs());
        }
    }
}
