/*
 * A Revit command class, not declared as IExternalCommand, that prints the current process name,
 * its id and whether a debugger is attached. A private helper reads the process's private working
 * set from a performance counter, converts it to kilobytes and writes it to standard output and
 * standard error.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using Autodesk.Revit.DB;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandPerformance
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            var process = Process.GetCurrentProcess();

            Console.WriteLine($"{process.ProcessName}.exe - {process.Id} - {Debugger.IsAttached}");

            return Result.Succeeded;
        }

        private int IsMemory()
        {
            var process = Process.GetCurrentProcess();

            int memoryPrivate = 0;
            PerformanceCounter counter = new PerformanceCounter();
            counter.CategoryName = "Process";
            counter.CounterName = "Working Set - Private";
            // The counter instance is selected by process name, so it reads whichever instance the
            // system lists under that name.
            counter.InstanceName = process.ProcessName;
            // NextValue gives bytes, and integer division by 1024 gives kilobytes: 524,288,000
            // becomes 512,000. Convert.ToInt32 throws OverflowException above 2,147,483,647 bytes.
            memoryPrivate = Convert.ToInt32(counter.NextValue()) / 1024;
            counter.Close();
            counter.Dispose();

            Console.WriteLine(memoryPrivate);
            Console.Error.WriteLine(memoryPrivate);
            return memoryPrivate;
        }
    }
}
