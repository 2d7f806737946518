/*
 * Runs add-in commands chosen by name and assembly path inside Revit. The last chosen Name and
 * Path, and the ExternalCommandData from the most recent ExecuteShow, are static, so every
 * instance and later call shares them. ExecuteShow opens the manager window. ExecuteLast re-runs
 * the remembered command through a command service loaded for Path, and falls back to the window
 * when nothing is remembered or the command is cancelled. ExecuteTaskName and AsyncExecuteLast run
 * ExecuteLast through RevitTask.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.ViewModels;
using zalrator.IO;
using zalrator.Revit.Async;
using System.IO;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Controller
{
    public class AddInManagerController
    {
        #region Name Path
        public static string Name { get { return _Name; } set { _Name = value; } }
        public static string Path { get { return _Path; } set { _Path = value; } }
        #endregion

        #region Execute
        /// <summary>
        /// Execute Show AddInManagerWindow
        /// </summary>
        public Result ExecuteShow(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            // Stored so that ExecuteTaskName, which takes no command data, can run commands later.
            _commandData = commandData;
            AddInManagerFactory.GetAddInManagerViewModel().Show();
            return Result.Succeeded;
        }

        /// <summary>
        /// ExecuteTask Name and Path
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public Task<Result> ExecuteTaskName(string name, string path)
        {
            // Fails until ExecuteShow has stored command data at least once.
            if (_commandData == null)
                return Task.FromResult(Result.Failed);

            Name = name;
            Path = path;
            var message = DefaultValue.Empty;
            var elementSet = new ElementSet();

            return RevitTask.Run(() =>
            {
                return ExecuteLast(_commandData, ref message, elementSet);
            });
        }

        private Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var addInManagerViewModel = AddInManagerFactory.GetAddInManagerViewModel();
            // When ShowForConfig returns true, the result's name and path become the remembered
            // ones before the command runs.
            if (addInManagerViewModel.ShowForConfig())
            {
                Name = addInManagerViewModel.CommandModelResult.Name;
                Path = addInManagerViewModel.CommandModelResult.Path;
                return new AddInManagerController().ExecuteLast(commandData, ref message, elementSet);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Execute Last Request Name Path
        /// </summary>
        public Result ExecuteLast(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            // Both must be non-empty, as after ExecuteTaskName("Cmd", "a.dll"); with either one
            // empty, the manager window opens instead.
            if (Path != string.Empty && Name != string.Empty)
            {
                var result = Execute(commandData, ref message, elementSet, Path, Name);
                // A Cancelled result falls through to showing the manager, while Succeeded or
                // Failed is returned as is.
                if (result != Result.Cancelled)
                    return result;
            }
            return ExecuteShow(commandData, ref message, elementSet);
        }

        /// <summary>
        /// AsyncExecute Last Request Name Path
        /// </summary>
        public Task<Result> AsyncExecuteLast(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var taskMessage = DefaultValue.Empty;
            // A lambda cannot capture a ref parameter, so the local taskMessage stands in, and
            // message receives its value as it is right after Run returns.
            var task = RevitTask.Run(() =>
            {
                return ExecuteLast(commandData, ref taskMessage, elementSet);
            });
            message = taskMessage;
            return task;
        }

        private Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet, string path, string name)
        {
            var commandService = AddInManagerFactory.GetCommandService(path);
            // When no service exists for the path, an error carrying a FileNotFoundException for
            // that path is reported and the call fails.
            if (commandService == null)
            {
                Error.WriteLine(DefaultValue.Empty, new FileNotFoundException(DefaultValue.Empty, path), Error.ErrorLevel.ShowError);
                return Result.Failed;
            }
            return commandService.InvokeCommand(name, commandData, ref message, elementSet);
        }
        #endregion

        #region PrivateFields
        static private ExternalCommandData _commandData;
        static private string _Name = string.Empty;
        static private string _Path = string.Empty;
        #endregion
    }
}
