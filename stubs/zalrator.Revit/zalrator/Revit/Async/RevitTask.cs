// Stands in for the maker's library zalrator.Revit.Async (not served): runs work in the Revit stand-in's API context.
using Autodesk.Revit.UI;
using System;
using System.Threading.Tasks;

namespace zalrator.Revit.Async
{
    /// <summary>
    /// Runs work in Revit's API context and gives a task of its outcome. Revit runs one piece of
    /// API work at a time, with the add-in that asked for it as the active add-in.
    /// </summary>
    public static class RevitTask
    {
        private static readonly object context = new object();
        private static AddInId addInId;

        /// <summary>
        /// Called in the add-in's API context (its OnStartup): the add-in active there is the one
        /// later work runs for.
        /// </summary>
        public static void Initialize()
        {
            addInId = UIApplication.Current?.ActiveAddInId;
        }

        /// <summary>
        /// Runs the action in the API context; the task completes when it returns or faults with
        /// its exception.
        /// </summary>
        public static Task Run(Action action)
        {
            return Run<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>
        /// Runs the function in the API context; the task completes with its result or faults with
        /// its exception.
        /// </summary>
        public static Task<T> Run<T>(Func<T> func)
        {
            lock (context)
            {
                var application = UIApplication.Current;
                var active = application?.ActiveAddInId;
                try
                {
                    // Work already in the context keeps its add-in; other work gets the initialized one.
                    if (application != null) application.ActiveAddInId = active ?? addInId;
                    return Task.FromResult(func());
                }
                catch (Exception ex)
                {
                    return Task.FromException<T>(ex);
                }
                finally
                {
                    if (application != null) application.ActiveAddInId = active;
                }
            }
        }
    }
}
