using System;
using zalrator.AppLoader.Views;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Builds MessageView windows; the title is folded into the message text unless it is the app
    /// title.
    /// </summary>
    public class MessageService
    {
        /// <summary>
        /// Show temporary Message in screen.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public MessageView ShowMessage(string message)
        {
            return Show(Values.AppTitle, message, false);
        }
        /// <summary>
        /// Show temporary Message in screen.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="milliseconds"></param>
        /// <returns></returns>
        public MessageView ShowMessageAutoClose(string message, long milliseconds = 10000)
        {
            // Closes by itself after the given time, 10000 ms by default; copying is disabled.
            return Show(Values.AppTitle, message, false).AutoClose(milliseconds);
        }

        /// <summary>
        /// Show Message in screen.
        /// </summary>
        public MessageView Show(string message, bool copyEnable = true)
        {
            return Show(Values.AppTitle, message, copyEnable);
        }
        /// <summary>
        /// Show Message in screen.
        /// </summary>
        public MessageView Show(string title, string message, bool copyEnable = true)
        {
            // Only a foreign title is shown, as "title : message"; the app title is implied.
            if (title != Values.AppTitle)
                message = title + " : " + message;
            MessageView messageView = new MessageView(message, copyEnable);
            messageView.ShowOrMessageBox();
            return messageView;
        }
        /// <summary>
        /// Show Exception in Screen.
        /// </summary>
        public MessageView Show(string title, Exception exception)
        {
            // The full exception text, stack included, is shown with copy enabled so it can be
            // pasted into a report.
            return Show(title, exception.ToString(), true);
        }
        /// <summary>
        /// Show Exception in Screen.
        /// </summary>
        public MessageView Show(Exception exception)
        {
            // Goes through the message-only overload, so no title prefix is added.
            return Show(exception.ToString(), true);
        }
    }
}
