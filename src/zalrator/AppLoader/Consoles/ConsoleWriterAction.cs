/*
 * Redirects Console.Out and Console.Error so that every write goes both to a callback and to the
 * writer that was in place before, which keeps existing output flowing. The constructor saves the
 * previous writers, and Dispose puts them back, which also discards any redirection installed
 * after this one.
 */
using System;
using System.IO;
using System.Security.Permissions;

namespace zalrator.AppLoader.Consoles
{
    public class ConsoleWriterAction : IDisposable
    {
        readonly TextWriter _OutTextWriter;
        readonly TextWriter _ErrorTextWriter;
        readonly StringWriterAction _OutWriterAction;
        readonly StringWriterAction _ErrorWriterAction;
        public ConsoleWriterAction(Action<string> actionOut, Action<string> actionError)
        {
            _OutTextWriter = Console.Out;
            _ErrorTextWriter = Console.Error;
            _OutWriterAction = new StringWriterAction(actionOut);
            _ErrorWriterAction = new StringWriterAction(actionError);
            Console.SetOut(new JoinStringWriter(_OutWriterAction, _OutTextWriter));
            Console.SetError(new JoinStringWriter(_ErrorWriterAction, _ErrorTextWriter));
        }

        public void Dispose()
        {
            Console.SetOut(_OutTextWriter);
            Console.SetError(_ErrorTextWriter);
        }
    }
}
