/*
 * Tests ConsoleOutInterceptor and ConsoleViewModel together. The interceptor hands lines written
 * to Console.Out, Console.Error and Debug to an IConsoleTraceListener, and Listener forwards them
 * to the view model with a TextLevel. The view model keeps lines newest first, adds time and type
 * prefixes on request, caps how many it keeps, and holds text back while disabled. Each test
 * starts with Console.Out on a fresh StringWriter and an enabled view model, and Dispose restores
 * both console writers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using zalrator.AppLoader.Consoles;
using zalrator.AppLoader.Consoles.Models;
using zalrator.AppLoader.Text;

namespace zalrator.AppLoader.Tests.Consoles
{
    /// <summary>
    /// Capture of Console.Out, Console.Error and Debug into the console view model.
    /// </summary>
    public class ConsoleCaptureTests : IDisposable
    {
        static readonly string NL = Environment.NewLine;
        /// <summary>
        /// Both writers are saved at construction so Dispose can put them back even after a test
        /// replaces Console.Error.
        /// </summary>
        readonly TextWriter outBefore = Console.Out, errorBefore = Console.Error;
        readonly StringWriter previousOut = new StringWriter();
        readonly ConsoleViewModel vm = new ConsoleViewModel() { Enabled = true };

        public ConsoleCaptureTests()
        {
            Console.SetOut(previousOut);
        }

        public void Dispose()
        {
            Console.SetOut(outBefore);
            Console.SetError(errorBefore);
        }

        /// <summary>
        /// Passes the lines on to the view model with their type, as AppConsole does (AppConsole
        /// itself holds a WPF window type).
        /// </summary>
        class Listener : IConsoleTraceListener
        {
            readonly ConsoleViewModel vm;
            public Listener(ConsoleViewModel vm) { this.vm = vm; }
            public void OnConsoleOutLine(string text) => vm.WriteLine(text, TextLevel.Default);
            public void OnErrorOutLine(string text) => vm.WriteLine(text, TextLevel.Error);
            public void OnDebugOutLine(string text) => vm.WriteLine(text, TextLevel.Debug);
        }

        /// <summary>
        /// Calls NeedUpdate before reading Text, so the returned string reflects every WriteLine
        /// made so far.
        /// </summary>
        string Shown()
        {
            vm.NeedUpdate();
            return vm.Text;
        }

        [Fact]
        public void LinesArriveInOrderWithTypeNewestFirst()
        {
            vm.ShowType = true;
            // The using block ends capture before the assertions run.
            using (new ConsoleOutInterceptor(new Listener(vm)))
            {
                Console.WriteLine("one");
                Console.Error.WriteLine("two");
                Debug.WriteLine("three");
                Console.WriteLine("four");
            }
            // Console output shows as Info (TextLevel.Default), Console.Error as Error and Debug
            // as Debug, with the newest line first.
            Assert.Equal($"[Info] four{NL}[Debug] three{NL}[Error] two{NL}[Info] one{NL}", Shown());
            // The writer that was there before still gets each line, once.
            Assert.Equal($"one{NL}four{NL}", previousOut.ToString());
        }

        [Fact]
        public void PrefixesFollowShowTimeAndShowType()
        {
            vm.WriteLine("plain", TextLevel.Default);
            vm.ShowTime = true;
            vm.WriteLine("timed", TextLevel.Default);
            vm.ShowType = true;
            // One write containing a newline becomes two lines, each with its own prefix.
            vm.WriteLine($"a{NL}b", TextLevel.Error);
            var lines = Shown().Split(new[] { NL }, StringSplitOptions.None);
            // The time is hh:mm:ss with four fractional digits; with ShowType set, the level
            // follows after " - ".
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\.\d{4} - Error\] a$", lines[0]);
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\.\d{4} - Error\] b$", lines[1]);
            Assert.Matches(@"^\[\d\d:\d\d:\d\d\.\d{4}\] timed$", lines[2]);
            // Prefixes are fixed when a line is written: "plain" came before ShowTime and stays
            // bare, and "timed" came before ShowType and has no type. The final empty element
            // comes from the trailing newline.
            Assert.Equal(new[] { "plain", "" }, lines.Skip(3));
        }

        [Fact]
        public void OldestLinesDropPastLineMax()
        {
            // Writes 1001 lines, numbered 0 to 1000.
            for (int i = 0; i <= 1000; i++)
            {
                vm.WriteLine("line " + i, TextLevel.Default);
            }
            var lines = Shown().Split(new[] { NL }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(1000, lines.Length);
            Assert.Equal("line 1000", lines.First());
            Assert.Equal("line 1", lines.Last());
        }

        [Fact]
        public void TextWrittenWhileDisabledShowsOnceEnabled()
        {
            vm.Enabled = false;
            vm.WriteLine("early", TextLevel.Default);
            // Nothing shows while disabled, but the line is kept for later.
            Assert.Equal("", Shown());
            var changed = new System.Collections.Generic.List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            vm.Enabled = true;
            Assert.Equal("early" + NL, Shown());
            // Enabling raises PropertyChanged for Enabled and then for Text, in that order.
            Assert.Equal(new[] { nameof(vm.Enabled), nameof(vm.Text) }, changed);
            // Clear empties Text at once, without a NeedUpdate call.
            vm.Clear();
            Assert.Equal("", vm.Text);
        }

        [Fact]
        public void DisposePutsBackWritersAndStopsCapture()
        {
            var outWriter = Console.Out;
            Console.SetError(new StringWriter());
            var errorWriter = Console.Error;
            var listeners = Debug.Listeners.Count;
            // Created and disposed at once, the interceptor must leave both writers and the Debug
            // listener count exactly as they were.
            new ConsoleOutInterceptor(new Listener(vm)).Dispose();
            Assert.Same(outWriter, Console.Out);
            Assert.Same(errorWriter, Console.Error);
            Assert.Equal(listeners, Debug.Listeners.Count);
            Console.WriteLine("out");
            Console.Error.WriteLine("error");
            Debug.WriteLine("debug");
            // Writes made after Dispose never reach the view model.
            Assert.Equal("", Shown());
        }
    }
}
