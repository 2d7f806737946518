/*
 * Wraps a WPF DispatcherTimer that starts as soon as it is built and passes each of its ticks on
 * to the public Tick event. When the stop-after-tick flag is set, in the constructor or later
 * through StopAfterTick, the next tick still runs the handlers and then stops the timer through
 * Dispose. Nothing in this class starts the timer again after that.
 */
using System;
using System.Windows.Threading;

namespace zalrator.AppLoader.Services
{
    public class DispatcherTimerService : IDisposable
    {
        private readonly DispatcherTimer _dispatcherTimer;

        /// <summary>
        /// Executa o <see cref="EventHandler"/> Tick a cada <paramref name="millis"/>
        /// </summary>
        /// <param name="millis"></param>
        /// <param name="stopAfterTick"></param>
        public DispatcherTimerService(long millis = 1000, bool stopAfterTick = false)
        {
            IsStopAfterTick = stopAfterTick;
            this._dispatcherTimer = new DispatcherTimer();
            this._dispatcherTimer.Tick += this.DispatcherTimer_Tick;
            // The interval is counted in 100 ns ticks: 1000 ms times 10,000 ticks per millisecond
            // gives 10,000,000 ticks, one second.
            this._dispatcherTimer.Interval = new TimeSpan(millis * TimeSpan.TicksPerMillisecond);
            this._dispatcherTimer.Start();
        }

        private EventHandler _tick;
        /// <summary>
        /// DispatcherTimer.Tick
        /// </summary>
        public event EventHandler Tick
        {
            add { _tick += value; }
            remove { _tick -= value; }
        }

        private bool _IsStopAfterTick;
        public bool IsStopAfterTick { get => _IsStopAfterTick; private set => _IsStopAfterTick = value; }
        public void StopAfterTick()
        {
            IsStopAfterTick = true;
        }

        public void Dispose()
        {
            _dispatcherTimer.Stop();
        }

        /// <summary>
        /// Bynding
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Handlers run before the stop check, so the final tick still reaches them, with the
            // timer's own sender and arguments.
            this._tick?.Invoke(sender, e);
            if (IsStopAfterTick)
                this.Dispose();
        }
    }
}
