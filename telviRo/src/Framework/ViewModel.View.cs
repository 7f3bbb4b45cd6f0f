/*
 * Base view model bound to one window-like view: the constructor hooks the view's closing events,
 * builds window commands and becomes the view's DataContext. The show methods record the window as
 * FenveVoContext.Current.ActiveWindow before displaying it, and close, hide and visibility changes
 * are marshalled onto the window's Dispatcher when IsInvokeRequired is set. A close can be vetoed
 * by the window's Tag or by the overridable OnClosing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using telviRo.Application;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Framework
{
    public abstract class ViewModel<T>: ViewModel where T : IView
    {
        #region "  Properties  "

        private string displayTitle;
        public ICommand MinimizeCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand HideCommand { get; set; }
        public ICommand MaximizeCommand { get; set; }

        /// <summary>
        /// DataContext is set last, so by the time bindings pick up this model its commands and
        /// closing handlers already exist.
        /// </summary>
        protected ViewModel(T view)
        {
            View = view;
            View.Closing += View_Closing;
            View.Closed += View_Closed;
            // EnableCloseButton is passed as the close command's second argument, so overriding it
            // governs that command.
            CloseCommand = new RelayCommand<object>((o) => Close(), (o) => EnableCloseButton());
            HideCommand = new RelayCommand<object>((o) => Hide());
            MinimizeCommand = new RelayCommand<object>((o) => Minimize());
            MaximizeCommand = new RelayCommand<object>((o) => Maximize());
            View.DataContext = this;
        }

        public string DisplayTitle
        {
            get { return displayTitle; }
            set
            {
                displayTitle = value;
                RaisePropertyChanged("DisplayTitle");
            }
        }

        void View_Closing(object sender, CancelEventArgs e)
        {
            // View is treated as a Window here. Example: Tag "1" cancels the close outright and
            // OnClosing is not called; Tag "0" or no Tag leaves the decision to OnClosing.
            var window = View as Window;
            if (window.Tag != null)
            {
                e.Cancel = window.Tag.ToSafeString().Equals("1");
                if (e.Cancel)
                    return;
            }
            // OnClosing returning false keeps the window open.
            e.Cancel = !OnClosing();
        }

        void View_Closed(object sender, EventArgs e)
        {
            // OnClosed is invoked only when something has been assigned to it.
            if (OnClosed != null)
            {
                OnClosed();
            }
        }

        public T View { get; private set; }
        /// <summary>
        /// Brings up the view
        /// </summary>
        public void Show()
        {
            // ActiveWindow is set before showing so it already points at this window while it is
            // displayed.
            FenveVoContext.Current.ActiveWindow = View as Window;
            View.Show();
        }

        public bool? ShowDialog()
        {
            // ShowDialog blocks until the dialog closes, so ActiveWindow is recorded first; it is
            // not restored afterwards.
            FenveVoContext.Current.ActiveWindow = View as Window;
            return View.ShowDialog();
        }

        public bool? ShowDialog(IView parentWindow)
        {
            (View as Window).Owner = (Window)parentWindow;
            // The parent must be a Window, since it is cast directly to become the Owner.
            View.IsWithinSameProcess = true;
            FenveVoContext.Current.ActiveWindow = View as Window;
            return View.ShowDialog();
        }

        public bool Close()
        {
            // IsInvokeRequired is a flag set by callers, not detected from the current thread;
            // when set, Dispatcher.Invoke runs the close synchronously on the window's thread at
            // Render priority, so the method returns after it.
            if (IsInvokeRequired)
            {
                (View as System.Windows.Window).Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => View.Close()));
            }
            else
                View.Close();
            // Returns true even if the Closing handler cancelled the close.
            return true;
        }

        public bool Hide()
        {
            if (IsInvokeRequired)
            {
                (View as System.Windows.Window).Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => View.Hide()));
            }
            else
                View.Hide();
            return true;
        }

        /// <summary>
        /// Hiding minimizes the window, removes it from the taskbar and hides it; showing restores
        /// taskbar presence and visibility but not the window state, so a window hidden here comes
        /// back minimized.
        /// </summary>
        public bool ControlViewVisiblility(bool visible)
        {
            if (IsInvokeRequired)
            {
                (View as System.Windows.Window).Dispatcher.Invoke(DispatcherPriority.Render
                                                                                             , new Action(() =>
                                                                                             {
                                                                                                 Window windowToBringUp = (View as Window);
                                                                                                 if (!visible)
                                                                                                 {
                                                                                                     windowToBringUp.WindowState = WindowState.Minimized;
                                                                                                     windowToBringUp.ShowInTaskbar = false;
                                                                                                     windowToBringUp.Visibility = System.Windows.Visibility.Hidden;
                                                                                                 }
                                                                                                 else
                                                                                                 {
                                                                                                     windowToBringUp.ShowInTaskbar = true;
                                                                                                     windowToBringUp.Visibility = System.Windows.Visibility.Visible;
                                                                                                 }
                                                                                             }
                                                                                             ));
            }
            else
            {
                // Same steps as the dispatched branch, run directly when no marshalling is needed.
                Window windowToBringUp = (View as Window);
                if (!visible)
                {
                    windowToBringUp.WindowState = WindowState.Minimized;
                    windowToBringUp.ShowInTaskbar = false;
                    windowToBringUp.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    windowToBringUp.ShowInTaskbar = true;
                    windowToBringUp.Visibility = System.Windows.Visibility.Visible;
                }
            }
            return true;
        }

        public bool MinimizeView()
        {
            if (IsInvokeRequired)
            {
                (View as System.Windows.Window).Dispatcher.Invoke(DispatcherPriority.Render
                                                                                             , new Action(() =>
                                                                                                (View as Window).WindowState = WindowState.Minimized
                                                                                             ));
            }
            else
                (View as Window).WindowState = WindowState.Minimized;
            return true;
        }

        public void ActivateWindow()
        {
            // Unlike the other methods, this always goes through the Dispatcher whatever
            // IsInvokeRequired says, and a minimized window is set to Normal before Activate is
            // called.
            FenveVoContext.Current.ActiveWindow = View as Window;
            (View as System.Windows.Window).Dispatcher.Invoke(DispatcherPriority.Render
                                                                                         , new Action(() =>
                                                                                         {
                                                                                             Window windowToBringUp = (View as Window);
                                                                                             if (windowToBringUp.WindowState == WindowState.Minimized)
                                                                                             {
                                                                                                 windowToBringUp.WindowState = WindowState.Normal;
                                                                                             }
                                                                                             windowToBringUp.Activate();
                                                                                         }
                                                                                         ));
        }

        virtual protected bool EnableCloseButton()
        {
            return true;
        }

        virtual protected bool OnClosing()
        {
            return true;
        }

        private void Maximize()
        {
            // Toggles: a maximized view returns to Normal; any other state, Minimized included,
            // becomes Maximized.
            View.WindowState = View.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
        private void Minimize()
        {
            View.WindowState = WindowState.Minimized;
        }

        public bool IsInvokeRequired { get; set; }

        public void SetDialogResult(bool status)
        {
            // WPF allows DialogResult only on a window opened with ShowDialog, and setting it
            // closes that window.
            View.DialogResult = status;
        }

        public void SetWaitCursor(bool setFlag)
        {
            // The cursor is set on the window itself, so it applies while the pointer is over this
            // window.
            if (setFlag)
                (View as System.Windows.Window).Cursor = Cursors.Wait;
            else
                (View as System.Windows.Window).Cursor = Cursors.Arrow;
        }
        #endregion
    }
}
