/*
 * A read-only Revit command that refills the shared options view model and then shows it. The
 * entries are the projects found for a solution output path, followed by the options decoded from
 * a code-base string. The window opens only when at least one entry was added, and a background
 * task later sets the first entry's value.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace zalrator.AppLoader.Command.Internal
{
    [Transaction(TransactionMode.ReadOnly)]
    public class CommandDotnet : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elementSet)
        {
            var uiapp = commandData.Application;
            var dotnetModel = new DotnetSdkService();

            var codeBase = "CodeBase";

            var viewModel = OptionsViewModel.ViewModel;
            // The view model is reached through a static member, so entries from an earlier run
            // stay in it unless it is cleared first.
            viewModel.Models.Clear();

            var solution = new SolutionDotnetService("AppLoaderSolution");
            var solutionPath = "SolutionPath";
            // Projects are added before the decoded options, so the delayed task below picks the
            // first project when there is one.
            var projects = solution.GetAllProjectByOutput(solutionPath);
            foreach (var item in projects) viewModel.Models.Add(item);

            var templateOptions = solution.Decode(codeBase);
            foreach (var item in templateOptions) viewModel.Models.Add(item);

            // Runs off the Revit thread and waits one second, so the first project's value is set
            // after the window has been shown; with no project there is nothing to set.
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                var project = viewModel.Models.FirstOrDefault();
                if (project != null) project.Value = "Dotnet.Build()";
            });

            // The title and message are set before the Any check, so they change even when no
            // window ends up opening.
            viewModel.Set("Build", "Building all Projects!");
            {
                if (viewModel.Models.Any()) viewModel.Show();
            }

            return Result.Succeeded;
        }
    }
}
