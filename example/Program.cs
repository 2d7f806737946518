/*
 * Runs an add-in outside Revit the way Revit would. It reads the manifest's AddIn element for the
 * assembly path, class name, id and name, then builds a UIApplication and a
 * UIControlledApplication around it. It then drives the add-in's IExternalApplication through
 * OnStartup, the ApplicationInitialized event and OnShutdown. The ribbon is printed before and
 * after the event, so anything the add-in changes once Revit is initialized shows as a difference
 * between the two listings. A full run returns 0, and any exception inside the try is printed with
 * its inner chain and returns 1.
 */
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace zalrator.AppLoader.Example
{
    /// <summary>
    /// Does Revit's part for the add-in: reads the manifest, loads the assembly it names, creates the
    /// class it names, starts it, raises ApplicationInitialized, stops it, and prints what it saw.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point; the optional argument is the manifest's path.
        /// </summary>
        public static int Main(string[] args)
        {
            var folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            // Without an argument, the manifest is looked for beside this program's own assembly.
            var manifestPath = args.FirstOrDefault() ?? Path.Combine(folder, "zalrator.AppLoader.addin");
            var addIn = XDocument.Load(manifestPath).Root.Element("AddIn");
            // The Assembly element is resolved against the manifest's folder, not the working
            // directory, so a relative name is found next to the manifest wherever the program is
            // started.
            var assemblyPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(manifestPath)), addIn.Element("Assembly").Value);
            var className = addIn.Element("FullClassName").Value;
            Console.WriteLine($"Manifest: {manifestPath}");
            Console.WriteLine($"Assembly: {assemblyPath}");
            Console.WriteLine($"Class: {className}");

            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            // This is made the current UIApplication before the add-in is loaded, so anything
            // reading UIApplication.Current during OnStartup gets this instance.
            UIApplication.Current = uiApplication;
            // This runs before the try, so a malformed AddInId makes Guid.Parse end the program
            // with an unhandled exception rather than exit code 1.
            uiApplication.ActiveAddInId = new AddInId(Guid.Parse(addIn.Element("AddInId").Value), addIn.Element("Name").Value);
            // UIControlledApplication's constructor is non-public, so it is reached through
            // Activator with NonPublic binding flags, passing the UIApplication as its only
            // argument.
            var application = (UIControlledApplication)Activator.CreateInstance(typeof(UIControlledApplication),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { uiApplication }, null);

            try
            {
                // GetType with throwOnError set turns a wrong class name into an exception caught
                // below, and the cast fails the same way if the class does not implement
                // IExternalApplication.
                var instance = (IExternalApplication)Activator.CreateInstance(Assembly.LoadFrom(assemblyPath).GetType(className, true));
                Console.WriteLine($"Created: {instance.GetType().FullName}");
                Console.WriteLine($"OnStartup: {instance.OnStartup(application)}");
                PrintRibbon();
                uiApplication.Application.RaiseApplicationInitialized();
                Console.WriteLine("ApplicationInitialized raised");
                PrintRibbon();
                Console.WriteLine($"OnShutdown: {instance.OnShutdown(application)}");
                return 0;
            }
            catch (Exception ex)
            {
                // Walks the inner-exception chain, because exceptions from constructors reached
                // through Activator arrive wrapped. Each message is split on newlines with repeats
                // removed, so "a\nb\na" prints as "a b".
                for (var inner = ex; inner != null; inner = inner.InnerException)
                    Console.WriteLine($"Stopped: {inner.GetType().Name}: {string.Join(" ", inner.Message.Split('\n').Distinct())}");
                return 1;
            }
        }

        /// <summary>
        /// Lists each tab with its panel titles, then every item of each panel with its tooltip,
        /// the buttons inside a pulldown list with their shortcuts, and the items of the panel's
        /// context menu.
        /// </summary>
        private static void PrintRibbon()
        {
            foreach (var tab in Autodesk.Windows.ComponentManager.Ribbon.Tabs)
            {
                Console.WriteLine($"Tab {tab.Title}: {string.Join(", ", tab.Panels.Select(p => p.Source.Title))}");
                foreach (var panel in tab.Panels)
                {
                    foreach (var item in panel.Source.Items)
                    {
                        Console.WriteLine($"  {panel.Source.Title} / {item.Text}: {item.ToolTip}");
                        if (item is Autodesk.Windows.RibbonListButton list)
                        {
                            foreach (var button in list.Items)
                                Console.WriteLine($"    {button.Text}: {button.ToolTip} [{string.Join(" ", button.Shortcuts)}]");
                        }
                    }
                    foreach (var menuItem in zalrator.Revit.UI.ContextMenu.RibbonControlPanelContextMenu.GetMenuItems(panel))
                        Console.WriteLine($"  {panel.Source.Title} menu: {menuItem.Text}");
                }
            }
        }
    }
}
