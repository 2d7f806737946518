/*
 * Holds one shared add-in manager view model and one command factory, created once by Initialize,
 * and keeps the view model's application list in step with the command services. On first display
 * it reads the saved application list, builds a model for each entry in name order and inserts it;
 * the factory's add and update events feed models into the same list. Path-based inserts and
 * removals can run through RevitTask, and Revert toggles an application and rebuilds its command
 * rows.
 */
using zalrator.AppLoader.Models;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.ViewModels;
using zalrator.Revit.Async;
using zalrator.Revit.Mvvm;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// AddInManagerFactory
    /// </summary>
    public static class AddInManagerFactory 
    {
        private static CommandFactory commandFactory = null;
        private static ViewModels.AddInManagerViewModel addInManagerViewModel = null;

        /// <summary>
        /// CommandFactory
        /// </summary>
        public static CommandFactory CommandFactory { get => commandFactory; }

        /// <summary>
        /// Initialize
        /// </summary>
        public static void Initialize()
        {
            // Each object is created only once, so the event handlers below are attached once.
            if (addInManagerViewModel == null)
                addInManagerViewModel = new ViewModels.AddInManagerViewModel();
            if (commandFactory == null)
            {
                commandFactory = new Services.CommandFactory();
                // Factory-added commands are inserted with re-sorting; updates replace in place.
                commandFactory.OnAddCommand += (command) => InsertLoadApplicationModel(command.GetApplicationModel(), true);
                commandFactory.OnUpdateCommand += (command) => UpdateLoadApplicationModel(command.GetApplicationModel());
            }
        }

        /// <summary>
        /// GetAddInManagerViewModel
        /// </summary>
        /// <returns></returns>
        public static ViewModels.AddInManagerViewModel GetAddInManagerViewModel()
        {
            // Needs the factory created by Initialize, because loading services goes through it.
            Initialize();
            var service = new Services.CommandFileService();
            var data = service.Load();
            var list = data.Applications.OrderBy(e => e.Name);
            foreach (var e in list.ToList())
            {
                // Each saved entry is replaced by the loaded model with the same name, so repeated
                // calls do not duplicate rows.
                var model = LoadApplicationModelWithData(e);
                InsertLoadApplicationModel(model);
            }
            return addInManagerViewModel;
        }

        private static void InsertLoadApplicationModel(ApplicationModel applicationModel, bool addinOrder = false)
        {
            if (applicationModel == null)
            {
                Error.WriteLine(Language.Resources.ErrorApplicationUnLoad, Error.ErrorLevel.ShowError);
                return;
            }

            try
            {
                // Replace by name: the old entry is removed and the new one appended, then the
                // list is re-sorted only when addinOrder is true.
                var applicationRemove = addInManagerViewModel.Applications.FirstOrDefault(e => e.Name.Equals(applicationModel.Name));
                if (applicationRemove != null)
                {
                    addInManagerViewModel.Applications.Remove(applicationRemove);
                }
                addInManagerViewModel.Applications.Add(applicationModel);
                if (addinOrder)
                {
                    MvvmExtension.OrderBy(addInManagerViewModel.Applications, (e) => e.Name);
                }
            }
            catch (Exception ex)
            {
                Error.WriteLine(Language.Resources.ErrorFind, ex, Error.ErrorLevel.ShowError);
            }
        }
        private static void UpdateLoadApplicationModel(ApplicationModel applicationModel)
        {
            if (applicationModel == null)
            {
                Error.WriteLine(Language.Resources.ErrorApplicationUnLoad, Error.ErrorLevel.ShowError);
                return;
            }

            try
            {
                // Models whose folder is empty are ignored, leaving the list unchanged.
                if (!applicationModel.IsFolderNotEmpty)
                    return;
                var applicationRemove = addInManagerViewModel.Applications.FirstOrDefault(e => e.Name.Equals(applicationModel.Name));
                if (applicationRemove != null)
                {
                    // Replaced at the same index, so the row keeps its position without
                    // re-sorting.
                    addInManagerViewModel.Applications[addInManagerViewModel.Applications.IndexOf(applicationRemove)] = applicationModel;
                    return;
                }
                addInManagerViewModel.Applications.Add(applicationModel);
            }
            catch (Exception ex)
            {
                Error.WriteLine(Language.Resources.ErrorFind, ex, Error.ErrorLevel.ShowError);
            }
        }
        /// <summary>
        /// Insert ApplicationModel with Path.
        /// </summary>
        /// <param name="path">path of application</param>
        /// <param name="removeAppend">Remove {TargetFrameWork}.zalrator.addin</param>
        public static void InsertLoadApplicationModelWithPath(string path, bool removeAppend = true)
        {
            if (removeAppend)
                path = AppendTargetFrameworkUtils.RemoveToOutputPath(path) ?? path;

            try
            {
                var model = LoadApplicationModelWithPath(path);
                InsertLoadApplicationModel(model, true);
            }
            catch (Exception ex)
            {
                // Failures are written only to the console, not to the error log.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Try add command service async.
        /// </summary>
        /// <param name="path"></param>
        public static async Task InsertLoadApplicationModelWithPathAsync(string path, bool removeAppend = true)
        {
            await RevitTask.Run(() =>
            {
                InsertLoadApplicationModelWithPath(path, removeAppend);
            });
        }

        public static Task RemoveApplicationModelAsync(ApplicationModel applicationModel)
        {
            return RevitTask.Run(() =>
            {
                // The command service is removed only if the model was actually in the list.
                if (addInManagerViewModel.Applications.Remove(applicationModel))
                {
                    commandFactory.RemoveCommandService(applicationModel.Name);
                }
            });
        }

        /// <summary>
        /// Load ApplicationModel with Path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static ApplicationModel LoadApplicationModelWithPath(string path)
        {
            var commandService = GetCommandService(path);
            if (commandService == null)
                return null;
            // Forces loading even if the service was created with auto enable off.
            commandService.AutoEnable = true;
            commandService.Enable();
            return commandService.GetApplicationModel();
        }

        /// <summary>
        /// Load ApplicationModel with ApplicationJsonData
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static ApplicationModel LoadApplicationModelWithData(ApplicationJsonData data)
        {
            // Fallback row from the saved data, used when no command service exists for the path.
            var model = new ApplicationModel() { Name = data.Name, Path = data.Path, IsExpanded = data.IsExpanded, IsEnabled = data.IsEnabled };
            var commandService = GetCommandService(data);
            if (commandService != null)
            {
                model = commandService.GetApplicationModel();
                // Saved expanded and enabled flags override those of the loaded model.
                model.IsExpanded = data.IsExpanded;
                model.IsEnabled = data.IsEnabled;
            }
            return model;
        }

        /// <summary>
        /// Toggle the ApplicationModel enabled state and reload its commands
        /// </summary>
        /// <param name="model"></param>
        internal static void Revert(ApplicationModel model)
        {
            // The flag is flipped first so the service gets the new state, then the command list
            // is rebuilt as loading builds it. The rows are copied before Clear, because the model
            // may be the service's own application model.
            model.IsEnabled = !model.IsEnabled;

            // Rebuilds rows from the model returned after enabling or disabling the service.
            var items = commandFactory.EnableDisableCommandService(model.Name, model.IsEnabled).GetApplicationModel().Items.ToList();
            model.Items.Clear();
            foreach (var commandModel in items)
            {
                model.Items.Add(commandModel);
            }
        }
        public static CommandService GetCommandService(ApplicationJsonData data)
        {
            return GetCommandService(data.Path);
        }
        /// <summary>
        /// Services are keyed by the assembly's internal name; requires Initialize to have created
        /// the factory.
        /// </summary>
        public static CommandService GetCommandService(string path)
        {
            var name = path.GetAssemblyInternalName();
            return commandFactory.GetCommandService(name, path);
        }
    }
}
