using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// ACN seat location window of an automated collision notification. Implements <see
    /// cref="IAcnSeatLocationView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class AcnSeatLocationView : Window, IAcnSeatLocationView
    {
        public AcnSeatLocationView()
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
