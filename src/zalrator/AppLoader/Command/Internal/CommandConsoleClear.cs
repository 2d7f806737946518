/*
 * A read-only Revit command that empties the app console. It returns Succeeded in every case.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Consoles;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandConsoleClear : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // While a build is reported as running, the console is left as it is, and the command
            // still returns success so that Revit shows no failure.
            if(DotnetService.IsBuilding()) return Result.Succeeded;
            
            AppConsole.Clear();
            return Result.Succeeded;
        }
    }
}
