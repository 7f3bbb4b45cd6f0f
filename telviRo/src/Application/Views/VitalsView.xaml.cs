using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using telviRo.Application.Views.Interfaces;
using JHVirtualKeyboard;
using telviRo.Presentation.Services;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Vitals and procedures window of a chart: basic vitals, advanced vitals or the selected
    /// procedure, each drawn by the template of its view model. Implements
    /// <see cref="IVitalsView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class VitalsView : Window, IVitalsView, IVirtualKeyboardInjectable
    {
        public VitalsView()
        {
            this.InitializeComponent();
            VirtualKeyboardService.Attach(this);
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

        private void KeyboardButton_Click(object sender, RoutedEventArgs e)
        {
            VirtualKeyboardService.Show(this);
        }
    }
}
