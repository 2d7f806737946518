using zalrator.AppLoader.Text;
using System.Collections.Generic;

namespace zalrator.AppLoader.Consoles
{
    /// <summary>
    /// Console Buffer Line for be passed as string
    /// </summary>
    public class ConsoleBufferLines : ConsoleBufferLines<string>
    {
        /// <summary>
        /// Constructor for Console Buffer Line
        /// </summary>
        public ConsoleBufferLines() : base()
        {
        }
    }
    /// <summary>
    /// Console Buffer Lines
    /// </summary>
    public class ConsoleBufferLines<T>
    {
        /// <summary>
        /// Holds at most LineMax entries, dropping the oldest first.
        /// </summary>
        readonly private List<T> Lines;
        private int _LineMax;
        /// <summary>
        /// Line Max Count
        /// </summary>
        public int LineMax { get { return _LineMax; } set { _LineMax = value; } }

        /// <summary>
        /// Add Line
        /// </summary>
        /// <param name="value"></param>
        public void Add(T value)
        {
            Lines.Add(value);
            Resize();
        }

        /// <summary>
        /// Resize the Lines Max ammount
        /// </summary>
        private void Resize()
        {
            int count = Lines.Count;
            // Example: LineMax 1000 and 1003 lines remove the first 3; a lower LineMax takes
            // effect on the next Add or Get.
            if (count > LineMax)
            {
                Lines.RemoveRange(0, System.Math.Max(0, count - LineMax));
            }
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            Lines.Clear();
        }

        /// <summary>
        /// Get Text
        /// </summary>
        /// <returns></returns>
        public string Get()
        {
            Resize();
            // Copied so that reversing for newest-first output leaves the stored order intact.
            var lines = new List<T>(this.Lines);
            lines.Reverse();
            return string.Join(Constants.nl, lines);
        }

        public override string ToString()
        {
            return Get();
        }

        /// <summary>
        /// Console Buffer Lines
        /// </summary>
        public ConsoleBufferLines()
        {
            this.Lines = new List<T>();
            _LineMax = 1000;
        }
    }
}
