using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// The dotnet builds running on the machine.
    /// </summary>
    public static class DotnetService
    {
        /// <summary>
        /// True while a dotnet or MSBuild build runs (its process is alive); the build server and
        /// the idle MSBuild nodes (/nodemode) don't count.
        /// </summary>
        public static bool IsBuilding()
        {
            return Process.GetProcessesByName("dotnet").Concat(Process.GetProcessesByName("MSBuild"))
                .Select(GetCommandLine)
                .Any(IsBuildCommandLine);
        }

        private static bool IsBuildCommandLine(string commandLine)
        {
            if (commandLine.IndexOf("nodemode", StringComparison.OrdinalIgnoreCase) != -1)
                return false;
            var words = commandLine.Split(new[] { ' ', '"' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Any(w => w.Equals("build", StringComparison.OrdinalIgnoreCase)
                || w.Equals("msbuild", StringComparison.OrdinalIgnoreCase)
                || w.EndsWith("MSBuild.dll", StringComparison.OrdinalIgnoreCase)
                || w.EndsWith("MSBuild.exe", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The process's command line (/proc on Linux, WMI on Windows); empty when it can't be read.
        /// </summary>
        private static string GetCommandLine(Process process)
        {
            try
            {
                var proc = $"/proc/{process.Id}/cmdline";
                if (File.Exists(proc))
                    return File.ReadAllText(proc).Replace('\0', ' ');
                return GetCommandLineWmi(process.Id);
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string GetCommandLineWmi(int processId)
        {
            using (var searcher = new ManagementObjectSearcher($"SELECT CommandLine FROM Win32_Process WHERE ProcessId = {processId}"))
            {
                return searcher.Get().Cast<ManagementBaseObject>().Select(o => o["CommandLine"] as string).FirstOrDefault() ?? string.Empty;
            }
        }
    }
}
