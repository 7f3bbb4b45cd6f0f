using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the EKG cases window: the cases the monitor holds, the one chosen for import, and the import and cancel commands.
    /// </summary>
    public class EkgCasesViewModel : BaseViewModel<IEkgCasesView>
    {
        #region Instance Variables
        private string windowHeaderTitle;
        private ObservableCollection<EkgCaseModel> ekgCases;
        private EkgCaseModel selectedCase;
        private bool isZollCopyVisible;
        private ICommand import;
        private ICommand cancel;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the EkgCasesViewModel class.
        /// </summary>
        /// <param name="view">IEkgCasesView</param>
        public EkgCasesViewModel(IEkgCasesView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the header shown above the case list.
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
        /// Gets or sets the cases the monitor holds.
        /// </summary>
        public ObservableCollection<EkgCaseModel> EkgCases
        {
            get { return this.ekgCases; }
            set
            {
                this.ekgCases = value;
                this.RaisePropertyChanged("EkgCases");
            }
        }

        /// <summary>
        /// Gets or sets the case chosen for import.
        /// </summary>
        public EkgCaseModel SelectedCase
        {
            get { return this.selectedCase; }
            set
            {
                this.selectedCase = value;
                this.RaisePropertyChanged("SelectedCase");
            }
        }

        /// <summary>
        /// Gets or sets whether the copy option of the MDT monitor import is shown.
        /// </summary>
        public bool IsZollCopyVisible
        {
            get { return this.isZollCopyVisible; }
            set
            {
                this.isZollCopyVisible = value;
                this.RaisePropertyChanged("IsZollCopyVisible");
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
