using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace zalrator.AppLoader.Views.Utils
{
    /// <summary>
    /// WindowsClosedUtils
    /// </summary>
    public static class WindowsClosedUtils
    {
        /// <summary>
        /// Add Close Events to <paramref name="window"/>
        /// </summary>
        /// <remarks>
        /// Press Esc to close the <paramref name="window"/>
        /// </remarks>
        public static void AddCloseEvents(this Window window)
        {
            // Escape raises Close. The handler closes only a Window sender, which here is the
            // window holding the binding.
            var commandbinding = new CommandBinding(ApplicationCommands.Close, (sender, args) =>
            {
                if (sender is Window senderWindow)
                {
                    senderWindow.Close();
                }
            });
            window.CommandBindings.Add(commandbinding);
            var inputbinding = new InputBinding(ApplicationCommands.Close, new KeyGesture(Key.Escape));
            window.InputBindings.Add(inputbinding);
        }
    }

    /// <summary>
    /// WindowsClosedFocusUtils
    /// </summary>
    public static class WindowsClosedFocusUtils
    {
        /// <summary>
        /// Window stack to focus the last one on this list.
        /// </summary>
        static List<Window> windowList = new List<Window>();
        /// <summary>
        /// Add this <paramref name="window"/> to focus on the last one on this window list.
        /// </summary>
        public static void AddClosedFocusWindows(this Window window)
        {
            // The list is shared by all windows in the process, and each window stays referenced
            // here until its Closed event fires.
            windowList.Add(window);
            window.Closed += (sender, e) =>
            {
                if (sender is Window closedWindow)
                {
                    windowList.Remove(closedWindow);
                    // The most recently added window still open gets focus, so focus returns in
                    // reverse order of opening.
                    windowList.LastOrDefault()?.Focus();
                }
            };
        }
    }
}
