/*
 * Couples console and debug capture to an IConsoleTraceListener. The constructor installs both
 * capture hooks immediately and routes standard output, error output and Debug messages to the
 * matching listener method, and Dispose removes both hooks. ConsolePaneIdentifiers supplies the
 * pane title and a Guid parsed anew on each call.
 */
using System;

namespace zalrator.AppLoader.Consoles
{
    public class ConsoleOutInterceptor : IDisposable
    {
        ConsoleWriterAction writerAction;
        DebugWriterAction debugWriter;
        readonly IConsoleTraceListener _listener;
        public ConsoleOutInterceptor(IConsoleTraceListener listener)
        {
            _listener = listener;
            writerAction = new ConsoleWriterAction(OnMessages, OnErrors);
            debugWriter = new DebugWriterAction(OnDebugs);
        }

        private void OnMessages(string str)
        {
            // With a null listener, captured messages are dropped.
            _listener?.OnConsoleOutLine(str);
        }

        private void OnErrors(string str)
        {
            _listener?.OnErrorOutLine(str);
        }

        private void OnDebugs(string str)
        {
            _listener?.OnDebugOutLine(str);
        }

        public void Dispose()
        {
            writerAction.Dispose();
            debugWriter.Dispose();
        }
    }

    public static class ConsolePaneIdentifiers
    {
        public static Guid GetGuid()
        {
            return new Guid(DefaultValue.DockablePaneId);
        }
        public static string GetName()
        {
            return "Console";
        }
    }
}
