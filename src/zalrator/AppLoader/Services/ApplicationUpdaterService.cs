/*
 * Runs one update pass over the command services on construction, then starts a one-second
 * dispatcher timer that repeats the pass while auto-update is enabled and the host application is
 * active. A new pass is started on a background task only when the previous one has finished.
 * Dispose stops the timer and shuts down every command service.
 */
using Autodesk.Windows;
using zalrator.Revit.Async;
using System;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// ApplicationUpdaterService class.
    /// </summary>
    public class ApplicationUpdaterService : IDisposable
    {
        /// <summary>
        /// Enable ApplicationAutoUpdate.
        /// </summary>
        public static bool EnableApplicationAutoUpdate { get; set; } = true;

        /// <summary>
        /// IsApplicationActive.
        /// </summary>
        public bool IsApplicationActive => ComponentManager.IsApplicationActive;

        private DispatcherTimerService _DispatcherTimerService;
        private Task _TaskUpdate;

        /// <summary>
        /// ApplicationUpdaterService Constructor.
        /// </summary>
        public ApplicationUpdaterService()
        {
            Initialize();
        }
        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            _DispatcherTimerService = new DispatcherTimerService(1000, false);
            _DispatcherTimerService.Tick += _DispatcherTimerService_Tick;

            // Called before CommandFactory is used on the next line.
            AddInManagerFactory.GetAddInManagerViewModel();
            AddInManagerFactory.CommandFactory.RunUpdateCommandServices();
        }
        /// <inheritdoc/>
        public void Dispose()
        {
            _DispatcherTimerService?.Dispose();
            AddInManagerFactory.CommandFactory?.ShutdownCommandServices();
        }

        private void _DispatcherTimerService_Tick(object sender, EventArgs e)
        {
            if (!EnableApplicationAutoUpdate) return;

            if (ComponentManager.IsApplicationActive)
            {
                // At most one pass runs at a time; ticks that arrive during a pass are skipped,
                // not queued.
                if (_TaskUpdate != null && !_TaskUpdate.IsCompleted)
                {
                    return;
                }
                
                // The pass runs on the thread pool. CommandFactory raises its OnUpdateCommand
                // through RevitTask rather than on this thread.
                _TaskUpdate = Task.Run(() => AddInManagerFactory.CommandFactory.RunUpdateCommandServices());
            }
        }
    }
}
