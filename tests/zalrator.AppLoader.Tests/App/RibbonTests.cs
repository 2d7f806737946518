/*
 * Checks the loader's ribbon panel across its lifetime. App.Startup runs, then the panel is
 * created through App's private CreateRibbonPanel, stored in its private _ribbonPanel field, and
 * given texts by Localization. Assertions follow the panel before ApplicationInitialized, after
 * it, and after Shutdown. Two other panels, Zeta and Able, are put on the same tab first, so the
 * test can see where the loader's panel lands and how the others are ordered.
 */
using System.Linq;
using System.Reflection;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using zalrator.Revit.UI;
using Xunit;
using RevitApp = zalrator.AppLoader.Revit.App;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 2. Startup() can't be compiled under Mono (its context menu names BundleViewModel, which
    /// holds a WPF window), so its first line, the panel, is made here through the same private
    /// CreateRibbonPanel; the rest runs as OnStartup joins it.
    /// </summary>
    public class RibbonTests
    {
        [Fact]
        public void Ribbon_PulldownWithDescriptions_ShortcutsAndFirstPlaceOnceInitialized_RemovedOnShutdown()
        {
            var uiapp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            UIApplication.Current = uiapp;
            var application = RevitApplication.UIControlledApplication;
            // Zeta is created before Able, so the later check that Able precedes Zeta passes only
            // if the panels were put in a new order.
            var zeta = application.CreatePanel("Zeta", "Add-Ins").GetRibbonPanel();
            var able = application.CreatePanel("Able", "Add-Ins").GetRibbonPanel();
            var app = new RevitApp();
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            try
            {
                app.Startup(application);
                // Both the method and the field are private, so they are reached through
                // reflection with instance and non-public flags.
                var created = typeof(RevitApp).GetMethod("CreateRibbonPanel", Private).Invoke(app, null);
                typeof(RevitApp).GetField("_ribbonPanel", Private).SetValue(app, created);
                app.Localization();

                var panel = ((Autodesk.Revit.UI.RibbonPanel)created).GetRibbonPanel();
                var tab = panel.Tab;
                Assert.Equal("Add-Ins", tab.Title);
                Assert.Equal("AppLoader", panel.Source.Title);
                var pulldown = Assert.IsType<RibbonListButton>(Assert.Single(panel.Source.Items));
                Assert.Equal("Add-Ins", pulldown.Text);
                Assert.Equal("Load, run and reload add-ins without restarting Revit.", pulldown.ToolTip);
                var items = pulldown.Items.ToList();
                Assert.Equal(new[] { "AppLoader", "Last Command", "Console" }, items.Select(i => i.Text));
                // Before initialization, every pulldown item already has a non-empty tooltip but
                // no shortcuts.
                Assert.All(items, i => Assert.False(string.IsNullOrEmpty(i.ToolTip as string)));
                Assert.All(items, i => Assert.Empty(i.Shortcuts));

                // Raising the event is the step after which shortcuts appear and the loader's
                // panel is first on the tab.
                uiapp.Application.RaiseApplicationInitialized();

                // The first item gets two shortcuts, "AL" and "AL1"; the console item gets only
                // "AC".
                Assert.Equal(new[] { "AL", "AL1" }, items[0].Shortcuts);
                Assert.Equal(new[] { "AX", "AL2" }, items[1].Shortcuts);
                Assert.Equal(new[] { "AC" }, items[2].Shortcuts);
                var order = tab.Panels.ToList();
                Assert.Same(panel, order[0]);
                Assert.True(order.IndexOf(able) < order.IndexOf(zeta));

                // After Shutdown, the panel is no longer among the tab's panels.
                app.Shutdown();
                Assert.DoesNotContain(panel, tab.Panels);
            }
            finally
            {
                // Zeta and Able are removed in finally so they do not stay on the shared Add-Ins
                // tab; the ?. skips a panel that has no tab.
                zeta.Tab?.Panels.Remove(zeta);
                able.Tab?.Panels.Remove(able);
            }
        }
    }
}
