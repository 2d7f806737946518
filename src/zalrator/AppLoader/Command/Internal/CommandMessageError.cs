/*
 * A read-only Revit command that exercises error reporting. It shows a message with 200 lines of
 * detail, logs a file-not-found exception through Error.WriteLine at ShowError level, then catches
 * a divide-by-zero exception and shows it.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Trace = System.Diagnostics.Trace;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandMessageError : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            var more = "";
            // This builds "Line - 0" through "Line - 199", each line ending in
            // Environment.NewLine.
            for (int i = 0; i < 200; i++)
            {
                more += $"Line - {i}{Environment.NewLine}";
            }

            new MessageService().Show("This is a Exception Test.", more, true);
            // The file named in the exception is this assembly's own location.
            Error.WriteLine($"[{nameof(CommandMessageError)}.{nameof(Execute)}]", new FileNotFoundException("Unable to find dll.", Assembly.GetExecutingAssembly().Location), Error.ErrorLevel.ShowError);

            try
            {
                int x = 0;
                // Because the zero is held in a variable, the division compiles and throws
                // DivideByZeroException at run time. A literal 1 / 0 would be rejected by the
                // compiler.
                var z = 1 / x;
            }
            catch (Exception e)
            {
                new MessageService().Show(e);
            }
            return Result.Succeeded;
        }
    }
}
