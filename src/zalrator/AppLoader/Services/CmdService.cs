namespace zalrator.AppLoader.Services
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;

    public class CmdService
    {
        public IDictionary<string, string> Environment => m_environment;
        private readonly IDictionary<string, string> m_environment = new Dictionary<string, string>();

        public CmdService()
        {
        }

        private ProcessStartInfo RunStart(string arguments)
        {
            // CRLFs become '&', so several lines run in turn as separate commands on one cmd line.
            // /c makes cmd exit when done.
            arguments = arguments.Trim().Replace("\r\n", "&");

            // Using command prompt
            var processStartInfo = new ProcessStartInfo
            {
                Verb = "runas",
                FileName = "cmd.exe",
                Arguments = "/c " + arguments,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                StandardErrorEncoding = System.Text.Encoding.UTF8,
            };

            // These entries override same-named variables inherited by the child process.
            foreach (var keyEnv in Environment)
            {
                processStartInfo.Environment[keyEnv.Key] = keyEnv.Value;
            }

            return processStartInfo;
        }

        public string Run(string arguments, bool outputError = false)
        {
            // Task.Run keeps the awaits off the caller's synchronization context, so blocking on
            // GetResult does not wait on itself.
            return Task.Run(() => RunAsync(arguments, outputError)).GetAwaiter().GetResult();
        }

        /// <summary>Start new process</summary>
        /// <param name="arguments">Command line arguments</param>
        /// <param name="outputError">Output error</param>
        /// <returns>Task</returns>
        public Task<string> RunAsync(string arguments, bool outputError = false)
        {
            return Task.Run(async () =>
            {
                var processStartInfo = RunStart(arguments);
                using (var process = Process.Start(processStartInfo))
                {
                    var response = string.Empty;
                    // Standard error is read while standard output is, so a full error pipe can't
                    // stop the child; its text is kept only when outputError is set.
                    var errorTask = process.StandardError.ReadToEndAsync();
                    using (var readerOutput = process.StandardOutput)
                    {
                        response = await readerOutput.ReadToEndAsync();
                    }
                    var errorOutput = await errorTask;
                    if (outputError && !string.IsNullOrEmpty(errorOutput))
                    {
                        // Error text is appended only when it is non-empty, after
                        // Resources.EndOfLine.
                        response += $"{Resources.EndOfLine}{errorOutput}";
                    }
                    process.WaitForExit();
                    return response;
                }
            });
        }

        /// <summary>
        /// With outputError set, this returns standard output. Otherwise it waits at most WaitTime
        /// ms and returns empty; any exception also returns empty.
        /// </summary>
        private string Run(string arguments, bool outputError = true, int WaitTime = 1000)
        {
            var response = string.Empty;
            try
            {
                var process = Process.Start(RunStart(arguments));

                // Shows OUTPUT
                if (outputError)
                {
                    response = process.StandardOutput.ReadToEnd();
                }
                // Without output, wait for the process to exit
                if (!outputError)
                {
                    process.WaitForExit(WaitTime);
                }
                return response;
            }
            catch
            {
                // Command not found
            }
            return response;
        }
    }
}
