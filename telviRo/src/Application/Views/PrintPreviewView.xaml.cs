using System.Windows;
using System.Windows.Controls;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Print preview window of a chart. Implements <see cref="IPrintPreviewView"/>; its view model
    /// makes itself the DataContext.
    /// </summary>
    public partial class PrintPreviewView : Window, IPrintPreviewView
    {
        public PrintPreviewView()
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
        /// The browser that shows the chart's report.
        /// </summary>
        public WebBrowser PreviewBrowser
        {
            get { return this.previewBrowser; }
        }
    }
}
