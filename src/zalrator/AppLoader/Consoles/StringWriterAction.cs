/*
 * Two TextWriter helpers used to copy console output to more than one place. StringWriterAction
 * keeps text in its StringWriter buffer and also hands each written string to a callback.
 * JoinStringWriter forwards every write to each writer in its list, so a single Console.SetOut
 * target can feed both a capture writer and the previous console.
 */
using System;
using System.IO;
using System.Text;

namespace zalrator.AppLoader.Consoles
{
    public class StringWriterAction : StringWriter
    {
        readonly private Action<string> action;
        public StringWriterAction(Action<string> action) : base()
        {
            this.action = action;
        }

        public override void Write(string value)
        {
            base.Write(value);
            action?.Invoke(value);
        }

        public override void WriteLine(string value)
        {
            base.Write(value);
            action?.Invoke(value);
        }
    }

    public class JoinStringWriter : TextWriter
    {
        /// <summary>
        /// Null entries are skipped when writing, but Encoding reads the first entry, so the array
        /// needs at least one non-null writer first.
        /// </summary>
        private TextWriter[] textWriters;
        public JoinStringWriter(params TextWriter[] textWriters) : base()
        {
            this.textWriters = textWriters;
        }

        public override void Write(char value)
        {
            foreach (var textWriter in textWriters)
            {
                textWriter?.Write(value);
            }
            base.Write(value);
        }

        public override void Write(string value)
        {
            foreach (var textWriter in textWriters)
            {
                textWriter?.Write(value);
            }
        }

        public override void WriteLine(string value)
        {
            foreach (var textWriter in textWriters)
            {
                textWriter?.WriteLine(value);
            }
        }

        public override Encoding Encoding
        {
            get
            {
                return textWriters[0].Encoding;
            }
        }
    }
}
