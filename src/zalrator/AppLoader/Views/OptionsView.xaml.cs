/*
 * Code-behind for an options dialog fixed at 450 wide. It is owned by Revit, closes on Esc and
 * shows a per-row tooltip in its property grid.
 */
using System.Windows.Controls;
using zalrator.Revit.UI;
using zalrator.AppLoader.Views.Utils;

namespace zalrator.AppLoader.Views
{
    /// <summary>
    /// OptionsView
    /// </summary>
    public partial class OptionsView : System.Windows.Window
    {
        /// <summary>
        /// OptionsView
        /// </summary>
        public OptionsView()
        {
            InitializeComponent();
            Init();

            // Replaces any row style from the XAML. Each row's tooltip binds, through the Binding
            // from fa.hi.S(), to that row's data item.
            PropertyGrid.RowStyle = new System.Windows.Style(typeof(DataGridRow));
            PropertyGrid.RowStyle.Setters.Add(
                new System.Windows.Setter(
                    ToolTipService.ToolTipProperty, new System.Windows.Data.Binding(fa.hi.S())));
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        void Init()
        {
            this.Width = 450;
            this.MinWidth = 450;
            this.MaxWidth = 450;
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
