/*
 * A read-only Revit command that shows three test messages stamped with their index and the
 * current time. It then shows one message that is passed 10000 as its auto-close value.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandMessage : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            for (int i = 0; i < 3; i++)
            {
                // Indices 0, 1 and 2 each get their own Show call, all passed true.
                new MessageService().Show($"Test Message {i} - {DateTime.Now}", true);
            }


            new MessageService().ShowMessageAutoClose($"Message AutoClose - {DateTime.Now}", 10000);

            return Result.Succeeded;
        }
    }
}
