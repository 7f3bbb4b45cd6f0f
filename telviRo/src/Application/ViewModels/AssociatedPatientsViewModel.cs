using System.Collections.Generic;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the associated patients page of a chart: the other patients of the same dispatch, and the commands that add, remove and open them.
    /// </summary>
    public class AssociatedPatientsViewModel : BaseViewModel
    {
        #region Instance Variables
        private IEnumerable<LookupValue> patients;
        private LookupValue selectedPatient;
        private ICommand newPatient;
        private ICommand removePatient;
        private ICommand focusPatient;
        private ICommand mouseDoubleClickCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the other patients of the dispatch (their name and chart id).
        /// </summary>
        public IEnumerable<LookupValue> Patients
        {
            get { return this.patients; }
            set
            {
                this.patients = value;
                this.RaisePropertyChanged("Patients");
            }
        }

        /// <summary>
        /// Gets or sets the patient chosen.
        /// </summary>
        public LookupValue SelectedPatient
        {
            get { return this.selectedPatient; }
            set
            {
                this.selectedPatient = value;
                this.RaisePropertyChanged("SelectedPatient");
            }
        }

        /// <summary>
        /// Gets or sets the command that adds a patient to the dispatch.
        /// </summary>
        public ICommand NewPatient
        {
            get { return this.newPatient; }
            set { this.newPatient = value; }
        }

        /// <summary>
        /// Gets or sets the command that removes the chosen patient.
        /// </summary>
        public ICommand RemovePatient
        {
            get { return this.removePatient; }
            set { this.removePatient = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chart of the chosen patient.
        /// </summary>
        public ICommand FocusPatient
        {
            get { return this.focusPatient; }
            set { this.focusPatient = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a patient's chart on a double click.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return this.mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }
        #endregion
    }
}
