using telviRo.Framework;
using telviRo.Framework.Services;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Domain;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Used For
    /// PASTMEDICALALLERGIESHIVASDRUGSLOOKUP
    /// </summary>
   public class MedicationSearchViewModel : ViewModel<IMedicationSearchView>
    {
        /// <summary>
        /// Collection of Lookups(SearchLists) to Search
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<object> lookupForMedicationSearch;
        /// <summary>
        /// To manage the selected lookup medication Search
        /// </summary>
        private object selectedMedication;
        /// <summary>
        /// Collection of Lookups(SearchLists) to Search
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<object> lookupForDoseUnitSearch;
        /// <summary>
        /// To manage the selected lookup medication Search
        /// </summary>
        private object selectedDoseUnit;
        /// <summary>
        /// Collection of Lookups(SearchLists) to Route
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<object> lookupForRouteSearch;
        /// <summary>
        /// To manage the selected lookup medication Search
        /// </summary>
        private object selectedRoute;
        /// <summary>
        /// To manage the selected medication
        /// </summary>
        private decimal? selectedDose;
        /// <summary>
        /// To  Toggle Visibility
        /// </summary>
        private bool isMedsDropDownVisible;
        /// <summary>
        /// store the value of changed text in the autocompletebox
        /// </summary>
        private string modifiedMedicationValue;      
        /// <summary>
        /// SaveCommand for the Search Medications
        /// </summary>
        private ICommand saveCommand;
        /// <summary>
        /// CancelCommand for the Search Medications dialog
        /// </summary>
        private ICommand cancelCommand;
        /// <summary>
        /// SaveCloseCommand for the Search Medications
        /// </summary>
        private ICommand saveCloseCommand;
        /// <summary>
        ///  Collection of Lookups(SearchLists) for Search Medications
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Meds> medicationSearch;
        /// <summary>
        ///  To search from the lookup
        /// </summary>
        private string medicationSearchText;
        /// <summary>
        ///  To Expand And Collapse Tree
        /// </summary>
        private bool isDropDownOpenMedication;
        /// <summary>
        /// Constructor for MedicationSearchViewModel
        /// </summary>
        /// <param name="view"></param>
        public MedicationSearchViewModel(IMedicationSearchView view) : base(view)
        {
            
        }
        /// <summary>
        /// Gets or sets the collection of previous medications and home medicaitons from population Manager.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> LookupForMedicationSearch
        {
            get
            {
                return lookupForMedicationSearch;
            }
            set
            {
                // The lookup collections hold object so any lookup item type can be bound;
                // consumers must cast items and selections themselves.
                lookupForMedicationSearch = value;
                this.RaisePropertyChanged("LookupForMedicationSearch");
            }
        }

        /// <summary>
        /// Gets or sets the Collection of Search Medicatians.
        /// </summary>
        public ObservableCollection<Meds> MedicationSearch
        {
            get
            {
                return medicationSearch;
            }
            set
            {
                // Unlike the lookups, this collection is typed as Meds, so only Meds items can be
                // added.
                medicationSearch = value;
                this.RaisePropertyChanged("MedicationSearch");
            }
        }
        /// <summary>
        /// Gets or sets SelectedLookupMedication.
        /// </summary>
        public object SelectedMedication
        {
            get
            {
                return selectedMedication;
            }
            set
            {
                // SelectedMedication, SelectedDoseUnit and SelectedRoute are object-typed and
                // start as null until the view assigns them, so readers must check before casting.
                selectedMedication = value;
                this.RaisePropertyChanged("SelectedMedication");
            }
        }
         /// <summary>
        /// Gets or sets the collection of DoseUnit.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> LookupForDoseUnitSearch
        {
            get
            {
                return lookupForDoseUnitSearch;
            }
            set
            {
                // Replacing a lookup collection raises the change so the bound list rebinds to the
                // new instance; item changes inside it use the collection's own notifications.
                lookupForDoseUnitSearch = value;
                this.RaisePropertyChanged("LookupForDoseUnitSearch");
            }
        }
        /// <summary>
        /// Gets or sets SelectedDoseUnit.
        /// </summary>
        public object SelectedDoseUnit
        {
            get
            {
                return selectedDoseUnit;
            }
            set
            {
                selectedDoseUnit = value;
                this.RaisePropertyChanged("SelectedDoseUnit");
            }
        }
        /// <summary>
        /// Gets or sets the collection of Route.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> LookupForRouteSearch
        {
            get
            {
                return lookupForRouteSearch;
            }
            set
            {
                lookupForRouteSearch = value;
                this.RaisePropertyChanged("LookupForRouteSearch");
            }
        }
        /// <summary>
        /// Gets or sets SelectedRoute.
        /// </summary>
        public object SelectedRoute
        {
            get
            {
                return selectedRoute;
            }
            set
            {
                selectedRoute = value;
                this.RaisePropertyChanged("SelectedRoute");
            }
        }
        /// <summary>
        /// Gets or sets SelectedLookupMedication.
        /// </summary>
        public decimal? SelectedDose
        {
            get
            {
                return selectedDose;
            }
            set
            {
                // Nullable so an empty dose stays null and is kept apart from an entered 0.
                selectedDose = value;
                this.RaisePropertyChanged("SelectedDose");
            }
        }
        /// <summary>
        /// Gets or sets IsVisibleTreeView.
        /// </summary>
        public bool IsMedsDropDownVisible
        {
            get
            {
                return isMedsDropDownVisible;
            }
            set
            {
                // This flag and IsDropDownOpenMedication are independent; changing one does not
                // update the other.
                isMedsDropDownVisible = value;
                this.RaisePropertyChanged("IsMedsDropDownVisible");
            }
        }
        /// <summary>
        /// Get or set the modifiedMedicationValue
        /// </summary>
        public string ModifiedMedicationValue 
        { 
            get
            {
                return modifiedMedicationValue;
            }
            set 
            { 
                // Holds the typed text separately from SelectedMedication; setting one never
                // changes the other.
                modifiedMedicationValue = value;
                this.RaisePropertyChanged("ModifiedMedicationValue");
            }
        }
        
        /// <summary>
        /// Gets or sets toggleMedsDropDownVisibleCommand.
        /// </summary>
        public ICommand ToggleMedsDropDownVisibleCommand { get; set; }
           
        /// <summary>
        /// Gets or sets the Save Command
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand
        {
            // Save, Cancel, SaveClose and ToggleMedsDropDownVisibleCommand raise no change
            // notification, so they must be assigned before the view binds or the buttons stay
            // bound to null.
            get
            {
                return saveCommand;
            }
            set
            {
                saveCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets the Cancel Command
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return cancelCommand;
            }
            set
            {
                cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Save Close Command
        /// </summary>
        public System.Windows.Input.ICommand SaveCloseCommand
        {
            get
            {
                return saveCloseCommand;
            }
            set
            {
                saveCloseCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets medicationSearchText.
        /// </summary>
        public string MedicationSearchText
        {
            get
            {
                return medicationSearchText;
            }
            set
            {
                // Every setter here raises the change even for an unchanged value, so bindings
                // refresh on each assignment.
                medicationSearchText = value;
                this.RaisePropertyChanged("MedicationSearchText");
            }
        }
        /// <summary>
        /// Gets or sets isDropDownOpenMedication.
        /// </summary>
        public bool IsDropDownOpenMedication
        {
            get
            {
                return isDropDownOpenMedication;
            }
            set
            {
                isDropDownOpenMedication = value;
                this.RaisePropertyChanged("IsDropDownOpenMedication");
            }
        }
    }
}
