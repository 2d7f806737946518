/*
 * A read-only Revit command that looks up the highest version of each of three package ids and
 * prints each result to the console. It then prints the version of the locally installed template
 * package.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using System;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandNugetMetadata : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;

            var nugetModel = new NugetPackageMetadataService();
            foreach (var item in new string[] { "zalrator.AppLoader.Template", "zalrator.AppLoader.Command", "zalrator.AppLoader.Command.Signer" })
            {
                var upperVersion = nugetModel.GetUpperVersion(item);
                // new Version throws for a null string or one that is not dotted numbers, such as
                // "1.2.0-beta". A malformed result therefore ends the command with an exception
                // before its line is printed.
                var version = new Version(upperVersion);
                Console.WriteLine(item + " nuget version: " + upperVersion);
            }

            var templateModel = new TemplateDotnetService();
            Console.WriteLine("Installed: " + templateModel.GetPackageInstalledVersion());


            return Result.Succeeded;
        }
    }
}
