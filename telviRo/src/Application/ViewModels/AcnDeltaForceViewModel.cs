using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the ACN delta V force window; its row and lookups come through the base Tables and Lookups.
    /// </summary>
    public class AcnDeltaForceViewModel : BaseViewModel<IAcnDeltaForceView>
    {
        #region Instance Variables
        private ICommand saveCommand;
        private ICommand cancelCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the AcnDeltaForceViewModel class.
        /// </summary>
        /// <param name="view">IAcnDeltaForceView</param>
        public AcnDeltaForceViewModel(IAcnDeltaForceView view)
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
