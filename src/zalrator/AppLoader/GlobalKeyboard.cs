/*
 * Attaches a KeyDown handler to a WPF element that gives developer shortcuts for the console
 * tools. F5 with or without modifiers clears the console. The other keys act only when Control is
 * the sole modifier held: they toggle the error, message and test settings, local references and
 * auto-update, show the console, print help or open the all-users plugins folder. Any exception
 * from those actions is swallowed, so a failing shortcut does not propagate to the element's other
 * handlers.
 */
using zalrator.AppLoader.Consoles;
using zalrator.AppLoader.Services;
using zalrator.AppLoader.Services.Bundle;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace zalrator.AppLoader
{
    /// <summary>
    /// GlobalKeyboard
    /// </summary>
    public static class GlobalKeyboard
    {
        /// <summary>
        /// AddLevelChangeKeyDown
        /// </summary>
        /// <param name="uiElement"></param>
        public static void AddLevelChangeKeyDown(this UIElement uiElement)
        {
            // A new handler is added on every call, so calling this twice on one element runs each
            // shortcut twice.
            uiElement.KeyDown += (s, e) =>
            {
                // Checked outside the try, so F5 clears with any modifiers held and an exception
                // from Clear is not caught here.
                if (e.Key == Key.F5)
                {
                    AppConsole.Clear();
                }

                try
                {
                    // Equality, not a flag test: Ctrl+Shift+F2 does not match, only Control alone.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        if (e.Key == Key.H)
                        {
                            // The help lines pass NotShowMessage so they print whatever the
                            // message level is.
                            Message.WriteLine("- Ctrl + H -", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F2 - Error Level Change", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F3 - Message Level Change", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F4 - Show Console", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F6 - User Local Reference", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F7 - Test Load Local", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F8 - Copy Directory AllUsers", Message.MessageLevel.NotShowMessage);
                            Message.WriteLine("Ctrl + F9 - Enable Application AutoUpdate", Message.MessageLevel.NotShowMessage);
                        }

                        // Writes one line through Console and one through Trace.
                        if (e.Key == Key.T)
                        {
                            Console.WriteLine("AppConsole -> Console");
                            Trace.WriteLine("AppConsole -> Trace");
                        }

                        if (e.Key == Key.F2)
                        {
                            Error.LevelChange();
                        }

                        if (e.Key == Key.F3)
                        {
                            Message.LevelChange();
                        }

                        if (e.Key == Key.F4)
                        {
                            AppConsole.TextTypeShow();
                            // Printed at NotShowMessage, so it appears even when messages are off.
                            Message.WriteLine("Application started", Message.MessageLevel.NotShowMessage);
                        }

                        if (e.Key == Key.F6)
                        {
                            // Reads the current setting, inverts it and writes it back, so each
                            // press toggles it.
                            var enabled = !ReferenceEnvironment.UseLocalReferences();
                            ReferenceEnvironment.UseLocalReferences(enabled);
                            var enabledString = enabled ? "Enabled" : "Disabled";
                            Message.WriteLine($"Local Reference: {enabledString}", Message.MessageLevel.NotShowMessage);
                        }

                        if (e.Key == Key.F7)
                        {
                            // Flips Test.LoadLocalReferences; that method prints the new state
                            // itself.
                            Test.LoadLocalReferencesChange();
                        }

                        if (e.Key == Key.F8)
                        {
                            // Starts a process on the all-users application plugins folder path
                            // that RevitFolderUtils returns.
                            ProcessUtils.Start(RevitFolderUtils.GetAllUsersApplicationPluginsFolder());
                        }

                        if (e.Key == Key.F9)
                        {
                            // Toggles the static flag; the new value is printed on the next line.
                            ApplicationUpdaterService.EnableApplicationAutoUpdate = !ApplicationUpdaterService.EnableApplicationAutoUpdate;
                            Message.WriteLine($"Application AutoUpdate: {ApplicationUpdaterService.EnableApplicationAutoUpdate}", Message.MessageLevel.NotShowMessage);
                        }
                    }
                }
                catch
                {
                    //just ignore
                }
            };
        }
    }
}
