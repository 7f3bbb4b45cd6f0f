namespace telviRo.Application.ViewModels
{
    using System.Data;
    using System.Windows.Input;
    using telviRo.Application.Views.Interfaces;

    /// <summary>
    /// The ViewModel for the NPPHistoryView
    /// </summary>
    public class NPPHistoryViewModel : BaseViewModel<INPPHistoryView>
    {
        #region Instance Variables
        ICommand saveCommand;
        ICommand cancelCommand;
        DataTable nppHistoryInformation;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the NPPHistoryViewModel class
        /// </summary>
        /// <param name="view">INPPHistoryView</param>
        public NPPHistoryViewModel(INPPHistoryView view) : base(view)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the NpphistoryInformation
        /// </summary>
        public DataTable NPPHistoryInformation
        {
            get { return nppHistoryInformation; }
            // Only replacing the whole table raises a notice; row edits are seen through the
            // DataTable's own events.
            set { this.nppHistoryInformation = value; this.RaisePropertyChanged("NPPHistoryInformation"); }
        }
        #endregion
    }
}
