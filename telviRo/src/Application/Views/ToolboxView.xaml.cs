using System.Windows;

using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Toolbox window. Implements <see cref="IToolboxView"/>; its view model makes itself the
    /// DataContext.
    /// </summary>
    public partial class ToolboxView : Window, IToolboxView
    {
        public ToolboxView()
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
        /// Shows a report given as HTML.
        /// </summary>
        public void LoadHtmlValue(string htmlValue)
        {
            this.htmlViewer.NavigateToString(string.IsNullOrEmpty(htmlValue) ? "<html></html>" : htmlValue);
        }
    }
}
