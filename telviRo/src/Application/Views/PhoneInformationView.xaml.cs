using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Patient phone information window. Implements <see cref="IPhoneInformationView"/>; its view
    /// model makes itself the DataContext.
    /// </summary>
    public partial class PhoneInformationView : Window, IPhoneInformationView
    {
        public PhoneInformationView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }
    }
}
