/*
 * From construction on, forwards unhandled exceptions to the UnhandledException callbacks. It
 * always listens to the AppDomain event, and also to a dispatcher's event when one is given.
 * Dispose detaches both handlers. The dispatcher handler leaves Handled unset, so the dispatcher's
 * default handling still follows the callbacks.
 */
using System;
using System.Windows.Threading;

namespace zalrator.AppLoader.Services
{
    public class UnhandledExceptionService : IDisposable
    {
        readonly Dispatcher dispatcher;
        /// <summary>
        /// Typed as Action&lt;object&gt; because the AppDomain event supplies ExceptionObject as an
        /// object, which is not always an Exception.
        /// </summary>
        public Action<object> UnhandledException;
        /// <summary>
        /// Service for UnhandledExceptions, Dispatcher can be null.
        /// </summary>
        public UnhandledExceptionService(Dispatcher dispatcher = null)
        {
            this.dispatcher = dispatcher;
            Register();
        }

        /// <summary>
        /// Returns this instance so that Add calls can be chained.
        /// </summary>
        public UnhandledExceptionService Add(Action<object> action)
        {
            this.UnhandledException += action;
            return this;
        }

        private void Register()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            if (dispatcher != null)
                dispatcher.UnhandledException += Dispatcher_UnhandledException;
        }

        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(e.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(e.ExceptionObject);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            if (dispatcher != null)
                dispatcher.UnhandledException -= Dispatcher_UnhandledException;
        }
    }
}
