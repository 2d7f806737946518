/*
 * Re-shows a dockable pane after a document is opened or created, if that pane was last known to
 * be visible. Visibility changes for the watched Guid update DockableFrameShown. Each document
 * event reads that flag, calls Show when it is true, and then records the pane's actual state.
 * Initialize subscribes the three handlers and runs from the constructor, and Dispose unsubscribes
 * them while ignoring any error.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;

namespace zalrator.AppLoader.Consoles
{
    /// <summary>
    /// DockablePane Visible Service
    /// </summary>
    public class DockablePaneVisibleService : IDisposable
    {
        private Autodesk.Revit.UI.UIControlledApplication uiApp;
        private Guid paneGuid;
        /// <summary>
        /// Starts false, so the first document opened does not force the pane open.
        /// </summary>
        private bool DockableFrameShown = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application"></param>
        /// <param name="paneGuid"></param>
        public DockablePaneVisibleService(UIControlledApplication application, Guid paneGuid)
        {
            uiApp = application ?? throw new ArgumentNullException(DefaultValue.Empty);
            this.paneGuid = paneGuid;
            // Initialize is virtual and called from the constructor, so an override runs before a
            // derived constructor body.
            Initialize();
        }

        /// <summary>
        /// Initialize Events
        /// </summary>
        virtual public void Initialize()
        {
            uiApp.DockableFrameVisibilityChanged += UiApp_DockableFrameVisibilityChanged;
            uiApp.ControlledApplication.DocumentOpened += ControlledApplication_DocumentOpened;
            uiApp.ControlledApplication.DocumentCreated += ControlledApplication_DocumentCreated;
        }

        private void ControlledApplication_DocumentCreated(object sender, DocumentCreatedEventArgs e)
        {
            ShowDockablePane();
        }

        private void ControlledApplication_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            ShowDockablePane();
        }

        private void ShowDockablePane()
        {
            var pane = GetDockablePane();

            // If the pane cannot be found, the flag resets, and nothing is re-shown until a
            // visibility event sets it again.
            if (pane == null)
            {
                DockableFrameShown = false;
                return;
            }

            if (DockableFrameShown)
            {
                pane.Show();
            }
            // Reading IsShown after Show stores the pane's real state rather than the requested
            // one.
            DockableFrameShown = pane.IsShown();
        }

        private DockablePane GetDockablePane()
        {
            try
            {
                return uiApp.GetDockablePane(new DockablePaneId(paneGuid));
            }
            catch (Exception)
            {
            }
            return null;
        }

        private void UiApp_DockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            // Events for other panes are ignored.
            if (e.PaneId.Guid.Equals(paneGuid))
            {
                var shown = e.DockableFrameShown;
                DockableFrameShown = shown;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                uiApp.DockableFrameVisibilityChanged -= UiApp_DockableFrameVisibilityChanged;
                uiApp.ControlledApplication.DocumentOpened -= ControlledApplication_DocumentOpened;
                uiApp.ControlledApplication.DocumentCreated -= ControlledApplication_DocumentCreated;
            }
            catch
            {
            }
        }
    }
}
