using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the blood product administration window; the row and its lookups come through the base Tables and Lookups.
    /// </summary>
    public class BloodProductAdminViewModel : BaseViewModel<IBloodProductPtaAdminView>
    {
        #region Instance Variables
        private ICommand saveCommand;
        private ICommand cancelCommand;
        private bool isUnitCompleted;
        private bool isWitnessVisible;
        private bool isImpliedReasonVisible;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the BloodProductAdminViewModel class.
        /// </summary>
        /// <param name="view">IBloodProductPtaAdminView</param>
        public BloodProductAdminViewModel(IBloodProductPtaAdminView view)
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
        /// Gets or sets whether the unit was given in full.
        /// </summary>
        public bool IsUnitCompleted
        {
            get { return this.isUnitCompleted; }
            set
            {
                this.isUnitCompleted = value;
                this.RaisePropertyChanged("IsUnitCompleted");
            }
        }

        /// <summary>
        /// Gets or sets whether the witness fields are shown.
        /// </summary>
        public bool IsWitnessVisible
        {
            get { return this.isWitnessVisible; }
            set
            {
                this.isWitnessVisible = value;
                this.RaisePropertyChanged("IsWitnessVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the implied consent reason is shown.
        /// </summary>
        public bool IsImpliedReasonVisible
        {
            get { return this.isImpliedReasonVisible; }
            set
            {
                this.isImpliedReasonVisible = value;
                this.RaisePropertyChanged("IsImpliedReasonVisible");
            }
        }
        #endregion
    }
}
