/*
 * A read-only Revit command that hands its arguments to AddInManagerController.ExecuteShow and
 * returns that controller's result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Controller;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandViewModel : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;
            // While a build is reported as running, the controller is never reached and success is
            // returned instead.
            if (DotnetService.IsBuilding()) return Result.Succeeded;

            return new AddInManagerController().ExecuteShow(commandData, ref message, elementSet);
        }
    }
}
