using System.Diagnostics;
using System.IO;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Command.Internal;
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
            Assert.Equal($"{process.ProcessName}.exe - {process.Id} - {Debugger.IsAttached}", output.ToString().Trim());
        }
    }
}
