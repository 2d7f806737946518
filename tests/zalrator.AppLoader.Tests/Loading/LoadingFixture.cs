using Autodesk.Revit.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using zalrator.AppLoader.Services;
using zalrator.Revit.Async;

namespace zalrator.AppLoader.Tests.Loading
{
    /// <summary>
    /// A Revit session whose API context belongs to the add-in "T8", a folder of its own and a
    /// command factory as the manager holds one; all are let go at the end.
    /// </summary>
    public abstract class LoadingFixture : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "t8-" + Guid.NewGuid().ToString("N"));
        protected readonly CommandFactory Factory = new CommandFactory();

        protected LoadingFixture()
        {
            var uiapp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            UIApplication.Current = uiapp;
            uiapp.ActiveAddInId = new AddInId(Guid.NewGuid(), "T8");
            RevitTask.Initialize();
            uiapp.ActiveAddInId = null;
            SampleAddIn.TakeLog();
        }

        /// <summary>
        /// Loads the file as the manager does, by its internal name and path.
        /// </summary>
        protected CommandService Load(string path)
        {
            return Factory.GetCommandService(path.GetAssemblyInternalName(), path);
        }

        /// <summary>
        /// Runs the update pass on a pool thread, as the updater's timer does each tick, until
        /// <paramref name="done"/> holds or ten seconds pass.
        /// </summary>
        protected bool UpdateUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 10)
            {
                Task.Run(() => Factory.RunUpdateCommandServices()).Wait();
                Thread.Sleep(100);
            }
            return done();
        }

        public void Dispose()
        {
            Factory.ShutdownCommandServices();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
