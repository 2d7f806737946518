/*
 * Floating console window, used when no dockable pane is available. It is titled with the
 * application version, themed, owned by the main Revit window, kept out of the taskbar, and closed
 * with Escape.
 */
using Autodesk.Windows;
using zalrator.Revit.UI;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace zalrator.AppLoader.Consoles.View
{
    /// <summary>
    /// Interaction logic for ConsoleWindow.xaml
    /// </summary>
    public partial class ConsoleWindow : Window
    {
        public ConsoleWindow()
        {            
            this.Title = Revit.App.AppVersion ?? string.Empty;
            InitializeComponent();

            InitializeProperties();

            AppLoader.Theme.ThemeManager.AddWindowTheme(this);

            this.Icon = Properties.ResourcesUtils.zalrator.GetBitmapSource();
        }

        private void InitializeProperties()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            // The window first sizes to its content, then switches to Manual after its first
            // render so that content changes do not override the user's resizing.
            this.ContentRendered += (o, e) => this.SizeToContent = SizeToContent.Manual;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var revit = new WindowInteropHelper(this);
            // Setting the owner through interop keeps the window above Revit's main window.
            revit.Owner = ComponentManager.ApplicationWindow;

            // Starts at 480 by 480 and can be resized between 480 and 1200 in each direction.
            this.MinHeight = 480;
            this.MinWidth = 480;

            this.Height = 480;
            this.Width = 480;

            this.MaxHeight = 1200;
            this.MaxWidth = 1200;

            AddCloseKeyCommand(this);
        }

        void AddCloseKeyCommand(Window window)
        {
            var commandBindingClose = new CommandBinding(ApplicationCommands.Close, (o, e) =>
            {
                if (o is Window w)
                {
                    w.Close();
                }
            });
            window.CommandBindings.Add(commandBindingClose);

            // Escape raises the Close command, which the binding above handles by closing the
            // window.
            var inputBindingClose = new InputBinding(ApplicationCommands.Close, new KeyGesture(System.Windows.Input.Key.Escape));
            window.InputBindings.Add(inputBindingClose);
        }
    }
}
