/*
 * Tests the static Message, Error and Test writers and the switches behind the console's keyboard
 * shortcuts. Each writer prints to Console.Out with a prefix such as "Message: " and filters by a
 * level; LevelChange toggles that level and prints the new one. Printed reads and clears the
 * captured text, so each assertion sees only new output. All of these levels and switches are
 * process-wide static state, so every test toggles them back in finally.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Consoles
{
    /// <summary>
    /// Message, Error and Test levels and the WPF-free targets of the console's keyboard shortcuts.
    /// </summary>
    public class ConsoleLevelTests : IDisposable
    {
        static readonly string NL = Environment.NewLine;
        readonly TextWriter outBefore = Console.Out;
        readonly StringWriter console = new StringWriter();

        public ConsoleLevelTests()
        {
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(outBefore);
        }

        string Printed()
        {
            var text = console.ToString();
            // Clearing the builder makes each call return only what was written since the previous
            // call.
            console.GetStringBuilder().Clear();
            return text;
        }

        [Fact]
        public void ShowLinesPrintOnlyAfterLevelChange()
        {
            // At the starting level a plain WriteLine prints nothing, while the NotShowMessage and
            // NotShowError overloads print anyway.
            Message.WriteLine("hidden");
            Message.WriteLine("always", Message.MessageLevel.NotShowMessage);
            Error.WriteLine("hidden");
            Error.WriteLine("always", Error.ErrorLevel.NotShowError);
            Assert.Equal($"Message: always{NL}Error: always{NL}", Printed());

            // Each toggle first prints its new level, for example "Message: Message Level:
            // ShowMessage".
            Message.LevelChange(); // Ctrl+F3
            Error.LevelChange(); // Ctrl+F2
            try
            {
                Message.WriteLine("shown");
                Error.WriteLine("shown");
                Assert.Equal($"Message: Message Level: ShowMessage{NL}Error: Error Level: ShowError{NL}Message: shown{NL}Error: shown{NL}", Printed());
            }
            finally
            {
                // The levels are toggled back so they do not carry into other tests; these toggles
                // print the restored levels checked below.
                Message.LevelChange();
                Error.LevelChange();
            }
            Assert.Equal($"Message: Message Level: NotShowMessage{NL}Error: Error Level: NotShowError{NL}", Printed());
        }

        [Fact]
        public void TestLevelShowsMonoLinesAndLocalReferencesToggle()
        {
            // Nothing prints at the starting test level.
            Test.WriteLine("mono", Test.TestLevel.MonoVersion);
            Assert.Equal("", Printed());
            Test.LevelChange();
            try
            {
                // IsMono follows the toggled level, not the runtime: it is true after LevelChange
                // and false once that is reverted.
                Assert.True(Test.IsMono());
                Test.WriteLine("mono", Test.TestLevel.MonoVersion);
                // EndsWith is used because the toggle's own line, ending in "MonoVersion", is
                // printed first.
                Assert.EndsWith($"MonoVersion{NL}Test: mono{NL}", Printed());
            }
            finally
            {
                Test.LevelChange();
            }
            Assert.False(Test.IsMono());

            // Each LoadLocalReferencesChange flips the flag and prints the new value, so two calls
            // bring it back.
            var before = Test.LoadLocalReferences;
            Test.LoadLocalReferencesChange(); // Ctrl+F7
            Test.LoadLocalReferencesChange();
            Assert.Equal(before, Test.LoadLocalReferences);
            Assert.EndsWith($"Test: Load Local References: {!before}{NL}Test: Load Local References: {before}{NL}", Printed());
        }

        [Fact]
        public void ShortcutSwitchesReachTheirReaders()
        {
            // Ctrl+F6 reads the setting and writes back its inverse, in the process environment.
            var enabled = !ReferenceEnvironment.UseLocalReferences();
            // The bool overload stores the value in the UseLocalReferences environment variable,
            // so true becomes "True".
            ReferenceEnvironment.UseLocalReferences(enabled);
            Assert.Equal(enabled, ReferenceEnvironment.UseLocalReferences());
            Assert.Equal(enabled.ToString(), Environment.GetEnvironmentVariable("UseLocalReferences"));
            ReferenceEnvironment.UseLocalReferences(!enabled);

            // Ctrl+F9 off: the updater's timer tick starts no update pass.
            var updater = (ApplicationUpdaterService)FormatterServices.GetUninitializedObject(typeof(ApplicationUpdaterService));
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // With the application marked active, only the auto-update flag is left off.
            Autodesk.Windows.ComponentManager.IsApplicationActive = true;
            ApplicationUpdaterService.EnableApplicationAutoUpdate = false;
            try
            {
                typeof(ApplicationUpdaterService).GetMethod("_DispatcherTimerService_Tick", flags).Invoke(updater, new object[] { null, EventArgs.Empty });
            }
            finally
            {
                // The static flag is set back for other tests.
                ApplicationUpdaterService.EnableApplicationAutoUpdate = true;
            }
            // _TaskUpdate staying null shows that no update task was started.
            Assert.Null(typeof(ApplicationUpdaterService).GetField("_TaskUpdate", flags).GetValue(updater));
        }
    }
}
