using System.Windows.Controls;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the print preview of a chart: the chart as HTML, the PDF made from it with its header and page numbers, and where that PDF is kept while the preview is open.
    /// </summary>
    public class PrintPreviewViewModel : BaseViewModel<IPrintPreviewView>
    {
        #region Instance Variables
        private string htmlString;
        private string headerContent;
        private bool addPageNum;
        private object pdfDoc;
        private string tempFolder;
        private string tempPdfPath;
        private bool isPrintEnabled;
        private ICommand printCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PrintPreviewViewModel class.
        /// </summary>
        /// <param name="view">IPrintPreviewView</param>
        public PrintPreviewViewModel(IPrintPreviewView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the chart as HTML, as the mobile server prints it.
        /// </summary>
        public string HtmlString
        {
            get { return this.htmlString; }
            set
            {
                this.htmlString = value;
                this.RaisePropertyChanged("HtmlString");
            }
        }

        /// <summary>
        /// Gets or sets the header put on each page.
        /// </summary>
        public string HeaderContent
        {
            get { return this.headerContent; }
            set
            {
                this.headerContent = value;
                this.RaisePropertyChanged("HeaderContent");
            }
        }

        /// <summary>
        /// Gets or sets whether the pages are numbered.
        /// </summary>
        public bool AddPageNum
        {
            get { return this.addPageNum; }
            set
            {
                this.addPageNum = value;
                this.RaisePropertyChanged("AddPageNum");
            }
        }

        /// <summary>
        /// Gets or sets the PDF document made from the HTML.
        /// </summary>
        public object PdfDoc
        {
            get { return this.pdfDoc; }
            set
            {
                this.pdfDoc = value;
                this.RaisePropertyChanged("PdfDoc");
            }
        }

        /// <summary>
        /// Gets or sets the folder, under the temporary folder, where the PDF is saved.
        /// </summary>
        public string TempFolder
        {
            get { return this.tempFolder; }
            set
            {
                this.tempFolder = value;
                this.RaisePropertyChanged("TempFolder");
            }
        }

        /// <summary>
        /// Gets or sets the path of the saved PDF.
        /// </summary>
        public string TempPdfPath
        {
            get { return this.tempPdfPath; }
            set
            {
                this.tempPdfPath = value;
                this.RaisePropertyChanged("TempPdfPath");
            }
        }

        /// <summary>
        /// Gets or sets whether Print is enabled (once the PDF is shown).
        /// </summary>
        public bool IsPrintEnabled
        {
            get { return this.isPrintEnabled; }
            set
            {
                this.isPrintEnabled = value;
                this.RaisePropertyChanged("IsPrintEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the print command.
        /// </summary>
        public ICommand PrintCommand
        {
            get { return this.printCommand; }
            set { this.printCommand = value; }
        }
        #endregion

        /// <summary>
        /// Gets the browser of the view that shows the chart's PDF.
        /// </summary>
        public WebBrowser PreviewBrowser
        {
            get { return this.View.PreviewBrowser; }
        }
    }
}
