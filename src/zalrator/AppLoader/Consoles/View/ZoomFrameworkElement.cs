/*
 * Adds zoom to a WPF element through its LayoutTransform. Ctrl plus the mouse wheel steps the
 * scale by 0.1 within the range 0.5 to 2, and a double click with the middle button resets it to
 * 1. The handlers it attaches keep the object alive as long as the element lives, so callers need
 * not hold a reference.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace zalrator.AppLoader.Consoles.View
{
    public class ZoomFrameworkElement
    {
        private const double DefaultZoom = 1.0;
        private const double MinimumZoom = 0.5;
        private const double MaximumZoom = 2;
        private const double ZoomIncrement = 0.1;
        private readonly FrameworkElement _element;
        public ZoomFrameworkElement(FrameworkElement element)
        {
            _element = element;
            _element.PreviewMouseWheel += OnControlMouseWheelScroll;
            _element.PreviewMouseDown += ControlMiddleMouseClick;
        }

        private double _zoom = DefaultZoom;

        private void ControlMiddleMouseClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && e.MiddleButton == MouseButtonState.Pressed)
            {
                _zoom = DefaultZoom;
                _element.LayoutTransform = new ScaleTransform(_zoom, _zoom);
                e.Handled = true;
            }
        }

        private void OnControlMouseWheelScroll(object sender, MouseWheelEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift with the wheel does not zoom.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    _zoom += ZoomIncrement;
                }
                else
                {
                    _zoom -= ZoomIncrement;
                }

                // For example, at 1.95 a step up gives 2.05, which is clamped to 2; steps that
                // would go below 0.5 are clamped back to 0.5.
                _zoom = Math.Max(MinimumZoom, Math.Min(MaximumZoom, _zoom));
                _element.LayoutTransform = new ScaleTransform(_zoom, _zoom);
                // Marking the event handled stops the wheel from also scrolling the element.
                e.Handled = true;
            }
        }
    }
}
