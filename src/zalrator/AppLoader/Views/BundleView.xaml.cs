/*
 * Code-behind for a dialog that is held at 450 wide and sizes to its content. It is owned by the
 * Revit window, closes on Esc, and shows the tooltip binding from fa.hi.P() on any TextBox with
 * validation errors.
 */
using System.Windows;
using System.Windows.Controls;
using zalrator.Revit.UI;
using zalrator.AppLoader.Views.Utils;

namespace zalrator.AppLoader.Views
{
    /// <summary>
    /// BundleView
    /// </summary>
    public partial class BundleView : System.Windows.Window
    {
        /// <summary>
        /// Title that the view model gives this window.
        /// </summary>
        public const string DefaultTitle = "AppLoader Settings";

        /// <summary>
        /// BundleView
        /// </summary>
        public BundleView()
        {
            InitializeComponent();
            Init();
        }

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

            this.SetTextBoxErrorToolTipResource<TextBox>(this);
        }

        /// <summary>
        /// Builds a style for T with a trigger on Validation.HasError. While an error is present,
        /// ToolTip is bound to the element itself through the Binding built from fa.hi.P().
        /// </summary>
        void SetTextBoxErrorToolTipResource<T>(Window window) where T : FrameworkElement
        {
            Style textBoxInError = new Style(typeof(T));
            Trigger t = new Trigger() { Property = Validation.HasErrorProperty, Value = true };
            var toolTipBinding = new System.Windows.Data.Binding(fa.hi.P())
            {
                RelativeSource = System.Windows.Data.RelativeSource.Self
            };
            var setter = new Setter()
            {
                Property = ToolTipProperty,
                Value = toolTipBinding
            };
            t.Setters.Add(setter);
            textBoxInError.Triggers.Add(t);
            // Using typeof(T) as the resource key makes this the implicit style for every T in the
            // window without an explicit Style. It replaces any style already under that key.
            window.Resources[typeof(T)] = textBoxInError;
        }
    }
}
