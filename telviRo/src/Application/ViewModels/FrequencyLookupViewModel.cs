/*
 * Holds the bindable state of a patient lookup screen: four text search fields, an information
 * string, three visibility flags, five DataTables of results, the current selection and four
 * command slots. Each data property setter stores the new value and then calls
 * RaisePropertyChanged from the ViewModel base with that property's name, so a view bound to these
 * members can follow changes. The class has no logic of its own; tables, flags and commands are
 * all supplied from outside through the public setters.
 */
using System.Windows.Controls;
using System.Data;
using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Application.ViewModels {
    public class FrequencyLookupViewModel : ViewModel {
        #region Declarations
        /// <summary>
        /// Backing field for IsAddEditPatientDetailsVisiable; the property and the name string it
        /// passes to RaisePropertyChanged repeat this spelling, and all three must stay in step.
        /// </summary>
        private bool isAddEditPatientDetailsVisiable;
        private string firstName;
        private string lastName;
        /// <summary>
        /// Kept as a plain string, like ssn; nothing in this class parses or checks the format of
        /// either value.
        /// </summary>
        private string dob;
        private string ssn;
        private string patientInformationText;
        private bool isPatientDetailsVisible;
        private bool isPatientSummaryVisible;
        /// <summary>
        /// Each of the five tables is replaced as a whole through its property; adding, editing or
        /// removing rows inside a table does not pass through these setters, so no
        /// RaisePropertyChanged call is made here for it.
        /// </summary>
        private DataTable patientDetails;
        private DataTable patientSummary;
        private DataTable patientHistory;
        private DataTable patientMedications;
        private DataTable patientAllergies;
        /// <summary>
        /// Typed as object, so any selected item can be stored without a cast; code reading it must
        /// check its runtime type first.
        /// </summary>
        private object selectedPatientDetails;
        private ICommand searchCommand;
        private ICommand clearCommand;
        private ICommand mouseDoubleClickCommand;
        private ICommand addEditPatientCommand;
        #endregion

        #region Public Properties
        public string FirstName {
            get { return this.firstName; }
            // No setter compares the new value with the old one, so assigning the same value again
            // still calls RaisePropertyChanged.
            set {
                this.firstName = value;
                // The string must match the property name exactly; a misspelling still compiles
                // but reports a change for a property that does not exist.
                this.RaisePropertyChanged("FirstName");
            }
        }
        public string LastName {
            get { return this.lastName; }
            set {
                this.lastName = value;
                this.RaisePropertyChanged("LastName");
            }
        }
        public string DOB {
            get { return this.dob; }
            set {
                this.dob = value;
                this.RaisePropertyChanged("DOB");
            }
        }
        public string SSN {
            get { return this.ssn; }
            set {
                this.ssn = value;
                this.RaisePropertyChanged("SSN");
            }
        }
        public string PatientInformationText {
            get { return this.patientInformationText; }
            set {
                this.patientInformationText = value;
                this.RaisePropertyChanged("PatientInformationText");
            }
        }
        public bool IsPatientDetailsVisible {
            get { return this.isPatientDetailsVisible; }
            set {
                this.isPatientDetailsVisible = value;
                this.RaisePropertyChanged("IsPatientDetailsVisible");
            }
        }
        public bool IsPatientSummaryVisible {
            get { return this.isPatientSummaryVisible; }
            set {
                this.isPatientSummaryVisible = value;
                this.RaisePropertyChanged("IsPatientSummaryVisible");
            }
        }
        public bool IsAddEditPatientDetailsVisiable {
            get { return this.isAddEditPatientDetailsVisiable; }
            set {
                this.isAddEditPatientDetailsVisiable = value;
                this.RaisePropertyChanged("IsAddEditPatientDetailsVisiable");
            }
        }
        public DataTable PatientDetails {
            get { return this.patientDetails; }
            set {
                this.patientDetails = value;
                this.RaisePropertyChanged("PatientDetails");
            }
        }
        public DataTable PatientSummary {
            get { return this.patientSummary; }
            set {
                this.patientSummary = value;
                this.RaisePropertyChanged("PatientSummary");
            }
        }
        public DataTable PatientHistory {
            get { return this.patientHistory; }
            set
            {
                this.patientHistory = value;
                this.RaisePropertyChanged("PatientHistory");
            }
        }
        public DataTable PatientMedications {
            get { return this.patientMedications; }
            set {
                this.patientMedications = value;
                this.RaisePropertyChanged("PatientMedications");
            }
        }
        public DataTable PatientAllergies {
            get { return this.patientAllergies; }
            set {
                this.patientAllergies = value;
                this.RaisePropertyChanged("PatientAllergies");
            }
        }
        public object SelectedPatientDetails {
            get { return this.selectedPatientDetails; }
            set {
                this.selectedPatientDetails = value;
                this.RaisePropertyChanged("SelectedPatientDetails");
            }
        }
        /// <summary>
        /// Unlike the data properties, the four command properties raise no change notification, so
        /// a command assigned after a view has already read the property is not announced through
        /// RaisePropertyChanged; assign them before binding takes place.
        /// </summary>
        public ICommand SearchCommand {
            get { return searchCommand; }
            set { searchCommand = value; }
        }
        public ICommand ClearCommand {
            get { return clearCommand; }
            set { clearCommand = value; }
        }
        public ICommand MouseDoubleClickCommand {
            get { return mouseDoubleClickCommand; }
            set { mouseDoubleClickCommand = value; }
        }
        public ICommand AddEditPatientCommand {
            get { return addEditPatientCommand; }
            set { addEditPatientCommand = value; }
        }
        #endregion
    }
}
