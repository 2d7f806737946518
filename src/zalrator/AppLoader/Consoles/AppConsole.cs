/*
 * Hosts the add-in's output console inside Revit. Creating an instance redirects Console and Debug
 * output into the shared ConsoleViewModel, registers a dockable pane for it, and starts the
 * services that refresh the console and re-show the pane. The static members let commands show,
 * hide, clear or float the console without holding the instance. Output reaches the view model
 * through the listener callbacks, while both the Idling handler and a 750 ms timer call
 * NeedUpdate. Dispose puts the console writers back and detaches the handlers.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;

namespace zalrator.AppLoader.Consoles
{
    public class AppConsole : IConsoleTraceListener, IDisposable
    {
        // Static Application
        static private UIControlledApplication _Application;

        // Static Interceptor for Log Writer
        static private ConsoleOutInterceptor _Interceptor;

        readonly static private Models.ConsoleViewModel ViewModel = Models.ConsoleViewModel.ViewModel;

        static SimpleTimerAction _TimerAction;

        static DockablePaneVisibleService _DockablePaneVisibleService;

        /// <summary>
        /// Console Instance
        /// </summary>
        /// <param name="application"></param>
        public AppConsole(UIControlledApplication application)
        {
            _Application = application;
            // Constructing the interceptor redirects output at once, so lines written after this
            // point already reach ViewModel.
            _Interceptor = new ConsoleOutInterceptor(this);

            _Application.DockableFrameVisibilityChanged += Application_DockableFrameVisibilityChanged;

            _Application.Idling += Application_Idling;

            // Calls NeedUpdate every 750 ms, even while Revit is not idling.
            _TimerAction = new SimpleTimerAction(750, ViewModel.NeedUpdate);

            RegisterService(_Application);

            _DockablePaneVisibleService = new DockablePaneVisibleService(_Application, ConsolePaneIdentifiers.GetGuid());
        }

        private void Application_Idling(object sender, IdlingEventArgs e)
        {
            ViewModel.NeedUpdate();
            // Enabled follows whether either the pane or the floating window is present.
            ViewModel.Enabled = IsShown();
        }

        private void Application_DockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            if (e.PaneId.Guid.Equals(ConsolePaneIdentifiers.GetGuid()))
            {
                var shown = e.DockableFrameShown;

                // While a floating window exists it keeps the console enabled, so pane visibility
                // changes are ignored.
                if (_ConsoleWindow == default)
                    ViewModel.Enabled = shown;
            }
        }

        #region DockablePane
        public static DockablePane DockablePane
        {
            get
            {
                return GetDockablePane();
            }
        }
        #endregion

        #region Register
        private void RegisterService(UIControlledApplication application)
        {
            var page = new Consoles.View.ConsolePage();
            var paneId = new DockablePaneId(ConsolePaneIdentifiers.GetGuid());
            // Registers the pane only once per pane id.
            if (!DockablePane.PaneIsRegistered(paneId))
            {
                application.RegisterDockablePane(paneId, ConsolePaneIdentifiers.GetName(), page);
            }
        }

        private static DockablePane GetDockablePane()
        {
            var paneId = new DockablePaneId(ConsolePaneIdentifiers.GetGuid());
            // Any exception from the lookup becomes null, and every caller here uses
            // null-conditional access on the result.
            try
            {
                return _Application.GetDockablePane(paneId);
            }
            catch
            {
            }
            return null;
        }
        #endregion

        #region ConsoleWindow
        public static View.ConsoleWindow _ConsoleWindow { get; set; }
        public static void ConsoleWindow()
        {
            if (_ConsoleWindow == default)
            {
                _ConsoleWindow = new View.ConsoleWindow();
                _ConsoleWindow.DataContext = ViewModel;
                // Clearing the field on close makes the next call build a fresh window instead of
                // showing a closed one.
                _ConsoleWindow.Closing += (s, ev) => _ConsoleWindow = default;
                ViewModel.Enabled = true;
            }
            _ConsoleWindow?.Show();
            _ConsoleWindow?.Activate();
        }
        public static void ConsoleWindowClose()
        {
            _ConsoleWindow?.Close();
        }
        #endregion

        #region Show Console
        public static void ShowOrHide()
        {
            // A pane that exists and is hidden is shown; otherwise Hide runs, which does nothing
            // when there is no pane, and the floating window opens instead.
            if (DockablePane?.IsShown() == false)
            {
                Show();
            }
            else
            {
                Hide();
            }
            if (DockablePane == default)
            {
                ConsoleWindow();
            }
        }

        public static bool IsShown()
        {
            var consoleShowed = _ConsoleWindow != default;
            // True when the pane is visible or when a floating window exists.
            return (DockablePane?.IsShown() ?? false) || consoleShowed;
        }

        public static void Show()
        {
            DockablePane?.Show();
        }

        public static void Hide()
        {
            DockablePane?.Hide();
        }
        #endregion

        /// <summary>
        /// Clear Console
        /// </summary>
        public static void Clear()
        {
            ViewModel?.Clear();
        }

        /// <summary>
        /// Console Text Type
        /// </summary>
        public static void TextTypeShow()
        {
            if (ViewModel == null) return;

            // Each flag flips on its own, so if ShowType and ShowTime start out different they
            // stay different after every toggle.
            ViewModel.ShowType = !ViewModel.ShowType;
            ViewModel.ShowTime = !ViewModel.ShowTime;
        }

        public void OnConsoleOutLine(string text)
        {
            ViewModel.WriteLine(text, Text.TextLevel.Default);
        }

        public void OnErrorOutLine(string text)
        {
            ViewModel.WriteLine(text, Text.TextLevel.Error);
        }

        public void OnDebugOutLine(string text)
        {
            ViewModel.WriteLine(text, Text.TextLevel.Debug);
        }

        public void Dispose()
        {
            _Application.DockableFrameVisibilityChanged -= Application_DockableFrameVisibilityChanged;
            _Application.Idling -= Application_Idling;

            _TimerAction?.Dispose();
            _DockablePaneVisibleService?.Dispose();

            // Disposing the interceptor restores the saved Console writers and removes the Debug
            // listener.
            _Interceptor.Dispose();            
        }
    }
}
