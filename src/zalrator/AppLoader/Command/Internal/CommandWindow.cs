/*
 * A read-only Revit command that calls AppConsole.ConsoleWindow and always returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Consoles;
using zalrator.AppLoader.Consoles.View;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandWindow : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            // No result is checked, so the command succeeds whatever this call does.
            AppConsole.ConsoleWindow();

            return Result.Succeeded;
        }
    }
}
