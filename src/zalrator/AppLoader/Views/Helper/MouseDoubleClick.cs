/*
 * Attached Command and CommandParameter properties that run a command when a control is
 * double-clicked. Setting Command to a non-null value subscribes the control's MouseDoubleClick,
 * and setting it back to null unsubscribes. Replacing one command with another keeps the existing
 * subscription, because the handler reads both properties at click time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace zalrator.AppLoader.Views.Helper
{
    public class MouseDoubleClick
    {
        public static DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command",
                typeof(ICommand), typeof(MouseDoubleClick),
                new UIPropertyMetadata(CommandChanged));

        public static void SetCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(CommandProperty, value);
        }

        public static DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter",
                typeof(object), typeof(MouseDoubleClick),
                new UIPropertyMetadata(null));

        public static void SetCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(CommandParameterProperty, value);
        }
        public static object GetCommandParameter(DependencyObject target)
        {
            return target.GetValue(CommandParameterProperty);
        }

        static void CommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Control control = sender as Control;
            // Targets that are not a Control are ignored.
            if (control == null)
                return;
            // Only null-to-value and value-to-null transitions change the subscription, so the
            // handler is attached at most once per control.
            if ((e.NewValue != null) && (e.OldValue == null))
            {
                control.MouseDoubleClick += control_MouseDoubleClick;
            }
            else if ((e.NewValue == null) && (e.OldValue != null))
            {
                control.MouseDoubleClick -= control_MouseDoubleClick;
            }
        }

        static void control_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                ICommand command = (ICommand)ctrl.GetValue(MouseDoubleClick.CommandProperty);
                object commandParameter = ctrl.GetValue(MouseDoubleClick.CommandParameterProperty);
                // Execute is called directly without a CanExecute check, with whatever parameter
                // is set (null by default).
                command.Execute(commandParameter);
            }
        }
    }
}
