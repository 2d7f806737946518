/*
 * A read-only Revit command that installs the template through the template service and shows the
 * returned text in a message.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandTemplateInstall : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            var dotnetModel = new TemplateDotnetService();
            var result = dotnetModel.Install();
            // Trim strips leading and trailing whitespace, such as a trailing newline, before the
            // text is displayed.
            new MessageService().Show(result.Trim());

            return Result.Succeeded;
        }
    }
}
