using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// EKG import attachment window, which lists the monitor reports attached to a chart.
    /// Implements <see cref="IEkgImportAttachmentView"/>; its view model makes itself the
    /// DataContext.
    /// </summary>
    public partial class EkgImportAttachmentView : Window, IEkgImportAttachmentView
    {
        public EkgImportAttachmentView()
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
