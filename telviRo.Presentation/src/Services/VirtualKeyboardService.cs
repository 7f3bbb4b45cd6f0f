using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using JHVirtualKeyboard;
using telviRo.Application;

namespace telviRo.Presentation.Services
{
    /// <summary>
    /// Opens the on-screen keyboard for a window that takes typed data. The window implements
    /// <see cref="IVirtualKeyboardInjectable"/> and becomes the keyboard's owner, so the keys go
    /// into its focused field. The KeyboardBehavior setting says when the keyboard opens by
    /// itself: when a text field of the window gets the focus, or as soon as the window is shown.
    /// </summary>
    public static class VirtualKeyboardService
    {
        /// <summary>
        /// Opens the keyboard for the window when the KeyboardBehavior setting says so.
        /// </summary>
        public static void Attach(Window window)
        {
            if ((KeyboardBehavior)FenveVoContext.Current.KeyboardBehavior == KeyboardBehavior.OnFormRender)
            {
                window.ContentRendered += (sender, e) => Show(window);
            }
            else
            {
                window.AddHandler(UIElement.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((sender, e) =>
                {
                    if (e.NewFocus is TextBox || e.NewFocus is PasswordBox)
                    {
                        Show(window);
                    }
                }), true);
            }
        }

        /// <summary>
        /// Opens the keyboard over the lower half of the window, unless it is open already.
        /// </summary>
        public static void Show(Window window)
        {
            var target = window as IVirtualKeyboardInjectable;
            if (target == null || target.KeyboardVisibleStatus)
            {
                return;
            }

            // Left and Top of a maximised window are those of its restored size, so the place is
            // taken from where the window stands on the screen, in device-independent units.
            Point place = window.PointToScreen(new Point(0, window.ActualHeight / 2));
            place = PresentationSource.FromVisual(window).CompositionTarget.TransformFromDevice.Transform(place);
            var keyboard = new VirtualKeyboard(place.X, place.Y) { Owner = window };
            keyboard.Closed += (sender, e) => target.KeyboardVisibleStatus = false;
            target.KeyboardVisibleStatus = true;
            keyboard.Show();
        }
    }
}
