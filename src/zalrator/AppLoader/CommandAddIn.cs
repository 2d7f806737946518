/*
 * Holds three Revit external commands that share one guard: when CommandWindow.IsRegisterClass()
 * returns true they succeed at once and do nothing. Otherwise the first shows the add-in manager
 * through a new controller, the second runs ExecuteLast on it, and the third toggles the console.
 * All use manual transaction mode, so Revit opens no transaction around them.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.AppLoader
{
    /// <summary>
    /// CommandAddIn
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CommandAddIn : IExternalCommand
    {
        /// <inheritdoc/>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // When this returns true the command reports success without opening anything.
            if (CommandWindow.IsRegisterClass())
            {
                return Result.Succeeded;
            }
            // A new controller is created on every run; this class keeps no state between calls.
            var addInManagerController = new Controller.AddInManagerController();
            return addInManagerController.ExecuteShow(commandData, ref message, elements);
        }
    }

    /// <summary>
    /// CommandAddInFaseLess
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CommandAddInFaseLess : IExternalCommand
    {
        /// <inheritdoc/>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (CommandWindow.IsRegisterClass())
            {
                return Result.Succeeded;
            }
            var addInManagerController = new Controller.AddInManagerController();
            // The message and element set go by reference, so anything the controller writes to
            // them reaches Revit.
            return addInManagerController.ExecuteLast(commandData, ref message, elements);
        }
    }

    /// <summary>
    /// CommandConsoleShow
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CommandConsoleShow : IExternalCommand
    {
        /// <inheritdoc/>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (CommandWindow.IsRegisterClass())
            {
                return Result.Succeeded;
            }
            // The command reports success whatever the console call does, unless it throws.
            Consoles.AppConsole.ShowOrHide();
            return Result.Succeeded;
        }
    }
}
