using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using JHVirtualKeyboard;
using telviRo.Presentation.Services;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Alternate login window, where a second crew member signs in. A PasswordBox cannot be bound,
    /// so its text is handed to the view model here,
    /// and a password the view model clears is cleared in the box. Implements
    /// <see cref="IAlternateLoginView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class AlternateLoginView : Window, IAlternateLoginView, IVirtualKeyboardInjectable
    {
        public AlternateLoginView()
        {
            this.InitializeComponent();
            VirtualKeyboardService.Attach(this);
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        #region IVirtualKeyboardInjectable Members

        /// <summary>
        /// The focused field of this window, which the on-screen keyboard types into.
        /// </summary>
        public Control ControlToInjectInto
        {
            get { return FocusManager.GetFocusedElement(this) as Control; }
        }

        /// <summary>
        /// Caps lock of the on-screen keyboard, kept for the next time it opens.
        /// </summary>
        public bool CapsOnStatus { get; set; }

        /// <summary>
        /// Whether the on-screen keyboard is open for this window.
        /// </summary>
        public bool KeyboardVisibleStatus { get; set; }

        #endregion

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as INotifyPropertyChanged;
            if (oldModel != null)
            {
                oldModel.PropertyChanged -= this.OnModelPropertyChanged;
            }

            var newModel = e.NewValue as INotifyPropertyChanged;
            if (newModel != null)
            {
                newModel.PropertyChanged += this.OnModelPropertyChanged;
            }
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as AlternateLoginViewModel;
            if (e.PropertyName == "Password" && model != null && model.Password != this.passwordBox.Password)
            {
                this.passwordBox.Password = model.Password ?? string.Empty;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var model = this.DataContext as AlternateLoginViewModel;
            if (model != null && model.Password != this.passwordBox.Password)
            {
                model.Password = this.passwordBox.Password;
            }
        }
    }
}
