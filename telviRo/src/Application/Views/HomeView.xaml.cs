using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Home window: patient records, new chart, toolbox and the unit's menus. Implements <see
    /// cref="IHomeView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class HomeView : Window, IHomeView
    {
        public HomeView()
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
