using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the document viewer: the reference documents on the device, the one chosen, and its path.
    /// </summary>
    public class DocumentViewModel : ViewModel<IDocumentViewerView>
    {
        #region Instance Variables
        private ObservableCollection<DocumentViewer> collectionFileName;
        private DocumentViewer selectedFileName;
        private string fileName;
        private ICommand openSelectedFileName;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the DocumentViewModel class.
        /// </summary>
        /// <param name="view">IDocumentViewerView</param>
        public DocumentViewModel(IDocumentViewerView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the reference documents.
        /// </summary>
        public ObservableCollection<DocumentViewer> CollectionFileName
        {
            get { return this.collectionFileName; }
            set
            {
                this.collectionFileName = value;
                this.RaisePropertyChanged("CollectionFileName");
            }
        }

        /// <summary>
        /// Gets or sets the document chosen.
        /// </summary>
        public DocumentViewer SelectedFileName
        {
            get { return this.selectedFileName; }
            set
            {
                this.selectedFileName = value;
                this.RaisePropertyChanged("SelectedFileName");
            }
        }

        /// <summary>
        /// Gets or sets the path of the chosen document.
        /// </summary>
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                this.fileName = value;
                this.RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen document.
        /// </summary>
        public ICommand OpenSelectedFileName
        {
            get { return this.openSelectedFileName; }
            set { this.openSelectedFileName = value; }
        }
        #endregion
    }
}
