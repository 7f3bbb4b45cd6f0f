using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Other complaint window. Implements <see cref="IOtherComplaintView"/>; its view model makes
    /// itself the DataContext.
    /// </summary>
    public partial class OtherComplaintView : Window, IOtherComplaintView
    {
        public OtherComplaintView()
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
