/*
 * Revit add-in entry point. OnStartup builds a ribbon panel with context menus and a pulldown of
 * three commands with localized texts and shortcuts, then registers services that OnShutdown
 * disposes. Work that needs Revit's UI to be complete, such as panel ordering and shortcut
 * assignment, runs in ApplicationInitialized handlers. The calls in OnStartup must keep their
 * order: Startup(application) stores _application before Startup() uses it in CreateRibbonPanel,
 * and Localization decorates the _ribbonPanel that Startup() has just created.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using zalrator.AppLoader.Theme;
using System.IO;
using zalrator.Revit.UI.ContextMenu;
using zalrator.AppLoader.Revit.Utils;
using zalrator.AppLoader.ViewModels;
using zalrator.AppLoader.Services.Bundle;
using zalrator.Revit.UI;
using zalrator.Revit.ExtensibleShortcuts;
using Autodesk.Revit.ApplicationServices;

namespace zalrator.AppLoader.Revit
{
    /// <summary>
    /// Main App
    /// </summary>
    public class App : IExternalApplication
    {
        /// <summary>
        /// Used both to create the panel and to find it again by title in RunAfterInitialized.
        /// </summary>
        readonly string panelName = RevitLanguageToString.GetAppLoaderName();
        string tabName = RevitLanguageToString.AddIns();
        /// <summary>
        /// Static and created on first startup; OnStartup fills it with services, and OnShutdown
        /// disposes and clears them.
        /// </summary>
        static List<IDisposable> _disposables = null;
        /// <summary>
        /// Set in Startup(application) and read later by CreateRibbonPanel and
        /// ApplyKeyboardShortcut, so it must be set before either runs.
        /// </summary>
        static UIControlledApplication _application = null;
        RibbonPanel _ribbonPanel = null;

        /// <summary>
        /// App Version
        /// </summary>
        public static string AppVersion
        {
            get
            {
                return $"{Assembly.GetExecutingAssembly().GetName().Name} {Assembly.GetExecutingAssembly().GetName().Version.ToString(3)}";
            }
        }

        /// <inheritdoc/>
        public Result OnStartup(UIControlledApplication application)
        {
            // The list is kept across startups and created only when it is still null.
            if (_disposables == null)
                _disposables = new List<IDisposable>();

            zalrator.Revit.Async.RevitTask.Initialize();

            Startup(application);
            Startup();

            Localization();

            // Each object added to _disposables is disposed in OnShutdown.
            _disposables.Add(new Consoles.AppConsole(application));

            var applicationUpdaterService = new ApplicationUpdaterService();
            _disposables.Add(applicationUpdaterService);

            // The value returned by Add, which registers ForgeExceptionHandling, is what gets
            // disposed at shutdown.
            _disposables.Add(new UnhandledExceptionService(UIFramework.RevitRibbonControl.RibbonControl.Dispatcher).Add(ForgeExceptionHandling));

            UserService.Initialize(null);

            TemplateDotnetService.InstallTemplateDotnet();

            return Result.Succeeded;
        }

        /// <summary>
        /// ForgeExceptionHandling
        /// </summary>
        /// <param name="obj"></param>
        void ForgeExceptionHandling(object obj)
        {
            // Writes the error text both as a journal comment and to a text file named after the
            // recording journal plus ".txt", then shows a message window.
            var uiapp = RevitApplication.UIApplication;
            var app = uiapp.Application;

            app.WriteJournalComment($"{obj}", true);
            // AppendAllText creates the file when it does not exist yet.
            File.AppendAllText(app.RecordingJournalFilename + ".txt", $"{obj}");

            var messageView = new zalrator.AppLoader.Views.MessageView(
                $"The forge found a problem!\nThe error was writed in the journal!\n \nError! {obj}", 
                true);
            messageView.Icon = null;
            messageView.Title = "Unknown Error";
            messageView.ShowOrMessageBox();
        }

        /// <inheritdoc/>
        public Result OnShutdown(UIControlledApplication application)
        {
            // Disposes the services and then clears the list, so a later OnStartup starts with no
            // leftover entries; the panel is removed afterwards.
            _disposables?.ForEach(disposable => disposable.Dispose());
            _disposables?.Clear();
            Shutdown();

            Consoles.AppConsole.ConsoleWindowClose();

            return Result.Succeeded;
        }

        internal void Startup(UIControlledApplication application)
        {
            _application = application;
            // Defers RunAfterInitialized until Revit raises ApplicationInitialized.
            _application.ControlledApplication.ApplicationInitialized += ControlledApplication_ApplicationInitialized;
        }

        internal void ControlledApplication_ApplicationInitialized(object sender, ApplicationInitializedEventArgs e)
        {
            // Relies on _ribbonPanel having been set by Startup() during OnStartup.
            RunAfterInitialized(_ribbonPanel);
        }

        RibbonPanel CreateRibbonPanel()
        {
            return _application.CreatePanel(panelName, tabName);
        }

        void RunAfterInitialized(RibbonPanel ribbonPanel)
        {
            // Sorts the tab's panels by title, then moves this panel to index 0 so it comes first;
            // if no panel has panelName as its title, the sorted order is kept.
            var tab = ribbonPanel.GetRibbonPanel().Tab;
            tab.SetPanelsOrderByTitle();

            var findPanel = tab.Panels.FirstOrDefault(panel => panel.Source.Title == panelName);
            if (findPanel is null)
            {
                return;
            }

            findPanel.MoveRibbonPanel(0);
        }

        internal void Startup()
        {
            // The panel is stored for Localization, RunAfterInitialized and Shutdown.
            _ribbonPanel = CreateRibbonPanel();

            // Any exception while adding the context menus is swallowed, so startup goes on
            // without them.
            try
            {
                new RibbonControlPanelContextMenu(_ribbonPanel.GetRibbonPanel(),
                    RibbonMenuItemUtils.GetRevitFolders()
                    );

                new RibbonControlPanelContextMenu(_ribbonPanel.GetRibbonPanel(),
                    new RibbonMenuItem(RevitLanguageToString.AppLoaderSettings(), BundleViewModel.Instance.Show) {
                        ToolTip = RevitLanguageToString.AppLoaderSettingsDescription(),
                    }
                   );

                new RibbonControlPanelContextMenu(_ribbonPanel.GetRibbonPanel(),
                    new RibbonMenuItem(RevitLanguageToString.TemplateDotnet(), TemplateDotnetMenu.Open) {
                        ToolTip = RevitLanguageToString.TemplateDotnetDescription(),
                    }
                   );
            }
            catch
            {

            }
        }

        internal void Shutdown()
        {
            // Null-conditional, so shutdown does nothing here when no panel was created.
            _ribbonPanel?.Remove();
        }

        internal void Localization()
        {
            UpdateRibbonPanel(_ribbonPanel);
        }

        internal RibbonPanel UpdateRibbonPanel(RibbonPanel ribbonPanel)
        {
            // One pulldown holds the three commands, each using Availability, so they are enabled
            // in any state.
            ribbonPanel.CreatePulldownButton(RevitLanguageToString.AddIns(), new[] {
                ribbonPanel.NewPushButtonData<CommandAddIn, Availability>(null),
                ribbonPanel.NewPushButtonData<CommandAddInFaseLess, Availability>(null),
                ribbonPanel.NewPushButtonData<CommandConsoleShow, Availability>(null),
                }
            );

            // The default description supplies Help; the other descriptions are keyed by the
            // pulldown name or by command type and set text, tooltip, image and shortcut actions.
            ribbonPanel.UpdateRibbonDescription(settings =>
            {
                settings.AddDefault(
                    new RibbonDescription(Autodesk.Revit.ApplicationServices.LanguageType.Unknown)
                    {
                        Help = RevitLanguageToString.Help(),
                    }
                );

                settings.Add(RevitLanguageToString.AddIns(),
                    new RibbonDescription(Autodesk.Revit.ApplicationServices.LanguageType.Unknown)
                    {
                        ToolTip = RevitLanguageToString.AppLoaderNameDescription(),
                        LargeImage = RevitLanguageToString.AppLoader(),
                    }
                );

                settings.Add<CommandAddIn>(
                    new RibbonDescription(Autodesk.Revit.ApplicationServices.LanguageType.Unknown)
                    {
                        Text = RevitLanguageToString.AppLoaderOpen(),
                        ToolTip = RevitLanguageToString.AppLoaderOpenDescription(),
                        Action = (item) =>
                        {
                            // The shortcut strings are given to ApplyKeyboardShortcut as its
                            // params array.
                            ApplyKeyboardShortcut(item, "AL", "AL1");
                        }
                    }
                );

                settings.Add<CommandAddInFaseLess>(
                    new RibbonDescription(Autodesk.Revit.ApplicationServices.LanguageType.Unknown)
                    {
                        Text = RevitLanguageToString.AppLoaderOpenNewRevit(),
                        ToolTip = RevitLanguageToString.AppLoaderOpenNewRevitDescription(),
                        Action = (item) =>
                        {
                            ApplyKeyboardShortcut(item, "AX", "AL2");
                        }
                    }
                );

                settings.Add<CommandConsoleShow>(
                    new RibbonDescription(Autodesk.Revit.ApplicationServices.LanguageType.Unknown)
                    {
                        Text = RevitLanguageToString.Console(),
                        ToolTip = RevitLanguageToString.ConsoleDescription(),
                        Action = (item) =>
                        {
                            ApplyKeyboardShortcut(item, "AC");
                        }
                    }
                );
            });

            return ribbonPanel;
        }
        /// <summary>
        /// Applies the shortcuts later: each call adds a new ApplicationInitialized handler that
        /// passes all given key sequences, e.g. "AL" and "AL1", to SetShortcutUnique on the ribbon
        /// item once Revit has finished initializing.
        /// </summary>
        private void ApplyKeyboardShortcut(RibbonItem item, params string[] shortcuts)
        {
            _application.ControlledApplication.ApplicationInitialized += (sender, e) =>
            {
                item.GetRibbonItem().SetShortcutUnique(shortcuts);
            };
        }
    }
}
