using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Hospital (and EMS agency) search window. Implements <see cref="IHospitalSearchView"/>; its
    /// view model makes itself the DataContext.
    /// </summary>
    public partial class HospitalSearchView : Window, IHospitalSearchView
    {
        public HospitalSearchView()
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
