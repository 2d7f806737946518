/*
 * A read-only Revit command that prints the result of the template service's Check to the console.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandTemplateCheck : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            var dotnetModel = new TemplateDotnetService();
            // Whatever Check returns is written in its ToString form.
            Console.WriteLine(dotnetModel.Check());

            return Result.Succeeded;
        }
    }
}
