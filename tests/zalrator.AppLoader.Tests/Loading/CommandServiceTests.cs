/*
 * Loads a built sample add-in through the fixture's `Load` and checks the `CommandService` that
 * results. The checks cover the application model it builds, and the startup and shutdown calls it
 * makes, which show up in `SampleAddIn`'s log. They also cover enabling, disabling, reverting and
 * removing the service by name through the fixture's `Factory`, and creating command instances.
 * Each `TakeLog` call returns the entries written since the previous one, so a test drains the log
 * before the step it checks. Unreadable types and files that are not assemblies are covered last.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using zalrator.AppLoader.Controller;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Loading
{
    public class CommandServiceTests : LoadingFixture
    {
        /// <summary>
        /// Hooks `OnAddCommand` before loading, so the event raised while loading is caught and
        /// compared.
        /// </summary>
        [Fact]
        public void LoadingListsCommandsByDisplayNameWithoutObsolete_AndNamesTheConsoleApplications()
        {
            var path = SampleAddIn.Build(Path.Combine(Dir, "Sample.dll"));
            CommandService added = null;
            Factory.OnAddCommand += s => added = s;

            // `GetApplicationModel` turns the loaded service into the row the manager shows: name,
            // path, command items and started application names.
            var model = Load(path).GetApplicationModel();

            Assert.NotNull(added);
            Assert.Equal("Sample.dll", model.Name);
            Assert.Equal(path, model.Path);
            // Each item is joined as `DisplayName|Name|Description`. `Sample.CommandA` has no
            // display name or description, so its full name is shown and its description is empty.
            // The two items come in display-name order.
            Assert.Equal(new[] { "Sample.CommandA|Sample.CommandA|", "Zeta Command v1|Sample.CommandZ|Last one" },
                model.Items.Select(e => e.DisplayName + "|" + e.Name + "|" + e.Description));
            // Regular applications and DB applications are listed apart, each by full type name.
            Assert.Equal(new[] { "Sample.App" }, model.LoadedApplications);
            Assert.Equal(new[] { "Sample.DbApp" }, model.LoadedDBApplications);
        }

        [Fact]
        public void EnablingStartsTheMarkedApplicationsInRevitsContext_DisablingStopsThem()
        {
            var service = Load(SampleAddIn.Build(Path.Combine(Dir, "Sample.dll")));
            // Loading already runs `OnStartup` of both applications, regular first, then DB.
            Assert.Equal("App.OnStartup v1 T8;Db.OnStartup v1 T8;", SampleAddIn.TakeLog());

            // Disabling by name returns the same service instance, shuts down both applications in
            // the same order and leaves no commands.
            Assert.Same(service, Factory.EnableDisableCommandService(service.Name, false));
            Assert.Equal("App.OnShutdown v1;Db.OnShutdown v1;", SampleAddIn.TakeLog());
            Assert.Empty(service.GetCommands());

            // Enabling again restarts both applications and brings the commands back.
            Factory.EnableDisableCommandService(service.Name, true);
            Assert.Equal("App.OnStartup v1 T8;Db.OnStartup v1 T8;", SampleAddIn.TakeLog());
            Assert.Contains("Sample.CommandA", service.GetCommands());
            // A name with no loaded service gives null rather than throwing.
            Assert.Null(Factory.EnableDisableCommandService("Other.dll", true));
        }

        /// <summary>
        /// The manager's Enable / Disable; only the manager window's start (WPF) makes the command
        /// factory that Revert uses, so the fixture's factory stands in its place.
        /// </summary>
        [Fact]
        public void RevertDisablesWithoutRows_AndEnablesWithTheRowsOfLoading()
        {
            var model = Load(SampleAddIn.Build(Path.Combine(Dir, "Sample.dll"))).GetApplicationModel();
            // Puts the fixture's factory into the private static field that `Revert` reads.
            var factory = typeof(AddInManagerFactory).GetField("commandFactory", BindingFlags.NonPublic | BindingFlags.Static);
            // Both `FieldInfo.SetValue` calls pass null as the instance because the field is
            // static.
            factory.SetValue(null, Factory);
            try
            {
                // `Revert` flips the model: this first call disables it and clears its items.
                AddInManagerFactory.Revert(model);
                Assert.False(model.IsEnabled);
                Assert.Empty(model.Items);

                // The second call enables it again and refills the items in the same order as
                // loading.
                AddInManagerFactory.Revert(model);
                Assert.True(model.IsEnabled);
                Assert.Equal(new[] { "Sample.CommandA|Sample.CommandA|", "Zeta Command v1|Sample.CommandZ|Last one" },
                    model.Items.Select(e => e.DisplayName + "|" + e.Name + "|" + e.Description));
            }
            finally
            {
                // Clears the static field even when an assertion fails, so later tests never see
                // this factory.
                factory.SetValue(null, null);
            }
        }

        [Fact]
        public void RemovingStopsTheApplications_AndTheNextLoadIsANewService()
        {
            var path = SampleAddIn.Build(Path.Combine(Dir, "Sample.dll"));
            var service = Load(path);
            CommandService removed = null;
            Factory.OnRemoveCommand += s => removed = s;
            // Drains the startup entries from loading, so the next check sees only the shutdown.
            SampleAddIn.TakeLog();

            // Removing raises `OnRemoveCommand` with the very instance that was loaded and shuts
            // its applications down.
            Factory.RemoveCommandService(service.Name);

            Assert.Same(service, removed);
            Assert.Equal("App.OnShutdown v1;Db.OnShutdown v1;", SampleAddIn.TakeLog());
            // After removal the path is no longer cached, so loading it again creates a new
            // service.
            Assert.NotSame(service, Load(path));
            // Drains the startup entries of that reload before checking the shutdown below.
            SampleAddIn.TakeLog();
            // `ShutdownCommandServices` stops every service still loaded; here that is only the
            // reloaded one.
            Factory.ShutdownCommandServices();
            Assert.Equal("App.OnShutdown v1;Db.OnShutdown v1;", SampleAddIn.TakeLog());
        }

        /// <summary>
        /// ExecuteLast goes through AddInManagerFactory, whose command factory only the manager
        /// window's start (WPF) makes, to InvokeCommand, which names a MessageView (Mono can't
        /// compile it): what they do below that is tested here.
        /// </summary>
        [Fact]
        public async Task RememberedCommandRunsFromTheServiceOfItsName_AndWithoutCommandDataTheTaskFails()
        {
            var path = SampleAddIn.Build(Path.Combine(Dir, "Sample.dll"));
            var service = Load(path);
            // Loading a path that is already loaded returns the cached service, not a second one.
            Assert.Same(service, Load(path));

            var message = "";
            var command = service.CreateInstance<IExternalCommand>("Sample.CommandA");
            // Runs the command with real command data. The sample writes its build label `v1` into
            // the message.
            Assert.Equal(Result.Succeeded, command.Execute(new ExternalCommandData { Application = UIApplication.Current }, ref message, new ElementSet()));
            Assert.Equal("v1", message);
            // InvokeCommand gives Cancelled for these, and ExecuteLast then opens the manager.
            Assert.Null(service.CreateInstance<IExternalCommand>("Sample.App"));
            Assert.Null(service.CreateInstance<IExternalCommand>("Sample.Missing"));

            var name = AddInManagerController.Name;
            // Running by task name fails here, and the controller's static `Name` is left as it
            // was.
            Assert.Equal(Result.Failed, await new AddInManagerController().ExecuteTaskName("Sample.CommandA", path));
            Assert.Equal(name, AddInManagerController.Name);
        }

        [Fact]
        public void TypesThatCannotBeReadAreListedAsTheErrorCommand()
        {
            // Builds `Missing.dll` holding an abstract `Base` in a `lib` folder, then compiles
            // `Broken` against it.
            var missing = SampleAddIn.Compile(Path.Combine(Dir, "lib", "Missing.dll"), "public abstract class Base { }");
            var path = SampleAddIn.Compile(Path.Combine(Dir, "Broken.dll"),
                "public class Broken : Base, Autodesk.Revit.UI.IExternalCommand { public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData d, ref string m, Autodesk.Revit.DB.ElementSet e) { return 0; } }", missing);
            // Deleting `lib` after the build leaves `Broken`'s base type unresolvable when
            // `Broken.dll` loads.
            Directory.Delete(Path.GetDirectoryName(missing), true);

            var model = Load(path).GetApplicationModel();

            // The unreadable type shows up as a single `CommandTypeError` item in place of the
            // command it could not read, and no application is started.
            Assert.Equal(typeof(Command.Errors.CommandTypeError).FullName, Assert.Single(model.Items).Name);
            Assert.Empty(model.LoadedApplications);
        }

        /// <summary>
        /// The error is shown by Error.WriteLine in a MessageView, which Mono can't compile
        /// (TypeLoadException): the path is followed up to there.
        /// </summary>
        [Fact]
        public void AFileThatIsNoAssemblyEndsInTheErrorMessage_AndIsNotAdded()
        {
            var path = Path.Combine(Directory.CreateDirectory(Dir).FullName, "Sample.dll");
            File.WriteAllText(path, "not an assembly");
            var added = false;
            Factory.OnAddCommand += s => added = true;

            // Loading a text file ends in the error path, which throws here, before `OnAddCommand`
            // is ever raised.
            Assert.Throws<TypeLoadException>(() => Load(path));
            Assert.False(added);
        }
    }
}
