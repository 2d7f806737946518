using Autodesk.Revit.UI;
using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace zalrator.AppLoader.Tests.Loading
{
    /// <summary>
    /// Builds the sample add-in against the Revit stand-in; its applications and commands note
    /// what they run in the domain's "sample" data.
    /// </summary>
    internal static class SampleAddIn
    {
        private const string Source = @"
using System; using System.ComponentModel; using Autodesk.Revit.DB; using Autodesk.Revit.UI;
namespace Sample
{
    public class ConsoleAttribute : Attribute { }
    static class Log
    {
        public static void Add(string text) { var d = AppDomain.CurrentDomain; d.SetData(""sample"", d.GetData(""sample"") + text + "";""); }
        public static string Context() { var id = UIApplication.Current.ActiveAddInId; return id == null ? ""none"" : id.GetAddInName(); }
    }
    [DisplayName(""Zeta\nCommand MARK""), Description(""Last one"")]
    public class CommandZ : IExternalCommand
    {
        public Result Execute(ExternalCommandData data, ref string message, ElementSet elements) { return Result.Succeeded; }
    }
    public class CommandA : IExternalCommand
    {
        public Result Execute(ExternalCommandData data, ref string message, ElementSet elements) { message = ""MARK""; return Result.Succeeded; }
    }
    [Obsolete, DisplayName(""Old"")]
    public class CommandOld : IExternalCommand
    {
        public Result Execute(ExternalCommandData data, ref string message, ElementSet elements) { return Result.Succeeded; }
    }
    [Console]
    public class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application) { Log.Add(""App.OnStartup MARK "" + Log.Context()); return Result.Succeeded; }
        public Result OnShutdown(UIControlledApplication application) { Log.Add(""App.OnShutdown MARK""); return Result.Succeeded; }
    }
    [Console]
    public class DbApp : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application) { Log.Add(""Db.OnStartup MARK "" + Log.Context()); return ExternalDBApplicationResult.Succeeded; }
        public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application) { Log.Add(""Db.OnShutdown MARK""); return ExternalDBApplicationResult.Succeeded; }
    }
    public class Plain : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application) { Log.Add(""Plain.OnStartup""); return Result.Succeeded; }
        public Result OnShutdown(UIControlledApplication application) { Log.Add(""Plain.OnShutdown""); return Result.Succeeded; }
    }
}";

        /// <summary>
        /// Compiles the sample and puts it at <paramref name="path"/> in one write, as a finished
        /// build lands; <paramref name="mark"/> tells its builds apart.
        /// </summary>
        public static string Build(string path, string mark = "v1")
        {
            var build = Compile(Path.Combine(Path.GetTempPath(), "t8-build-" + Guid.NewGuid().ToString("N"), "Sample.dll"), Source.Replace("MARK", mark));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.Copy(build, path, true);
            Directory.Delete(Path.GetDirectoryName(build), true);
            return path;
        }

        /// <summary>
        /// Compiles <paramref name="source"/> to <paramref name="path"/> (a .exe makes a program)
        /// with the Revit stand-in and <paramref name="references"/>.
        /// </summary>
        public static string Compile(string path, string source, params string[] references)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var parameters = new CompilerParameters(new[] { "System.dll", typeof(IExternalCommand).Assembly.Location }.Concat(references).ToArray(), path, false)
            {
                GenerateExecutable = path.EndsWith(".exe")
            };
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            if (result.Errors.HasErrors)
                throw new InvalidOperationException(string.Join(Environment.NewLine, result.Errors.Cast<CompilerError>()));
            return path;
        }

        /// <summary>
        /// Runs <paramref name="program"/> in a mono process of its own that finds the assemblies of
        /// <paramref name="references"/> (the test host keeps each in a folder of its own), with
        /// <paramref name="home"/> as its user's profile and the dotnet CLI's home unless it is null;
        /// gives its exit code and its output.
        /// </summary>
        public static int Run(string program, string arguments, string home, out string output, params Type[] references)
        {
            var start = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (home != null)
                start.EnvironmentVariables["HOME"] = start.EnvironmentVariables["DOTNET_CLI_HOME"] = home;
            start.EnvironmentVariables["MONO_PATH"] = string.Join(Path.PathSeparator.ToString(), references.Select(e => Path.GetDirectoryName(e.Assembly.Location)));
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                error.Wait();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// What the sample has noted since the last call.
        /// </summary>
        public static string TakeLog()
        {
            var log = AppDomain.CurrentDomain.GetData("sample") as string ?? "";
            AppDomain.CurrentDomain.SetData("sample", null);
            return log;
        }
    }
}
