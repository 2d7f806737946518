// Stands in for Revit's API (Revit is the host and can't be had here): only what the add-in calls.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// The session as an application sees it while starting or stopping; it shares the session's
    /// events, ribbon and panes.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly UIApplication application;

        internal UIControlledApplication(UIApplication application)
        {
            this.application = application;
            ControlledApplication = new ControlledApplication(application.Application);
        }

        /// <summary>
        /// The database side of the session.
        /// </summary>
        public ControlledApplication ControlledApplication { get; }

        /// <summary>
        /// The add-in Revit is calling into.
        /// </summary>
        public AddInId ActiveAddInId => application.ActiveAddInId;

        /// <summary>
        /// Adds a tab to the ribbon.
        /// </summary>
        public void CreateRibbonTab(string tabName)
        {
            ComponentManager.Ribbon.Tabs.Add(new RibbonTab { Id = tabName, Title = tabName });
        }

        /// <summary>
        /// Adds a panel to a tab.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var tab = ComponentManager.Ribbon.FindTab(tabName) ?? throw new ArgumentException("No ribbon tab " + tabName, nameof(tabName));
            var panel = new Autodesk.Windows.RibbonPanel { Source = new RibbonPanelSource { Id = "CustomCtrl_%" + tabName + "%" + panelName, Name = panelName, Title = panelName } };
            tab.Panels.Add(panel);
            return new RibbonPanel(panel);
        }

        /// <summary>
        /// Registers a dockable pane; its provider is set up at once.
        /// </summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            DockablePane.Register(id, application, provider);
        }

        /// <summary>
        /// The registered pane with this id; throws when there is none.
        /// </summary>
        public DockablePane GetDockablePane(DockablePaneId id)
        {
            return DockablePane.Get(id);
        }

        /// <summary>
        /// Raised when Revit is idle.
        /// </summary>
        public event EventHandler<IdlingEventArgs> Idling
        {
            add { application.Idling += value; }
            remove { application.Idling -= value; }
        }

        /// <summary>
        /// Raised when a dockable pane is shown or hidden.
        /// </summary>
        public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged
        {
            add { application.DockableFrameVisibilityChanged += value; }
            remove { application.DockableFrameVisibilityChanged -= value; }
        }

        /// <summary>
        /// Raised before a view becomes active.
        /// </summary>
        public event EventHandler<ViewActivatingEventArgs> ViewActivating
        {
            add { application.ViewActivating += value; }
            remove { application.ViewActivating -= value; }
        }

        /// <summary>
        /// Raised after a view became active.
        /// </summary>
        public event EventHandler<ViewActivatedEventArgs> ViewActivated
        {
            add { application.ViewActivated += value; }
            remove { application.ViewActivated -= value; }
        }
    }
}
