/*
 * Holds console text for display, and a static instance is shared. WriteLine optionally prefixes
 * every line of a value, appends it to a pending string and flushes that string into a line
 * buffer. NeedUpdate copies the buffer into Text only if a flush happened since the last copy and
 * the console is enabled.
 */
using zalrator.Revit.Mvvm;
using System;

namespace zalrator.AppLoader.Consoles.Models
{
    public class ConsoleViewModel : ObservableObject
    {
        string text;
        public string Text { get => text; set => text = value; }

        /// <summary>
        /// Text not yet moved into textLines. An empty string means there is nothing to flush.
        /// </summary>
        string append;

        bool enabled;
        public bool Enabled { get => enabled; set => enabled = value; }

        public void OnEnabledChanged()
        {
            Update();
        }

        bool showTime;
        public bool ShowTime { get => showTime; set => showTime = value; }

        bool showType;
        public bool ShowType { get => showType; set => showType = value; }

        string wrap;
        string Wrap { get => wrap; }

        ConsoleBufferLines textLines = new ConsoleBufferLines();

        public ConsoleViewModel()
        {
            Text = "";
            append = "";
        }

        public static ConsoleViewModel ViewModel = new ConsoleViewModel();

        public void Clear()
        {
            Text = "";
            append = "";
            textLines.Clear();
        }

        /// <summary>
        /// Starts true so that the first NeedUpdate copies the buffer. NeedUpdate resets it even
        /// while disabled, so text flushed then is not copied until another Update.
        /// </summary>
        bool _clear = true;
        public void NeedUpdate()
        {
            if(_clear && Enabled)
            {
                Text = textLines.Get();
            }
            _clear = false;
        }

        public void Update()
        {
            Append();
            _clear = true;
        }

        private void Append()
        {
            if (append == "")
                return;
            textLines.Add(append);
            append = "";
        }

        private void AddTimeStamp()
        {
            append += DateTime.Now.ToString("HH:mm:ss.ffff");
            append += " ";
        }

        public void WriteLine(string value, string type)
        {
            // With both flags on, "a" + NewLine + "b" becomes "[12:00:01.2345 - Out] a" and
            // "[12:00:01.2345 - Out] b". The Replace below repeats the prefix after every embedded
            // newline.
            if (showTime | showType)
            {
                var prefix = "";
                prefix += "[";
                if (showTime) prefix += DateTime.Now.ToString("HH:mm:ss.ffff");
                if (showTime & showType) prefix += " - ";
                if (showType) prefix += type;
                prefix += "]";
                prefix += " ";

                value = prefix + value;
                value = value.Replace(Environment.NewLine, Environment.NewLine + prefix);
            }
            append += value;
            append += Environment.NewLine;
            Update();
        }

    }

}
