// Stands in for the maker's library zalrator.Revit.UI (not served): its ribbon helpers, acting on the Revit stand-in's ribbon.
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;
using System;
using System.Linq;
using System.Reflection;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// Ribbon helpers: panels, buttons and descriptions of the Revit API, and their ribbon control objects.
    /// </summary>
    public static class RibbonExtension
    {
        /// <summary>
        /// Creates a panel in a tab, creating the tab when it is missing.
        /// </summary>
        public static Autodesk.Revit.UI.RibbonPanel CreatePanel(this UIControlledApplication application, string panelName, string tabName)
        {
            if (ComponentManager.Ribbon.FindTab(tabName) is null)
                application.CreateRibbonTab(tabName);
            return application.CreateRibbonPanel(tabName, panelName);
        }

        /// <summary>
        /// Adds a pulldown showing <paramref name="text"/> that holds the buttons.
        /// </summary>
        public static PulldownButton CreatePulldownButton(this Autodesk.Revit.UI.RibbonPanel ribbonPanel, string text, params PushButtonData[] buttons)
        {
            var pulldown = (PulldownButton)ribbonPanel.AddItem(new PulldownButtonData(text, text));
            foreach (var button in buttons)
                pulldown.AddPushButton(button);
            return pulldown;
        }

        /// <summary>
        /// Data of a button running <typeparamref name="TCommand"/>, enabled as <typeparamref name="TAvailability"/> says;
        /// the text is the command's name when none is given.
        /// </summary>
        public static PushButtonData NewPushButtonData<TCommand, TAvailability>(this Autodesk.Revit.UI.RibbonPanel ribbonPanel, string text = null)
            where TCommand : IExternalCommand
            where TAvailability : IExternalCommandAvailability
        {
            var command = typeof(TCommand);
            return new PushButtonData(command.FullName, text ?? command.Name, command.Assembly.Location, command.FullName)
            {
                AvailabilityClassName = typeof(TAvailability).FullName,
            };
        }

        /// <summary>
        /// Applies the descriptions <paramref name="configure"/> adds to every item of the panel and of its pulldowns.
        /// </summary>
        public static void UpdateRibbonDescription(this Autodesk.Revit.UI.RibbonPanel ribbonPanel, Action<RibbonDescriptionSettings> configure)
        {
            var settings = new RibbonDescriptionSettings();
            configure(settings);
            var language = new RibbonItemEventArgs().Application?.Application.Language;
            foreach (var item in ribbonPanel.GetItems())
            {
                settings.Apply(item, language);
                if (item is PulldownButton pulldown)
                {
                    foreach (var button in pulldown.GetItems())
                        settings.Apply(button, language);
                }
            }
        }

        /// <summary>
        /// The ribbon control panel behind a Revit API panel.
        /// </summary>
        public static Autodesk.Windows.RibbonPanel GetRibbonPanel(this Autodesk.Revit.UI.RibbonPanel ribbonPanel)
        {
            return typeof(Autodesk.Revit.UI.RibbonPanel).GetField("m_RibbonPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ribbonPanel) as Autodesk.Windows.RibbonPanel;
        }

        /// <summary>
        /// The ribbon control item behind a Revit API item.
        /// </summary>
        public static Autodesk.Windows.RibbonItem GetRibbonItem(this Autodesk.Revit.UI.RibbonItem ribbonItem)
        {
            return typeof(Autodesk.Revit.UI.RibbonItem).GetField("m_RibbonItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ribbonItem) as Autodesk.Windows.RibbonItem;
        }

        /// <summary>
        /// Takes the panel off its tab.
        /// </summary>
        public static void Remove(this Autodesk.Revit.UI.RibbonPanel ribbonPanel)
        {
            var panel = ribbonPanel.GetRibbonPanel();
            panel.Tab?.Panels.Remove(panel);
        }

        /// <summary>
        /// Sorts the tab's panels by title.
        /// </summary>
        public static void SetPanelsOrderByTitle(this RibbonTab ribbonTab)
        {
            var sorted = ribbonTab.Panels.OrderBy(panel => panel.Source.Title).ToList();
            for (int i = 0; i < sorted.Count; i++)
                ribbonTab.Panels.Move(ribbonTab.Panels.IndexOf(sorted[i]), i);
        }

        /// <summary>
        /// Moves the panel to <paramref name="index"/> in its tab.
        /// </summary>
        public static void MoveRibbonPanel(this Autodesk.Windows.RibbonPanel ribbonPanel, int index)
        {
            var panels = ribbonPanel.Tab.Panels;
            panels.Move(panels.IndexOf(ribbonPanel), index);
        }
    }
}
