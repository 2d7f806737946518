/*
 * WPF page shown in the console's dockable pane. It binds to the shared ConsoleViewModel, adds
 * Ctrl+wheel zoom to the output box and a context menu with a Clear item, and tells Revit how to
 * host the pane.
 */
using Autodesk.Revit.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace zalrator.AppLoader.Consoles.View
{
    /// <summary>
    /// Interaction logic for ConsolePage.xaml
    /// </summary>
    public partial class ConsolePage : Page, IDisposable, IDockablePaneProvider
    {
        public ConsolePage()
        {
            // Setting the DataContext before InitializeComponent puts the view model in place
            // before the XAML elements are created.
            DataContext = Models.ConsoleViewModel.ViewModel;
            InitializeComponent();
            new ZoomFrameworkElement(TextBoxOutPut);
            GlobalKeyboard.AddLevelChangeKeyDown(this);
            this.ContextMenuOpening += (s, e) =>
            {
                var element = s as FrameworkElement;
                if (element.ContextMenu == null)
                {
                    element.ContextMenu = new ContextMenu();
                }
                // The menu is rebuilt on every opening, so it always holds exactly one Clear item.
                element.ContextMenu.Items.Clear();
                // InputGestureText only displays "Ctrl+L"; it does not bind the key.
                var menuItem = new MenuItem() { Header = "Clear", InputGestureText = "Ctrl+L" };
                menuItem.Click += (a, ev) =>
                {
                    AppConsole.Clear();
                };
                element.ContextMenu.Items.Add(menuItem);
            };
        }
        public void Dispose()
        {
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            const DockPosition dockPosition = DockPosition.Left;
            data.InitialState = new DockablePaneState()
            {
                DockPosition = dockPosition
            };
            // The pane starts hidden and docks on the left.
            data.VisibleByDefault = false;
            // A failure to build the contextual help is ignored, so the rest of the pane setup
            // still stands.
            try
            {
                data.ContextualHelp = new ContextualHelp(ContextualHelpType.Url, Constants.ChmFile);
            }
            catch
            {

            }
        }
    }
}
