using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the window that asks how a new associated patient is related to the chart's
    /// patient. The view shows one radio button per relationship; OK is enabled once one is chosen.
    /// </summary>
    public class PatientRelationshipViewModel : ViewModel<IPatientRelationshipView>
    {
        #region Instance Variables
        private object relationship;
        private ICommand okCommand;
        private ICommand cancelCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PatientRelationshipViewModel class.
        /// </summary>
        /// <param name="view">IPatientRelationshipView</param>
        public PatientRelationshipViewModel(IPatientRelationshipView view)
            : base(view)
        {
            // The dialog answers true only with a relationship chosen, since the caller stores it
            // on the new chart.
            this.okCommand = new RelayCommand<object>(o => this.SetDialogResult(true), o => this.Relationship != null);
            this.cancelCommand = new RelayCommand<object>(o => this.SetDialogResult(false));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the relationship chosen (the content of its radio button).
        /// </summary>
        public object Relationship
        {
            get { return this.relationship; }
            set
            {
                this.relationship = value;
                this.RaisePropertyChanged("Relationship");
            }
        }

        /// <summary>
        /// Gets the command that accepts the chosen relationship.
        /// </summary>
        public ICommand OkCommand
        {
            get { return this.okCommand; }
        }

        /// <summary>
        /// Gets the command that closes the window without a relationship.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
        }
        #endregion
    }
}
