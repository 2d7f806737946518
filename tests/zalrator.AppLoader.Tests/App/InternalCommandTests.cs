/*
 * Runs two of the loader's internal commands without Revit. CommandPerformance is executed with
 * its console output captured, and SignatureService is given a copy of the API assembly freshly
 * signed with a self-made certificate. The second test drives external signing tools as child
 * processes in a temporary folder that is always deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Command.Internal;
using zalrator.AppLoader.Services;
using Xunit;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 18. MessageService returns MessageView (WPF) from every member, so under Mono only the
    /// internal commands that show no message run.
    /// </summary>
    public class InternalCommandTests
    {
        [Fact]
        public void Performance_WritesTheProcessAndDebuggerState()
        {
            // Console.Out is swapped for a StringWriter and put back in finally, so a throwing
            // Execute still leaves the console as it was.
            var console = System.Console.Out;
            var output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                string message = null;
                Assert.Equal(Result.Succeeded, new CommandPerformance().Execute(new ExternalCommandData(), ref message, null));
            }
            finally
            {
                System.Console.SetOut(console);
            }
            var process = Process.GetCurrentProcess();
            // The expected line is built from the same process and debugger state, for example
            // "mono.exe - 4242 - False"; Trim drops the trailing newline.
            Assert.Equal($"{process.ProcessName}.exe - {process.Id} - {Debugger.IsAttached}", output.ToString().Trim());
        }

        /// <summary>
        /// The signer's check: a copy of an assembly signed (Mono's makecert, cert2spc, signcode)
        /// with a new self-signed certificate, which no store trusts.
        /// </summary>
        [Fact]
        public void SignatureVerify_RefusesAFileSignedWithAnUntrustedCertificate()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sign-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                File.Copy(typeof(Result).Assembly.Location, Path.Combine(folder, "a.dll"));
                // Each step feeds the next: makecert writes the private key k.pvk and certificate
                // c.cer, cert2spc wraps the certificate as c.spc, and signcode signs a.dll with
                // both.
                foreach (var command in new[] { "makecert -n CN=Test -sv k.pvk c.cer", "cert2spc c.cer c.spc", "signcode -spc c.spc -v k.pvk a.dll" })
                {
                    // Splits at the first space only, keeping the tool name apart from its whole
                    // argument string.
                    var words = command.Split(new[] { ' ' }, 2);
                    using (var tool = Process.Start(new ProcessStartInfo(words[0], words[1]) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true }))
                    {
                        // Redirected output is read to the end before waiting, so a talkative tool
                        // cannot block on a full pipe. A non-zero exit fails the test before
                        // verification is reached.
                        tool.StandardOutput.ReadToEnd();
                        tool.WaitForExit();
                        Assert.Equal(0, tool.ExitCode);
                    }
                }

#pragma warning disable CS0612
                // CS0612 is the warning for using a member marked Obsolete, silenced only around
                // this call.
                Assert.False(new SignatureService().SignatureVerify(Path.Combine(folder, "a.dll")));
#pragma warning restore CS0612
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
