namespace telviRo.Application.ViewModels
{
    using System.Windows.Input;
    using telviRo.Application.Views.Interfaces;

    /// <summary>
    /// The external report view model class
    /// </summary>
    public class ExternalReportViewModel : BaseViewModel<IExternalReportView>
    {
        #region Instance Variables
        ICommand saveCommand;
        ICommand cancelCommand;
        bool isOtherRegistryVisible;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ExternalReportViewModel class
        /// </summary>
        /// <param name="view">IExternalReportView</param>
        public ExternalReportViewModel(IExternalReportView view) : base(view)
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets the SaveCommand
        /// </summary>
        public ICommand SaveCommand
        {
            // Set this before binding; a later assignment is not seen by the view.
            get { return saveCommand; }
            set { this.saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the CancelCommand
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand; }
            set { this.cancelCommand = value; }
        }

        /// <summary>
        /// Gets or sets the IsOtherRegistryVisible
        /// </summary>
        public bool IsOtherRegistryVisible
        {
            get { return isOtherRegistryVisible; }
            set { this.isOtherRegistryVisible = value; this.RaisePropertyChanged("IsOtherRegistryVisible"); }
        }
    }
}
