using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the other EMS agencies window: the agencies chosen for the row, their names joined for display, and the agencies the search offers.
    /// </summary>
    public class OtherEmsViewModel : BaseViewModel<IOtherEmsView>
    {
        #region Instance Variables
        private ICommand saveCommand;
        private ICommand cancelCommand;
        private ICommand searchOtherEmsCommand;
        private ObservableCollection<OtherEmsDetail> otherEmsDetails;
        private ObservableCollection<OtherEmsDetail> searchOtherEmsDetails;
        private string otherEmsText;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the OtherEmsViewModel class.
        /// </summary>
        /// <param name="view">IOtherEmsView</param>
        public OtherEmsViewModel(IOtherEmsView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the save command; assigned before the view is shown.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
            set { this.saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command; assigned before the view is shown.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the agency search.
        /// </summary>
        public ICommand SearchOtherEmsCommand
        {
            get { return this.searchOtherEmsCommand; }
            set { this.searchOtherEmsCommand = value; }
        }

        /// <summary>
        /// Gets or sets the agencies chosen for this row.
        /// </summary>
        public ObservableCollection<OtherEmsDetail> OtherEmsDetails
        {
            get { return this.otherEmsDetails; }
            set
            {
                this.otherEmsDetails = value;
                this.RaisePropertyChanged("OtherEmsDetails");
            }
        }

        /// <summary>
        /// Gets or sets the agencies the search lists.
        /// </summary>
        public ObservableCollection<OtherEmsDetail> SearchOtherEmsDetails
        {
            get { return this.searchOtherEmsDetails; }
            set
            {
                this.searchOtherEmsDetails = value;
                this.RaisePropertyChanged("SearchOtherEmsDetails");
            }
        }

        /// <summary>
        /// Gets or sets the chosen agency names, joined with ";".
        /// </summary>
        public string OtherEmsText
        {
            get { return this.otherEmsText; }
            set
            {
                this.otherEmsText = value;
                this.RaisePropertyChanged("OtherEmsText");
            }
        }
        #endregion
    }
}
