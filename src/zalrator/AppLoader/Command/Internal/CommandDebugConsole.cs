/*
 * A read-only Revit command that exercises console output. It writes formatted lines, an object, a
 * double, a standard-error line and a trace message, then reports the elapsed wall-clock seconds
 * on the console and in a message box.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Consoles.Models;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.ViewModels;
using zalrator.Revit.Async;
using System;


namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandDebugConsole : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {

            var uiapp = commandData.Application;
            var startTicks = DateTime.Now.Ticks;

            // The 1000 formatted strings are thrown away, so this loop only adds work to the
            // measured time.
            for (int j = 0; j < 1000; j++)
            {
                string.Format("This is line number: {0}", j);
            }
            for (int j = 0; j < 5; j++)
            {
                System.Console.WriteLine(string.Format("This is line number: {0}", j));
            }

            // Write(object) prints the object's ToString result, which is the type name unless
            // ToString is overridden.
            System.Console.Write(this);
            System.Console.Write(10.01);
            System.Console.Error.WriteLine("Esse e um erro.");
            System.Diagnostics.Trace.WriteLine("Esse uma mensagem.");
            // Multiplying by 1.0 forces division in double. For example, 2,500,000 ticks /
            // 10,000,000 ticks per second gives 0.25 seconds.
            var seconds = (DateTime.Now.Ticks - startTicks) * 1.0 / TimeSpan.TicksPerSecond;
            System.Console.WriteLine("{0} seconds", seconds);
            new MessageService().Show($"{seconds} seconds");

            return Result.Succeeded;
        }

    }

}
