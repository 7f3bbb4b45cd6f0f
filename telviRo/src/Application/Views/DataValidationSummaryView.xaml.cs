using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Data validation summary window, which lists the chart fields that fail validation.
    /// Implements <see cref="IDataValidationSummaryView"/>; its view model makes itself the
    /// DataContext.
    /// </summary>
    public partial class DataValidationSummaryView : Window, IDataValidationSummaryView
    {
        public DataValidationSummaryView()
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
