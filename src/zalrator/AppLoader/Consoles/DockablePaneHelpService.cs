/*
 * Keeps the current element selection across a view activation: before a view activates it saves
 * and empties the selection, and after activation it puts the selection back. Start attaches the
 * two view handlers only on Revit versions below 2023 and only when the Add-Ins ribbon tab was
 * found, and Stop detaches them. _SelectionIds and _SelectionSaved carry the selection from the
 * first handler to the second.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;
using System;
using System.Collections.Generic;

namespace zalrator.AppLoader.Consoles
{
    public class DockablePaneHelpService : IDisposable
    {
        /// <summary>
        /// Looked up once when the type initializes, so later ribbon changes do not update it.
        /// </summary>
        private static readonly RibbonTab RibbonTabAddins = ComponentManager.Ribbon.FindTab(Constants.RibbonTabAddIns);
        private static readonly string GuidContextualHelp = DefaultValue.DockablePaneId;
        private readonly UIControlledApplication uiApp;
        private ICollection<ElementId> _SelectionIds;
        private bool _SelectionSaved;
        private bool _IsStarted;

        public DockablePaneHelpService(UIControlledApplication uiApp)
        {
            if (uiApp == null)
                throw new ArgumentNullException(DefaultValue.Empty);

            this.uiApp = uiApp;
        }        

        public void Dispose()
        {
            Stop();
        }

        public bool IsStarted { get => _IsStarted; private set => _IsStarted = value; }

        /// <summary>
        /// Returns true when there is no Add-Ins tab or when that tab has a panel whose id equals
        /// the console pane id; only then is the selection cleared.
        /// </summary>
        public static bool CheckCrashPossible()
        {
            if (RibbonTabAddins == default)
                return true;

            var panel = RibbonTabAddins.FindPanel(GuidContextualHelp);
            return panel != default;
        }

        public bool Start()
        {
            if (IsStarted)
                return true;
            // For example, "2022" parses to 2022 and continues, while "2023" returns false; a
            // version string that does not parse also continues.
            if(int.TryParse(uiApp.ControlledApplication.VersionNumber, out var version))
            {
                if (version >= 2023)
                    return false;
            }

            if (RibbonTabAddins == default)
                return false;

            this.uiApp.ViewActivating += UIApp_ViewActivating;
            this.uiApp.ViewActivated += UIApp_ViewActivated;
            IsStarted = true;
            return true;
        }

        public bool Stop()
        {
            if (!IsStarted)
                return true;
            // The tab is read once, so if Start succeeded this check cannot stop detaching.
            if (RibbonTabAddins == default)
                return false;

            this.uiApp.ViewActivating -= UIApp_ViewActivating;
            this.uiApp.ViewActivated -= UIApp_ViewActivated;
            IsStarted = false;
            return true;
        }

        private void UIApp_ViewActivating(object sender, ViewActivatingEventArgs e)
        {
            if (!CheckCrashPossible())
                return;
            var uIApplication = (UIApplication)sender;
            var activeUIDocument = uIApplication.ActiveUIDocument;
            if (activeUIDocument == default)
                return;
            var selection = activeUIDocument.Selection;
            _SelectionIds = selection.GetElementIds();
            selection.SetElementIds(new List<ElementId>());
            _SelectionSaved = true;
        }

        private void UIApp_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Restores only when ViewActivating actually saved a selection, so activations that
            // the checks skipped leave the selection untouched.
            if (!_SelectionSaved)
                return;
            var uIApplication = (UIApplication)sender;
            uIApplication.ActiveUIDocument?.Selection.SetElementIds(_SelectionIds);
            _SelectionIds = null;
            _SelectionSaved = false;
        }
    }
}
