/*
 * Loads a Revit add-in. Revit creates App, which resets the log file and uses reflection to create
 * one instance of each other IExternalApplication type in the executing assembly. App.OnStartup
 * and App.OnShutdown first check the add-in name, then pass the call to each instance in list
 * order. Each call is logged and journaled first, and any exception goes to a message box, so one
 * failing application does not stop the rest. ApiService holds the single controller that
 * ApiApplication sets up on startup and finishes on shutdown. Logger writes only while its log
 * file exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Static facade over one controller. Every property is recomputed on each read, so IsValid,
    /// IsFull and their negations run the full check each time.
    /// </summary>
    internal static class ApiService
    {
        public static zalrator.Revit.Api.IApiController ApiController => apiController;

        /// <summary>
        /// Calls GetFileService on the shared controller on every read, and nothing is cached here.
        /// </summary>
        public static zalrator.Revit.Api.Services.IFileService FileService => ApiController.GetFileService();

        /// <summary>
        /// Returns true only when both checks hold. An exception from either check is swallowed and
        /// counts as false.
        /// </summary>
        static bool IsPreviewWithDifferentVersion()
        {
            try
            {
                // Because && short-circuits, the version comparison runs only when the preview
                // check is true.
                if (IsPreviewReleaseNotLoggedIn && IsSemanticVersionDifferent)
                {
                    return true;
                }
            }
            catch
            {
                // OK
            }
            return false;
        }

        static bool IsPreviewReleaseNotLoggedIn => zalrator.Revit.Api.Revit.RevitApplicationPreview.IsPreviewReleaseNotLoggedIn();

        /// <summary>
        /// Compares the two version values read from this same assembly, and any difference counts.
        /// </summary>
        static bool IsSemanticVersionDifferent => zalrator.Revit.Api.AssemblyExtension.GetSemanticVersion(typeof(ApiService).Assembly) != zalrator.Revit.Api.AssemblyExtension.GetVersion(typeof(ApiService).Assembly);

        public static bool IsNotValid => !IsValid;

        public static bool IsValid => CheckValid();

        /// <summary>
        /// A preview build with a differing version counts as valid without asking the controller.
        /// Otherwise the controller's Check decides.
        /// </summary>
        static bool CheckValid()
        {
            if (IsPreviewWithDifferentVersion()) { return true; }
            return ApiController.Check();
        }

        public static bool IsNotFull => !IsFull;

        public static bool IsFull => CheckFull();

        /// <summary>
        /// Uses the same preview bypass as CheckValid before deferring to the controller's IsFull.
        /// </summary>
        static bool CheckFull()
        {
            if (IsPreviewWithDifferentVersion()) { return true; }
            return ApiController.IsFull();
        }

        public static string AppName => zalrator.Revit.Api.AssemblyExtension.GetApp(typeof(ApiService).Assembly);

        public static string Version => zalrator.Revit.Api.AssemblyExtension.GetSemanticVersion(typeof(ApiService).Assembly);

        /// <summary>
        /// Concatenates AppName, the result of fa.hi.i() and Version, in that order.
        /// </summary>
        public static string AppNameVersion => AppName + fa.hi.i() + Version;

        public static void Show()
        {
            // Passes the name and the version to the controller on two separate lines.
            ApiController.Show(AppName + Environment.NewLine + Version);
        }

        /// <summary>
        /// Gives the same result as IsValid, reached through a method call.
        /// </summary>
        public static bool Check()
        {
            return IsValid;
        }

        public static bool IsInvalid => !IsValid;

        /// <summary>
        /// Created once when ApiService is first used. Every caller, including ApiApplication,
        /// shares this instance and its state.
        /// </summary>
        static readonly zalrator.Revit.Api.IApiController apiController = new zalrator.Revit.Api.ApiController();
    }

    /// <summary>
    /// <see cref="ApiApplication"/> Implements <see cref="Autodesk.Revit.UI.IExternalApplication"/> for the add-in initialization.
    /// </summary>
    internal class ApiApplication : Autodesk.Revit.UI.IExternalApplication
    {
        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // ApiApplication is an IExternalApplication in this assembly and is neither App nor
            // marked Obsolete, so App creates it and forwards to it. Aps is initialized before the
            // controller's URI is updated.
            zalrator.Revit.Aps.Instance.Initialize();

            ApiService.ApiController.UpdateUri(fa.hi.O());

            return Autodesk.Revit.UI.Result.Succeeded;
        }
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // Tells the shared controller to finish when Revit shuts down.
            ApiService.ApiController.Finish();
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
namespace zalrator.AppLoader
{
    /// <summary>
    /// ApiLanguage
    /// </summary>
    public static class ApiLanguage
    {
        /// <summary>
        /// Returns <see cref="Autodesk.Revit.ApplicationServices.LanguageType.English_USA"/>
        /// </summary>
        /// <returns></returns>
        public static Autodesk.Revit.ApplicationServices.LanguageType LanguageEnglish()
        {
            return Autodesk.Revit.ApplicationServices.LanguageType.English_USA;
        }
        /// <summary>
        /// Returns <see cref="Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese"/>
        /// </summary>
        /// <returns></returns>
        public static Autodesk.Revit.ApplicationServices.LanguageType LanguageBrazilian()
        {
            return Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese;
        }
        /// <summary>
        /// Returns if language is <see cref="Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese"/>
        /// </summary>
        /// <returns>True, if language is <see cref="Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese"/></returns>
        public static bool IsLanguageBrazilian()
        {
            return zalrator.Revit.UI.LanguageExtension.IsBrazilianPortuguese;
        }
    }

    /// <summary>
    /// <see cref="App"/> Loads all <see cref="Autodesk.Revit.UI.IExternalApplication"/> on the current assembly.
    /// </summary>
    [App.AppLoader]
    public class App : Autodesk.Revit.UI.IExternalApplication
    {
        #region App
        /// <summary>
        /// Static, so all App instances share it. Each constructor rebuilds it, which means the
        /// last App constructed decides which instances are started and shut down.
        /// </summary>
        private static IList<Autodesk.Revit.UI.IExternalApplication> ExternalApplicationList;
        /// <summary>
        /// Name
        /// </summary>
        public string Name => fa.hi.J();
        /// <summary>
        /// ExternalApplications
        /// </summary>
        public IList<Autodesk.Revit.UI.IExternalApplication> ExternalApplications => ExternalApplicationList;
        /// <summary>
        /// Constructor for <see cref="App"/>
        /// </summary>
        public App()
        {
            // Log AppLoader Initialize
            Logger.Initialize();
            // Logger.Initialize runs first, so this line lands in the freshly reset file when
            // logging is on.
            Logger.WriteLine(fa.hi.j(), string.Format(fa.hi.K(), this.GetType()));
            InitExternalApplicationList();
        }

        /// <summary>
        /// Find all types <see cref="Autodesk.Revit.UI.IExternalApplication"/> and creates the <see cref="IList{T}"/> of <see cref="Autodesk.Revit.UI.IExternalApplication"/>.
        /// </summary>
        void InitExternalApplicationList()
        {
            // Type of IExternalApplication
            var externalApplicationType = typeof(Autodesk.Revit.UI.IExternalApplication);
            // Assembly currently executing
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Startup order follows the order GetTypes returns. Each type picked needs a
            // parameterless constructor; otherwise CreateInstance throws out of the App
            // constructor. The Obsolete test compares exact attribute types.
            ExternalApplicationList = assembly.GetTypes()
                .Where(_ => externalApplicationType.IsAssignableFrom(_)) // Has to be IExternalApplication
                .Where(_ => _ != this.GetType()) // Not same type of App
                .Where(_ => !_.GetCustomAttributes().Any(a => a.GetType().Equals(typeof(ObsoleteAttribute)))) // Object not have ObsoleteAttribute
                .Select(_ => Activator.CreateInstance(_) as Autodesk.Revit.UI.IExternalApplication) // Create Object
                .ToList();
        }

        /// <summary>
        /// Executes all <see cref="Autodesk.Revit.UI.IExternalApplication"/> on <see cref="ExternalApplications"/>.
        /// </summary>
        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // If the add-in name is rejected, nothing is forwarded, but Succeeded is still
            // returned.
            if (IsRevitAppValid(application))
            {
                foreach (var externalApplication in ExternalApplicationList)
                {
                    // Each application has its own try, so an exception is reported and the loop
                    // goes on to the next one.
                    try
                    {
                        Logger.WriteLine(fa.hi.j(), string.Format(fa.hi.k(), externalApplication, externalApplication.GetHashCode()));
                        application.ControlledApplication.WriteJournalComment(string.Format(fa.hi.L(), externalApplication), false);
                        externalApplication.OnStartup(application);
                    }
                    catch (Exception ex)
                    {
                        ShowException(ex.ToString());
                    }
                }
            }
            // Succeeded is returned even when every forwarded call failed.
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Executes all <see cref="Autodesk.Revit.UI.IExternalApplication"/> on <see cref="ExternalApplications"/>.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            if (IsRevitAppValid(application))
            {
                // Shutdown walks the list in the same order as startup, not reversed.
                foreach (var externalApplication in ExternalApplicationList)
                {
                    try
                    {
                        Logger.WriteLine(fa.hi.l(), string.Format(fa.hi.k(), externalApplication, externalApplication.GetHashCode()));
                        application.ControlledApplication.WriteJournalComment(string.Format(fa.hi.M(), externalApplication), false);
                        externalApplication.OnShutdown(application);
                    }
                    catch (Exception ex)
                    {
                        ShowException(ex.ToString());
                    }
                }
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }
        #endregion

        #region Logger
        /// <summary>
        /// Logger
        /// </summary>
        public static class Logger
        {
            const string Extension = ".log";
            static string Namespace => typeof(Logger).Namespace;
            /// <summary>
            /// App Location: Assembly.GetExecutingAssembly().Location
            /// </summary>
            public static string Location => System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            /// <summary>
            /// File location: <see cref="Location"/> + <see cref="Namespace"/> + <see cref="Extension"/>
            /// </summary>
            public static string FilePath => System.IO.Path.Combine(Location, Namespace + fa.hi.Fe());

            /// <summary>
            /// WriteLine <see cref="Exception"/> Exception  to <see cref="FilePath"/>.
            /// </summary>
            public static void WriteLine(Exception ex)
            {
                // Logs the whole exception through the two-part overload.
                WriteLine(fa.hi.FF(), string.Format(fa.hi.K(), ex));
            }
            /// <summary>
            /// WriteLine on <see cref="FilePath"/> if exist.
            /// </summary>
            public static void WriteLine(string type, string text)
            {
                WriteLine(type + fa.hi.i() + text);
            }

            /// <summary>
            /// WriteLine on <see cref="FilePath"/> if exist.
            /// </summary>
            public static void WriteLine(string text)
            {
                // Logging is on only while the file exists. Creating the file (or calling
                // Initialize(true)) turns it on.
                if (System.IO.File.Exists(FilePath))
                    WriteLn(FilePath, text);
            }

            /// <summary>
            /// Initialize Logger.
            /// </summary>
            public static void Initialize(bool createFile = false)
            {
                try
                {
                    // An existing file, or createFile true, is replaced by a new file holding one
                    // header line. Any IO error is swallowed.
                    if (System.IO.File.Exists(FilePath) || createFile)
                    {
                        System.IO.File.Delete(FilePath);
                        WriteLn(FilePath, fa.hi.Ff());
                    }
                }
                catch
                {
                    // Initialize OK
                }
            }

            static void WriteLn(string path, string text)
            {
                // AppendText creates the file if needed, and the file is opened and closed for
                // each line.
                using (System.IO.StreamWriter w = System.IO.File.AppendText(path))
                {
                    // Each line is formatted with the current local time.
                    text = string.Format(fa.hi.FG(), DateTime.Now, text);
                    w.WriteLine(text);
                }
            }
        }
        #endregion

        #region Attribute
        /// <summary>
        /// Attribute of the <see cref="App"/>
        /// </summary>
        public class AppLoaderAttribute : Attribute
        {
        }
        #endregion

        #region Fail
        bool IsRevitAppValid(Autodesk.Revit.UI.UIControlledApplication a)
        {
            // The checks run in order. Two prefixes accept first, then one suffix rejects, and any
            // other name is accepted. So a name matching an accepted prefix and the rejected
            // suffix is accepted.
            var autoDeskName = a.ActiveAddInId.GetAddInName();
            Logger.WriteLine(fa.hi.m(), autoDeskName ?? fa.hi.a());
            if (autoDeskName.StartsWith(fa.hi.N()))
                return true;
            if (autoDeskName.StartsWith(fa.hi.J())) // Name
                return true;
            if (autoDeskName.EndsWith(fa.hi.n()))
                return false;
            return true;
        }

        /// <summary>
        /// The message is always logged first, even if showing it fails.
        /// </summary>
        void ShowException(string warningMessage)
        {
            Logger.WriteLine(warningMessage);
            try
            {
                var handle = Autodesk.Windows.ComponentManager.ApplicationWindow;
                System.Windows.PresentationSource source = System.Windows.Interop.HwndSource.FromHwnd(handle);
                // source is null, or RootVisual is not a WPF Window, when Revit's main handle has
                // no WPF root. In that case the box has no owner.
                System.Windows.Window window = (source?.RootVisual as System.Windows.Window);
                if (window != null)
                {
                    System.Windows.MessageBox.Show(window, warningMessage);
                }
                else
                {
                    System.Windows.MessageBox.Show(warningMessage);
                }
            }
            catch
            {
                // Send Message OK
            }
        }

        #endregion
    }
}
