/*
 * Code-behind for a message window. It shows the given text, can copy it to the clipboard with a
 * brief tooltip, and can close itself after a delay. If the dispatcher is shutting down, it falls
 * back to a plain MessageBox.
 */
using zalrator.AppLoader.Views.Utils;
using zalrator.Revit.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace zalrator.AppLoader.Views
{
    /// <summary>
    /// MessageView
    /// </summary>
    public partial class MessageView : Window
    {
        /// <summary>
        /// Null means no auto-close is pending. Timer_Tick sets it back to null after firing.
        /// </summary>
        DispatcherTimer timer;
        readonly string _message;

        /// <summary>
        /// MessageView
        /// </summary>
        public MessageView(string message, bool copyEnable = true)
        {
            InitializeComponent();
            InitializeWindow();
            Init();

            // With copyEnable false, the copy button is collapsed and its handlers never fire.
            if (copyEnable is false)
                CopyButton.Visibility = Visibility.Collapsed;

            this.message.Text = message;
            // Kept apart from the TextBox so Copy and the MessageBox fallback use the text
            // passed in.
            _message = message;
        }

        /// <summary>
        /// AutoClose after (milliseconds)
        /// </summary>
        /// <param name="milliseconds"></param>
        public MessageView AutoClose(long milliseconds)
        {
            // A second call while a timer is pending is ignored. The same window is returned so
            // the call can be chained with ShowOrMessageBox.
            if (timer != null)
                return this;
            timer = new DispatcherTimer(DispatcherPriority.Background, this.Dispatcher);
            timer.Tick += Timer_Tick;
            timer.Interval = TimeSpan.FromMilliseconds(milliseconds);
            timer.Start();
            return this;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // One-shot timer: it is stopped and cleared before closing. Errors from Close are
            // swallowed, for example when the window is already closed.
            timer.Stop();
            timer = null;
            try
            {
                this.Close();
            }
            catch
            {
                // Error
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Init()
        {
            // Width is fixed at 450 because MinWidth and MaxWidth equal it. Height starts at 450
            // and is capped at 900.
            this.Width = 450;
            this.Height = 450;

            this.MinWidth = this.Width;
            this.MaxWidth = this.Width;
            this.MaxHeight = 900;
        }

        /// <summary>
        /// Initialize <see cref="MessageView"/> properties and events.
        /// </summary>
        void InitializeWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.SetAutodeskOwner();

            this.AddCloseEvents();
            this.AddClosedFocusWindows();

            CloseButton.Click += (s, e) =>
            {
                this.Close();
            };

            var copyToolTip = new ToolTip { Content = fa.hi.R() };
            CopyButton.Click += (s, e) =>
            {
                // Copies the constructor's message, not the TextBox, so the text copied is the
                // text passed in.
                Clipboard.SetText(_message);
                CopyButton.ToolTip = copyToolTip;
                copyToolTip.IsOpen = true;
            };

            CopyButton.MouseLeave += (s, e) =>
            {
                // Removing the tooltip on leave means it appears only right after a click.
                CopyButton.ToolTip = null;
                copyToolTip.IsOpen = false;
            };
        }

        /// <summary>
        /// ShowOrMessageBox
        /// </summary>
        public void ShowOrMessageBox()
        {
            // Once the dispatcher is shutting down, a new window cannot be shown, so the same text
            // and title go to a standard MessageBox.
            if (this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
            {
                System.Windows.MessageBox.Show(_message, this.Title);
            }
            else
                Show();
        }
    }
}
