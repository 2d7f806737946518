/*
 * Prints messages to the console, gated the same way as errors: WriteLine prints only when the
 * current level is at least the one passed, and the level starts at NotShowMessage. LevelChange
 * toggles the level and LevelChangeShow forces it on. MessageDebug.WriteLine is marked Conditional
 * on DEBUG2, so its calls are removed from builds without that symbol, and its body is empty.
 */
using System.Diagnostics;

namespace zalrator.AppLoader
{
    /// <summary>
    /// Message
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// MessageLevel
        /// </summary>
        public enum MessageLevel
        {
            /// <summary>
            /// Not Show Message 
            /// </summary>
            NotShowMessage = 0,
            /// <summary>
            /// Show Message 
            /// </summary>
            ShowMessage = 1,
        }
        /// <summary>
        /// Defaults to 0, NotShowMessage, so default-level messages are dropped until the level is
        /// raised.
        /// </summary>
        private static MessageLevel _MessageLevel;

        public static void LevelChangeShow()
        {
            // Unlike LevelChange this only turns output on; calling it again leaves it on.
            _MessageLevel = MessageLevel.ShowMessage;
        }

        public static void LevelChange()
        {
            switch (_MessageLevel)
            {
                case MessageLevel.NotShowMessage:
                    _MessageLevel = MessageLevel.ShowMessage;
                    break;
                case MessageLevel.ShowMessage:
                    _MessageLevel = MessageLevel.NotShowMessage;
                    break;
            }
            // Uses the new level as its own, so this line always prints.
            WriteLine($"Message Level: {_MessageLevel}", _MessageLevel);
        }

        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageLevel"></param>
        public static void WriteLine(string message, MessageLevel messageLevel = MessageLevel.ShowMessage)
        {
            // Messages passed NotShowMessage (0) always print, since every level is at least 0;
            // the keyboard help text relies on this to appear even with output off.
            if (_MessageLevel >= messageLevel)
            {
                message = "Message: " + message;
                System.Console.WriteLine(message);
            }
        }
    }

    /// <summary>
    /// MessageDebug
    /// </summary>
    public static class MessageDebug
    {
        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="message"></param>
        [Conditional("DEBUG2")]
        public static void WriteLine(object message)
        {

        }
    }
}
