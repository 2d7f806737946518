/*
 * Forwards System.Diagnostics.Debug output to a callback by adding a TraceListener for the
 * object's lifetime and removing it on Dispose.
 */
using System;
using System.Diagnostics;

namespace zalrator.AppLoader.Consoles
{
    public class DebugWriterAction : IDisposable
    {
        readonly LineTraceListener lineTraceListener;
        public DebugWriterAction(Action<string> actionDebug)
        {
            lineTraceListener = new LineTraceListener(actionDebug);
            Debug.Listeners.Add(lineTraceListener);
        }

        public void Dispose()
        {
            Debug.Listeners.Remove(lineTraceListener);
        }

        public class LineTraceListener : System.Diagnostics.TraceListener
        {
            readonly private Action<string> Callback;
            public LineTraceListener(Action<string> callback)
            {
                Callback = callback;
            }

            /// <summary>
            /// Write and WriteLine both pass the message unchanged, so a line written in pieces
            /// reaches the callback as several separate strings with no line ends.
            /// </summary>
            public override void Write(string message)
            {
                Callback?.Invoke(message);
            }

            public override void WriteLine(string message)
            {
                Callback?.Invoke(message);
            }
        }
    }
}
