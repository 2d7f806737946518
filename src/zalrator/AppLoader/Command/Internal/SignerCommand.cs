/*
 * An obsolete Revit command class, not declared as IExternalCommand. It resolves a dll path,
 * passes it to the signer service and then prints the path.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    [Obsolete]
    public class SignerCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var filePath = new FilePathService();
            var pathDll = filePath.GetPathDll();
            var signer = new SignerService();
            signer.Sign(pathDll);

            // The path is printed only after Sign returns, so an exception thrown while signing
            // skips this line.
            Console.WriteLine("pathDll: " + pathDll);
            return Result.Succeeded;
        }

    }
}
