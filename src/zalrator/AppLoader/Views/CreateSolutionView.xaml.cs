/*
 * Code-behind for a dialog at least 450 wide that sizes to its content, is owned by Revit, closes
 * on Esc and takes its icon and title from resources.
 */
using zalrator.AppLoader.Properties;
using zalrator.AppLoader.Views.Utils;
using zalrator.Revit.UI;

namespace zalrator.AppLoader.Views
{
    /// <summary>
    /// CreateSolutionView
    /// </summary>
    public partial class CreateSolutionView : System.Windows.Window
    {
        /// <summary>
        /// CreateSolutionView
        /// </summary>
        public CreateSolutionView()
        {
            InitializeComponent();
            Init();
            // Icon and title are set after Init and override anything the XAML gives them.
            Icon = ResourcesUtils.zalrator.GetBitmapSource();
            Title = fa.hi.Q();
        }

        void Init()
        {
            // Set Width
            this.Width = 450;
            this.MinWidth = 450;

            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            this.SetAutodeskOwner();

            this.AddCloseEvents();
            this.AddClosedFocusWindows();
        }
    }
}
