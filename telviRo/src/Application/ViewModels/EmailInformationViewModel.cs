using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the patient's email information window; its row and email type lookup come through the base Tables and Lookups.
    /// </summary>
    public class EmailInformationViewModel : BaseViewModel<IEmailInformationView>
    {
        #region Instance Variables
        private ICommand saveCommand;
        private ICommand cancelCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the EmailInformationViewModel class.
        /// </summary>
        /// <param name="view">IEmailInformationView</param>
        public EmailInformationViewModel(IEmailInformationView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the save command. It raises no change notification, so the controller
        /// assigns it before the view is shown.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
            set { this.saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }
        #endregion
    }
}
