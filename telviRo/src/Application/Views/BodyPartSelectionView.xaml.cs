using System.Windows;
using System.Windows.Controls;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Sub body part selection window, opened for a body area that has sub parts. Choosing a sub
    /// part is handed to the view model's handler, which shows that part on the body diagram.
    /// Implements <see cref="IBodyPartSelectionView"/>; its view model makes itself the
    /// DataContext.
    /// </summary>
    public partial class BodyPartSelectionView : Window, IBodyPartSelectionView
    {
        public BodyPartSelectionView()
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

        private void SubBodyParts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var model = this.DataContext as BodyPartSelectionViewModel;
            if (model != null && model.OnSubBodyPartSelectionChanged != null)
            {
                model.OnSubBodyPartSelectionChanged(sender, e);
            }
        }
    }
}
