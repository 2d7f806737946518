using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Reflection;

namespace zalrator.AppLoader
{
    /// <summary>
    /// RevitApplication
    /// </summary>
    public static class RevitApplication
    {
        /// <summary>
        /// UIApplication in static this can cause some fail in Revit Async Context
        /// </summary>
        public static UIApplication UIApplication
        {
            get
            {
                // Each read creates a new RibbonItemEventArgs and returns its Application, so no
                // UIApplication is held in a static field.
                var args = new RibbonItemEventArgs();
                return args.Application;
            }
        }

        /// <summary>
        /// UIControlledApplication
        /// </summary>
        public static UIControlledApplication UIControlledApplication => GetUIControlledApplication();

        private static UIControlledApplication GetUIControlledApplication()
        {
            // Finds a non-public instance constructor that takes the UIApplication's runtime type;
            // when none matches, ?. gives null instead of throwing.
            return typeof(Autodesk.Revit.UI.UIControlledApplication)
                .GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null,
                    new Type[] { UIApplication.GetType() },
                    null)
                    ?.Invoke(new object[] { UIApplication }) as UIControlledApplication;
        }

        /// <summary>
        /// IsInContext
        /// </summary>
        /// <param name="uIApplication"></param>
        /// <returns></returns>
        private static bool IsInContext(UIApplication uIApplication)
        {
            // True only while ActiveAddInId is set; every InContext read goes through a fresh
            // UIApplication.
            return uIApplication.ActiveAddInId is not null;
        }

        /// <summary>
        /// InContext
        /// </summary>
        public static bool InContext => IsInContext(UIApplication);
    }

    /// <summary>
    /// RevitDBApplication
    /// </summary>
    public static class RevitDBApplication
    {
        /// <summary>
        /// Application in static this can cause some fail in Revit Async Context
        /// </summary>
        public static Autodesk.Revit.ApplicationServices.Application Application => GetApplication();

        /// <summary>
        /// ControlledApplication
        /// </summary>
        public static ControlledApplication ControlledApplication => GetControlledApplication();

        /// <summary>
        /// GetApplication
        /// </summary>
        /// <returns></returns>
        private static Autodesk.Revit.ApplicationServices.Application GetApplication()
        {
            // This follows the same pattern as RevitApplication.UIApplication, with a new event
            // args object per call.
            var args = new RibbonItemEventArgs();
            return args.Application.Application;
        }

        /// <summary>
        /// GetControlledApplication
        /// </summary>
        /// <returns></returns>
        private static ControlledApplication GetControlledApplication()
        {
            // This mirrors GetUIControlledApplication on the DB side; Application is read twice,
            // each time through a new RibbonItemEventArgs.
            return typeof(ControlledApplication)
                .GetConstructor(
                    BindingFlags.Instance | BindingFlags.NonPublic,
                    null,
                    new Type[] { Application.GetType() },
                    null)
                    ?.Invoke(new object[] { Application }) as ControlledApplication;
        }
    }
}
