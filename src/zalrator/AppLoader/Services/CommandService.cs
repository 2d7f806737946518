/*
 * Loads an add-in assembly through the file-watching base class and drives the Revit applications
 * and commands it contains. When the base class raises OnEnable, every type marked with one of the
 * three console attributes is created and started, UI applications first and then DB applications.
 * When it raises OnDisable, the instances kept in LoadedApplications and LoadedDBApplications are
 * shut down. GetApplicationModel builds a model for display, and any failure in it becomes an
 * error entry instead of an exception. InvokeCommand creates an IExternalCommand by name for each
 * call.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Command.Errors;
using zalrator.AppLoader.Models;
using zalrator.Revit.Async;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.AppLoader.Services
{
    public class CommandService : FileWatcherAssemblyService
    {
        /// <summary>
        /// Returns the error types the base class uses in place of the assembly's types when
        /// loading fails; here that is only CommandTypeError.
        /// </summary>
        public override Type[] GetTypesWhenError()
        {
            return new Type[] {
                typeof(CommandTypeError)
            };
        }

        /// <summary>
        /// These hold the instances started by OnStartupConsole and OnStartupDBConsole, so shutdown
        /// reaches the same objects; both lists are emptied after shutdown.
        /// </summary>
        private List<IExternalApplication> LoadedApplications = new List<IExternalApplication>();
        private List<IExternalDBApplication> LoadedDBApplications = new List<IExternalDBApplication>();
        /// <summary>
        /// One model instance is kept and filled again on each call, so callers share the same
        /// object.
        /// </summary>
        private ApplicationModel _applicationModel = new ApplicationModel();

        public CommandService(string path) : base(path) { }

        public ApplicationModel GetApplicationModel()
        {
            _applicationModel.Name = Name;
            _applicationModel.Path = OriginalPath;

            // Each section has its own try, so a failure listing the UI applications still lets
            // the DB applications and the commands be listed.
            try
            {
                _applicationModel.LoadedApplications = GetConsoleApplications();
            }
            catch (Exception ex)
            {
                // The name list is replaced by the two-line error text, and an error item is also
                // added so the failure shows among the commands.
                _applicationModel.LoadedApplications = ErrorList(Resources.ConsoleLoadedApps, OriginalPath, ex);
                _applicationModel.Items.Add(ErrorModel(Resources.ConsoleLoadedApps, OriginalPath, ex));
            }

            try
            {
                _applicationModel.LoadedDBApplications = GetConsoleApplicationDBs();
            }
            catch (Exception ex)
            {
                _applicationModel.LoadedDBApplications = ErrorList(Resources.ConsoleLoadedDBApps, OriginalPath, ex);
                _applicationModel.Items.Add(ErrorModel(Resources.ConsoleLoadedDBApps, OriginalPath, ex));
            }

            _applicationModel.Clear();
            try
            {
                // Commands are listed in DisplayName order, and obsolete ones are left out.
                foreach (var item in GetTypeInfoCommands().OrderBy(e => e.DisplayName))
                {
                    if (item.Obsolete) continue;

                    _applicationModel.Items.Add(new CommandModel()
                    {
                        Path = OriginalPath,
                        Name = item.FullName,
                        DisplayName = item.DisplayName,
                        Description = item.Description,
                    });
                }
            }
            catch (Exception ex)
            {
                _applicationModel.Items.Add(ErrorModel(Resources.ConsoleLoadedCommands, OriginalPath, ex));
            }

            return _applicationModel;
        }

        /// <summary>
        /// Turns an exception into a command entry, e.g. a FileNotFoundException gives the
        /// DisplayName message + Separator + "System.IO.FileNotFoundException" and the full
        /// exception text as Description.
        /// </summary>
        private static CommandModel ErrorModel(string message, string path, Exception ex)
        {
            string errorFullName = ex.GetType().FullName;
            return new CommandModel()
            {
                Path = path,
                Name = errorFullName,
                DisplayName = message + Resources.Separator + errorFullName,
                Description = ex.ToString()
            };
        }
        /// <summary>
        /// Gives a two-entry list, a heading and then the full exception text, which stands where
        /// the application names would be.
        /// </summary>
        private static List<string> ErrorList(string message, string path, Exception ex)
        {
            string errorFullName = ex.GetType().FullName;
            return new List<string>() {
                message + Resources.Separator + errorFullName,
                ex.ToString()
            };
        }

        #region OnLoad
        protected override void Initialize()
        {
            base.Initialize();
            // The handlers are attached after base.Initialize, so they run each time the base
            // class enables or disables the assembly.
            OnEnable += OnStartupConsole;
            OnDisable += OnShutdownConsole;
        }

        private void OnStartupConsole()
        {
            // The call blocks until the startup queued through RevitTask finishes, so enabling
            // returns only after every console application has started.
            RevitTask.Run(() => OnStartupConsoleInternal()).GetAwaiter().GetResult();
        }
        private void OnShutdownConsole()
        {
            RevitTask.Run(() => OnShutdownConsoleInternal()).GetAwaiter().GetResult();
        }

        private ExternalDBApplicationResult OnStartupDBAppConsole(ControlledApplication application)
        {
            foreach (var fullname in GetConsoleApplicationDBs())
            {
                // A failing DB application is logged inside OnStartupDBConsole and does not stop
                // the others; its result is ignored here.
                OnStartupDBConsole(fullname, application);
            }
            return ExternalDBApplicationResult.Succeeded;
        }

        public IList<string> GetConsoleApplicationDBs()
        {
            // The attributes are passed by their short names, so any one of the three marks an
            // IExternalDBApplication for console loading.
            return GetTypeClassWithAttribute<IExternalDBApplication>(new string[] {
                typeof(ConsoleAttribute).Name,
                typeof(AppLoaderAttribute).Name,
                typeof(ApplicationLoaderAttribute).Name
            });
        }

        private ExternalDBApplicationResult OnShutdownDBAppConsole(ControlledApplication application)
        {
            foreach (var item in LoadedDBApplications)
            {
                // Each shutdown has its own try, so one throwing application still lets the rest
                // shut down.
                try
                {
                    item.OnShutdown(application);
                    Message.WriteLine(string.Format(Resources.ConsoleDBUnloaded, item), Message.MessageLevel.ShowMessage);
                }
                catch (Exception ex)
                {
                    Error.WriteLine(Resources.ConsoleDBUnloadError, ex, Error.ErrorLevel.ShowError);
                }
            }
            // Clearing lets a later enable start with an empty list and not shut the old instances
            // down twice.
            LoadedDBApplications.Clear();
            return ExternalDBApplicationResult.Succeeded;
        }

        private ExternalDBApplicationResult OnStartupDBConsole(string fullname, ControlledApplication application)
        {
            try
            {
                var instance = CreateInstance<IExternalDBApplication>(fullname);
                if (instance is IExternalDBApplication loadedApplication)
                {
                    // The instance is added before OnStartup runs, so it still gets OnShutdown
                    // later even if OnStartup throws.
                    LoadedDBApplications.Add(loadedApplication);
                    ExternalDBApplicationResult result = loadedApplication.OnStartup(application);
                    Message.WriteLine(string.Format(Resources.ConsoleDBLoaded, loadedApplication), Message.MessageLevel.ShowMessage);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Error.WriteLine(Resources.ConsoleDBLoadError, ex, Error.ErrorLevel.ShowError);
            }
            // Reached both on an exception and when no IExternalDBApplication instance is created.
            return ExternalDBApplicationResult.Failed;
        }

        public IList<string> GetApplications()
        {
            return GetTypeClassString<IExternalApplication>();
        }

        public IList<string> GetConsoleApplications()
        {
            return GetTypeClassWithAttribute<IExternalApplication>(new string[] {
                typeof(ConsoleAttribute).Name,
                typeof(AppLoaderAttribute).Name,
                typeof(ApplicationLoaderAttribute).Name
            });
        }

        private void OnStartupApplications(UIControlledApplication application)
        {
            // Fresh instances are created on each call, so they are separate from those held in
            // LoadedApplications.
            foreach (var item in CreateInstances<IExternalApplication>())
            {
                try
                {
                    item.OnStartup(application);
                }
                catch (Exception ex)
                {
                    Error.WriteLine(Resources.ConsoleDBLoadError, ex, Error.ErrorLevel.ShowError);
                }
            }
        }

        private void OnShutdownApplications(UIControlledApplication application)
        {
            // These are new instances too, not the ones that OnStartupApplications started.
            foreach (var item in CreateInstances<IExternalApplication>())
            {
                try
                {
                    item.OnShutdown(application);
                }
                catch (Exception ex)
                {
                    Error.WriteLine(Resources.ConsoleApplicationShutdownError, ex, Error.ErrorLevel.ShowError);
                }
            }
        }

        private Result OnStartupAppConsole(UIControlledApplication application)
        {
            foreach (var fullname in GetConsoleApplications())
            {
                OnStartupConsole(fullname, application);
            }
            return Result.Succeeded;
        }

        private Result OnShutdownAppConsole(UIControlledApplication application)
        {
            // Only instances that OnStartupConsole created are shut down, and a failure in one is
            // logged before the next is tried.
            foreach (var item in LoadedApplications)
            {
                try
                {
                    item.OnShutdown(application);
                    Message.WriteLine(string.Format(Resources.ConsoleUnloaded, item), Message.MessageLevel.ShowMessage);
                }
                catch (Exception ex)
                {
                    Error.WriteLine(Resources.ConsoleUnloadError, ex, Error.ErrorLevel.ShowError);
                }
            }
            LoadedApplications.Clear();
            return Result.Succeeded;
        }

        private Result OnStartupConsole(string fullname, UIControlledApplication application)
        {
            try
            {
                var instance = CreateInstance<IExternalApplication>(fullname);
                if (instance is IExternalApplication loadedApplication)
                {
                    // The instance is added before OnStartup, for the same reason as in
                    // OnStartupDBConsole.
                    LoadedApplications.Add(loadedApplication);
                    var result = loadedApplication.OnStartup(application);
                    Message.WriteLine(string.Format(Resources.ConsoleLoaded, loadedApplication), Message.MessageLevel.ShowMessage);
                    return result;
                }
                // A null or non-matching instance gives Cancelled, while an exception gives
                // Failed.
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                Error.WriteLine(Resources.ConsoleLoadError, ex, Error.ErrorLevel.ShowError);
            }
            return Result.Failed;
        }

        private Result OnShutdownConsole(string fullname, UIControlledApplication application)
        {
            try
            {
                // A new instance is created by name, so this shuts down an object other than the
                // one that was started.
                var instance = CreateInstance<IExternalApplication>(fullname);
                if (instance != null)
                {
                    return instance.OnShutdown(application);
                }
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                Error.WriteLine(Resources.ConsoleUnloadError, ex, Error.ErrorLevel.ShowError);
            }
            return Result.Failed;
        }
        #endregion

        #region Commands

        public IEnumerable<ITypeInfo> GetTypeInfoCommands()
        {
            var commands = GetTypeClass<IExternalCommand>();
            // Each type is mapped to the display name, description and obsolete flag that
            // GetApplicationModel reads.
            return commands.Select(TypeInfoService.GetTypeInfo);
        }

        public IList<string> GetCommands()
        {
            return GetTypeClassString<IExternalCommand>();
        }
        internal void ShowCommands()
        {
            foreach (var item in GetCommands())
            {
                Console.WriteLine(Resources.Tab + item);
            }
        }

        /// <summary>
        /// Execute Command
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Result ExecuteCommandConsole(string name)
        {
            // No ExternalCommandData exists outside a Revit command call, so the command gets null
            // and must cope with it.
            ExternalCommandData commandData = null;
            string message = Resources.Empty;
            ElementSet elements = new ElementSet();
            return InvokeCommand(name, commandData, ref message, elements);
        }

        public Result InvokeCommand(string name, ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                var command = CreateInstance<IExternalCommand>(name);
                // Cancelled is returned when no IExternalCommand is created, and an exception is
                // shown to the user and turned into Failed.
                if (command is IExternalCommand instance)
                    return instance.Execute(commandData, ref message, elements);
                return Result.Cancelled;
            }
            catch (Exception ex)
            {
                new MessageService().Show(ex);
            }
            return Result.Failed;
        }
        #endregion

        #region Start
        private void OnStartupConsoleInternal()
        {
            // UI applications start before DB applications, and shutdown keeps the same order and
            // does not reverse it.
            OnStartupAppConsole(RevitApplication.UIControlledApplication);
            OnStartupDBAppConsole(RevitDBApplication.ControlledApplication);
        }
        private void OnShutdownConsoleInternal()
        {
            OnShutdownAppConsole(RevitApplication.UIControlledApplication);
            OnShutdownDBAppConsole(RevitDBApplication.ControlledApplication);
        }

        public override string ToString()
        {
            // Joins the name, the loaded location and the original path with Resources.Comma.
            return Name + Resources.Comma + Location + Resources.Comma + OriginalPath;
        }
        #endregion
    }
}
