using System;
using System.ComponentModel;
using System.Windows;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Document viewer window, which shows the documents attached to a chart. Implements <see
    /// cref="IDocumentViewerView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class DocumentViewerView : Window, IDocumentViewerView
    {
        /// <summary>
        /// The path of the document the browser shows.
        /// </summary>
        private string shownFileName;

        public DocumentViewerView()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as INotifyPropertyChanged;
            if (oldModel != null)
            {
                oldModel.PropertyChanged -= this.OnModelPropertyChanged;
            }

            var newModel = e.NewValue as INotifyPropertyChanged;
            if (newModel != null)
            {
                newModel.PropertyChanged += this.OnModelPropertyChanged;
            }
        }

        /// <summary>
        /// WebBrowser.Source takes no binding, so the document the view model names (FileName, set
        /// whenever the open command is queried) is handed to the browser here, once per document.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as DocumentViewModel;
            if (e.PropertyName != "FileName" || model == null || string.IsNullOrEmpty(model.FileName) || model.FileName == this.shownFileName)
            {
                return;
            }

            this.shownFileName = model.FileName;
            this.browser.Navigate(new Uri(model.FileName));
        }
    }
}
