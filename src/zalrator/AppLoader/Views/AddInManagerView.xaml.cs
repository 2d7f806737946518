using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using zalrator.Revit.UI;
using zalrator.AppLoader.Views.Utils;

namespace zalrator.AppLoader.Views
{
    /// <summary>
    /// AddInManagerView
    /// </summary>
    public partial class AddInManagerView : Window
    {
        static AddInManagerView()
        {
            // A class handler fires for every TreeViewItem in the process, not just this window,
            // and lives as long as the process, so it is registered once and holds no window.
            // The preview event tunnels from the outermost item to the clicked one, so the clicked
            // item is selected last and stays selected.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), TreeViewItem.PreviewMouseRightButtonDownEvent, new RoutedEventHandler(SelectivelyIgnoreMouseButton));
        }

        /// <summary>
        /// AddInManagerView
        /// </summary>
        public AddInManagerView()
        {
            InitializeComponent();
            Init();
            InitializeSize();
        }

        /// <summary>
        /// Makes right-click select the item the way left-click does.
        /// </summary>
        private static void SelectivelyIgnoreMouseButton(object sender, RoutedEventArgs e)
        {
            ((TreeViewItem)sender).IsSelected = true;
        }

        /// <summary>
        /// Initialize Size
        /// </summary>
        public void InitializeSize()
        {
            this.Width = 450;
            this.MinWidth = 450;
            this.MaxWidth = 640;
            this.Height = 320;
        }

        /// <summary>
        /// Initialize <see cref="AddInManagerView"/> properties and events.
        /// </summary>
        void Init()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.SetAutodeskOwner();

            this.AddCloseEvents();
            this.AddClosedFocusWindows();
        }
    }
}
