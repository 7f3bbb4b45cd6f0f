using telviRo.Domain;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Defines properties to display Iv, Meds grids
    /// </summary>
    public class PatientChartMedsIVViewModel : BaseViewModel
    {
        /// <summary>
        /// Command properties in this class raise no change notification. Each one must be assigned
        /// before the view binds to it, or existing bindings will not pick it up.
        /// </summary>
        private ICommand newIVPatientChartCommand;
        private ICommand newMedsPatientChartCommand;
        /// <summary>
        /// The IV, meds and blood product grids all hold PatientChartMedsIV records, so one record
        /// type backs three separate collections.
        /// </summary>
        private ObservableCollection<PatientChartMedsIV> collectionIV;
        private ObservableCollection<PatientChartMedsIV> collectionMeds;
        private ObservableCollection<PatientChartMedsIV> collectionBloodProductAdmin;
        private ICommand openIVPatientChartCommand;
        private ICommand deleteIVPatientChartCommand;
        /// <summary>
        /// This is exposed as MouseDoubleClickCommand, without the IV prefix that the meds and
        /// blood product double-click commands carry. Bindings must use that public name.
        /// </summary>
        private ICommand mouseDoubleIVClickCommand;
        /// <summary>
        /// Each grid has two selections: a single current record here, and a separate enumerable of
        /// every selected row below.
        /// </summary>
        private PatientChartMedsIV selectedPatientChartIV;
        private PatientChartMedsIV selectedPatientChartMeds;
        private PatientChartMedsIV selectedBloodProducts;
        private ICommand openMedsPatientChartCommand;
        private ICommand deleteMedsPatientChartCommand;
        private ICommand mouseDoubleMedsClickCommand;
        private ICommand newBloodProductAdminPtaCommand;
        private ICommand openBloodProductAdminPtaCommand;
        private ICommand deleteBloodProductAdminPtaCommand;
        private ICommand mouseDoubleBloodProductClickCommand;
        /// <summary>
        /// Elements are typed as object, so whoever reads a selection must cast each element to
        /// PatientChartMedsIV before use.
        /// </summary>
        private System.Collections.Generic.IEnumerable<object> selectedBloodProductAdminEnumerable;
        private System.Collections.Generic.IEnumerable<object> selectedPatientChartMedsEnumerable;
        private System.Collections.Generic.IEnumerable<object> selectedPatientChartIVEnumerable;

        /// <summary>
        /// command to create new iv record
        /// </summary>
        public ICommand NewIVPatientChartCommand { get => newIVPatientChartCommand; set => newIVPatientChartCommand = value; }

        /// <summary>
        /// command to choose existing iv record to open
        /// </summary>
        public ICommand OpenIVPatientChartCommand { get => openIVPatientChartCommand; set => openIVPatientChartCommand = value; }

        /// <summary>
        /// command to choose iv record to open by double click
        /// </summary>
        public ICommand MouseDoubleClickCommand { get => mouseDoubleIVClickCommand; set => mouseDoubleIVClickCommand = value; }

        /// <summary>
        /// command to delete existing iv record
        /// </summary>
        public ICommand DeleteIVPatientChartCommand { get => deleteIVPatientChartCommand; set => deleteIVPatientChartCommand = value; }

        /// <summary>
        /// command to create new Meds record
        /// </summary>
        public ICommand NewMedsPatientChartCommand { get => newMedsPatientChartCommand; set => newMedsPatientChartCommand = value; }

        /// <summary>
        /// command to choose existing Meds record to open
        /// </summary>
        public ICommand OpenMedsPatientChartCommand { get => openMedsPatientChartCommand; set => openMedsPatientChartCommand = value; }

        /// <summary>
        /// command to choose Meds record to open by double click
        /// </summary>
        public ICommand MouseDoubleMedsClickCommand { get => mouseDoubleMedsClickCommand; set => mouseDoubleMedsClickCommand = value; }

        /// <summary>
        /// command to delete existing Meds record
        /// </summary>
        public ICommand DeleteMedsPatientChartCommand { get => deleteMedsPatientChartCommand; set => deleteMedsPatientChartCommand = value; }
        
        /// <summary>
        /// command to create new BloodProductAdminPta record
        /// </summary>
        public ICommand NewBloodProductAdminPtaCommand { get => newBloodProductAdminPtaCommand; set => newBloodProductAdminPtaCommand = value; }

        /// <summary>
        /// command to choose existing BloodProductAdminPta record to open
        /// </summary>
        public ICommand OpenBloodProductAdminPtaCommand { get => openBloodProductAdminPtaCommand; set => openBloodProductAdminPtaCommand = value; }

        /// <summary>
        /// command to choose BloodProductAdminPta record to open by double click
        /// </summary>
        public ICommand MouseDoubleBloodProductClickCommand { get => mouseDoubleBloodProductClickCommand; set => mouseDoubleBloodProductClickCommand = value; }

        /// <summary>
        /// command to delete existing BloodProductAdminPta record
        /// </summary>
        public ICommand DeleteBloodProductAdminPtaCommand { get => deleteBloodProductAdminPtaCommand; set => deleteBloodProductAdminPtaCommand = value; }

        /// <summary>
        ///storing BloodProductAdmin records of Patientchart PTA 
        /// </summary>
        public ObservableCollection<PatientChartMedsIV> CollectionBloodProductAdmin
        {
            get
            {
                return collectionBloodProductAdmin;
            }
            set
            {
                // Replacing the whole collection is announced here. Adding or removing items is
                // reported by the ObservableCollection itself, with no call to this setter.
                collectionBloodProductAdmin = value;
                RaisePropertyChanged("CollectionBloodProductAdmin");
            }
        }

        /// <summary>
        /// storing bloodproductadmin of selected item(s)
        /// </summary>
        public PatientChartMedsIV SelectedBloodProducts { get => selectedBloodProducts; set { selectedBloodProducts = value; RaisePropertyChanged("SelectedBloodProducts"); } }

        /// <summary>
        /// Selected bloodproductadmin item
        /// </summary>
        public System.Collections.Generic.IEnumerable<object> SelectedBloodProductAdminEnumerable { get => selectedBloodProductAdminEnumerable; set { selectedBloodProductAdminEnumerable = value; RaisePropertyChanged("SelectedBloodProductAdminEnumerable"); } }

        /// <summary>
        /// storing IV of selected item
        /// </summary>
        public PatientChartMedsIV SelectedPatientChartIV { get => selectedPatientChartIV; set { selectedPatientChartIV = value; RaisePropertyChanged("SelectedPatientChartIV"); } }

        /// <summary>
        /// storing Meds of selected item
        /// </summary>
        public PatientChartMedsIV SelectedPatientChartMeds { get => selectedPatientChartMeds; set { selectedPatientChartMeds = value; RaisePropertyChanged("SelectedPatientChartMeds"); } }

        /// <summary>
        /// Selected Patient chart Meds items
        /// </summary>
        public System.Collections.Generic.IEnumerable<object> SelectedPatientChartMedsEnumerable { get => selectedPatientChartMedsEnumerable; set { selectedPatientChartMedsEnumerable = value; RaisePropertyChanged("SelectedPatientChartMedsEnumerable"); } }

        /// <summary>
        /// Selected Patient Chart IV items
        /// </summary>
        public System.Collections.Generic.IEnumerable<object> SelectedPatientChartIVEnumerable { get => selectedPatientChartIVEnumerable; set { selectedPatientChartIVEnumerable = value; RaisePropertyChanged("SelectedPatientChartIVEnumerable"); } }

        /// <summary>
        ///storing IV records of Patientchart PTA 
        /// </summary>
        public ObservableCollection<PatientChartMedsIV> CollectionIV
        {
            get { return collectionIV; }
            set { collectionIV = value; RaisePropertyChanged("CollectionIV"); }
        }

        /// <summary>
        ///storing Meds records of Patientchart PTA 
        /// </summary>
        public ObservableCollection<PatientChartMedsIV> CollectionMeds
        {
            get
            {
                return collectionMeds;
            }
            set
            {
                collectionMeds = value;
                RaisePropertyChanged("CollectionMeds");
            }
        }

        /// <summary>
        /// sets doseUnit of PTA IV visible
        /// </summary>
        private bool isDoseUnitVisible;
        /// <summary>
        /// The visibility flags start false, so the dose unit, performed by, witness, implied
        /// reason, outcome and blood product fields stay hidden until set to true.
        /// </summary>
        public bool IsDoseUnitVisible
        {
            get
            {
                return isDoseUnitVisible;
            }
            set
            {
                // The notification is raised even when the value is unchanged, so bound controls
                // re-evaluate on every assignment.
                isDoseUnitVisible = value;
                RaisePropertyChanged("IsDoseUnitVisible");

            }
        }

        /// <summary>
        /// sets performed of PTA IV visible
        /// </summary>
        private bool isPerformedByVisible;
        public bool IsPerformedByVisible
        {
            get
            {
                return isPerformedByVisible;
            }
            set
            {
                isPerformedByVisible = value;
                RaisePropertyChanged("IsPerformedByVisible");

            }
        }

        /// <summary>
        /// sets witness of PTA IV visible
        /// </summary>
        private bool isWitnessVisible;
        public bool IsWitnessVisible
        {
            get
            {
                return isWitnessVisible;
            }
            set
            {
                isWitnessVisible = value;
                RaisePropertyChanged("IsWitnessVisible");

            }
        }

        /// <summary>
        /// sets implied reason of PTA IV enable or disable
        /// </summary>
        private bool isCheckedOral;
        /// <summary>
        /// This holds only the stored state. Any enabling of the implied reason field follows from
        /// bindings on this flag, not from code in this class.
        /// </summary>
        public bool IsCheckedOral
        {
            get
            {
                return isCheckedOral;
            }
            set
            {
                isCheckedOral = value;
                RaisePropertyChanged("IsCheckedOral");

            }
        }

        /// <summary>
        /// sets implied reason of PTA IV visible
        /// </summary>
        private bool isImpliedReasonVisible;
        public bool IsImpliedReasonVisible
        {
            get
            {
                return isImpliedReasonVisible;
            }
            set
            {
                isImpliedReasonVisible = value;
                RaisePropertyChanged("IsImpliedReasonVisible");

            }
        }

        /// <summary>
        /// sets outcome of PTA IV visible
        /// </summary>
        private bool isOutcomeVisible;
        public bool IsOutcomeVisible
        {
            get
            {
                return isOutcomeVisible;
            }
            set
            {
                isOutcomeVisible = value;
                RaisePropertyChanged("IsOutcomeVisible");

            }
        }

        /// <summary>
        /// sets blood product of PTA IV visible
        /// </summary>
        private bool isBloodAdminVisible;
        public bool IsBloodAdminVisible
        {
            get
            {
                return isBloodAdminVisible;
            }
            set
            {
                isBloodAdminVisible = value;
                RaisePropertyChanged("IsBloodAdminVisible");

            }
        }
      

    }
}
