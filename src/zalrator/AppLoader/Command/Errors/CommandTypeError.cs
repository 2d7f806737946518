/*
 * A read-only Revit external command whose attributes describe an assembly whose types could not
 * be read. Running it does nothing and returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.ComponentModel;

namespace zalrator.AppLoader.Command.Errors
{
    /// <summary>
    /// These two attributes hold the only text the command carries. Execute never reads them.
    /// </summary>
    [DisplayName("Unable to load the Assembly, check RevitAPI version!")]
    [Description("The 'GetTypes' and 'GetExportedTypes' are not able to get the types inside the Assembly.")]

    [Transaction(TransactionMode.ReadOnly)]
    public class CommandTypeError : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            return Result.Succeeded;
        }
    }
}
