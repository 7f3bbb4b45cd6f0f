using System.Windows;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Quick action window. Implements <see cref="IQuickActionView"/>; its view model makes itself
    /// the DataContext.
    /// </summary>
    public partial class QuickActionView : Window, IQuickActionView
    {
        public QuickActionView()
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

        /// <summary>
        /// Binds the window again to the model, so buttons built since it opened are shown.
        /// </summary>
        public void UpdateView(QuickActionViewModel model)
        {
            this.DataContext = null;
            this.DataContext = model;
        }
    }
}
