using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the EKG reports window: the reports of the chosen case, each marked for import as an attachment or not.
    /// </summary>
    public class EkgReportsViewModel : BaseViewModel<IEkgReportsView>
    {
        #region Instance Variables
        private string windowHeaderTitle;
        private ObservableCollection<EkgReportModel> ekgReports;
        private bool isEkgReportGridVisible;
        private ICommand import;
        private ICommand cancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the EkgReportsViewModel class.
        /// </summary>
        /// <param name="view">IEkgReportsView</param>
        public EkgReportsViewModel(IEkgReportsView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the header shown above the report list.
        /// </summary>
        public string WindowHeaderTitle
        {
            get { return this.windowHeaderTitle; }
            set
            {
                this.windowHeaderTitle = value;
                this.RaisePropertyChanged("WindowHeaderTitle");
            }
        }

        /// <summary>
        /// Gets or sets the reports of the chosen case.
        /// </summary>
        public ObservableCollection<EkgReportModel> EkgReports
        {
            get { return this.ekgReports; }
            set
            {
                this.ekgReports = value;
                this.RaisePropertyChanged("EkgReports");
            }
        }

        /// <summary>
        /// Gets or sets whether the report list is shown (it is not when the case has no reports).
        /// </summary>
        public bool IsEkgReportGridVisible
        {
            get { return this.isEkgReportGridVisible; }
            set
            {
                this.isEkgReportGridVisible = value;
                this.RaisePropertyChanged("IsEkgReportGridVisible");
            }
        }

        /// <summary>
        /// Gets or sets the import command.
        /// </summary>
        public ICommand Import
        {
            get { return this.import; }
            set { this.import = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
        #endregion
    }
}
