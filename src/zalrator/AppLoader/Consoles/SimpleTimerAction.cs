/*
 * Runs a callback repeatedly at a fixed interval in milliseconds, starting as soon as it is
 * constructed and stopping when it is disposed.
 */
using System;
using System.Timers;

namespace zalrator.AppLoader.Consoles
{
    public class SimpleTimerAction : IDisposable
    {
        Timer Timer;
        // Constructor with action for Elapsed
        public SimpleTimerAction(double interval, ElapsedEventHandler elapsed)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the callback does not
            // run on the UI thread.
            Timer = new Timer(interval);
            Timer.Elapsed += elapsed;
            Timer.Start();
        }

        // Constructor with default Action
        public SimpleTimerAction(double interval, Action action)
        {
            Timer = new Timer(interval);
            Timer.Elapsed += (s, e) => { action?.Invoke(); };
            Timer.Start();
        }

        public void Dispose()
        {
            Timer.Stop();
            Timer.Dispose();
        }
    }
}
