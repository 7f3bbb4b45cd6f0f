/*
 * Holds the bindable state for one screen that covers PMHX entries, Meds and Allergy records:
 * lookup lists with their current selections, detail and search collections, visibility and enable
 * flags, and slots for commands. It holds no logic of its own. Each field-backed property other
 * than the ICommand ones stores the incoming value and then calls the inherited
 * RaisePropertyChanged with the property's own name, while the ICommand properties only store
 * their value. Collections, selections and commands all start null and are filled from outside
 * through their public setters. Only Lookups and Tables are created in the constructor, and only
 * the three enable flags start true.
 */
using telviRo.Domain;
using telviRo.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Derives from ViewModel for RaisePropertyChanged. Apart from the constructor the class has
    /// only property accessors, so whatever the commands do lives in the ICommand objects assigned
    /// to it.
    /// </summary>
    public class PMHXMedsAllergyViewModel : ViewModel
    {
        #region private variable

        /// <summary>
        /// Backing value for ICDContent. It stays null until a caller assigns it.
        /// </summary>
        private string iCDContent;

        /// <summary>
        /// Defaults to false. It is exposed as IsPRNEGATIVEApplied, whose spelling differs from
        /// this field's casing.
        /// </summary>
        private bool isPrnegativeApplied;
        /// <summary>
        /// Options for the obtained-from choice. Nothing here checks that selectedPMHXObtainedFrom
        /// is one of these items.
        /// </summary>
        private ObservableCollection<LookupValue> pMHXObtainedFrom;
        private LookupValue selectedPMHXObtainedFrom;
        /// <summary>
        /// Nullable, so null means no intake time is set. IsLastOralIntakeVisible is a separate
        /// flag, and nothing here ties it to this value.
        /// </summary>
        private DateTime? lastOralIntake;
        private ObservableCollection<LookupValue> pMHXEmergencyInfo;
        private LookupValue selectedPMHXEmergencyInfo;
        private ObservableCollection<PMHX> pMHXDetails;
        /// <summary>
        /// Typed as IEnumerable&lt;object&gt; so it can take a multi-item selection as handed over.
        /// Readers must cast each item back to PMHX themselves.
        /// </summary>
        private IEnumerable<object> selectedPMHX;
        /// <summary>
        /// This and the next two collections are independent result sets. None is built from
        /// another here, so each must be assigned on its own.
        /// </summary>
        private ObservableCollection<PMHX> pMHXSearchDetails;
        private ObservableCollection<PMHX> pMHXICD10SearchDetails;
        private ObservableCollection<PMHX> pMHXSearchDetailsTreeView;

        /// <summary>
        /// These three are the only fields initialised to true. Every other bool field here starts
        /// at the default false.
        /// </summary>
        private bool isMedicationEnable = true;
        private bool isMedHistoryEnable = true;
        private bool isAllergyEnable = true;
        /*Meds*/
        private ObservableCollection<Meds> medsDetails;
        /// <summary>
        /// SelectedMeds and selectedMedsExtended are set independently. No code here keeps the
        /// multi-selection and this single Meds in step.
        /// </summary>
        private IEnumerable<object> selectedMeds;
        private Meds selectedMedsExtended;

        //meds search
        private ObservableCollection<Meds> medsSearchDetails;
        /// <summary>
        /// Separate result lists for dose-unit and route searches. They sit beside the main
        /// medsSearchDetails and are not filled from it.
        /// </summary>
        private ObservableCollection<Meds> medsDoseUnitSearchDetails;
        private ObservableCollection<Meds> medsRouteSearchDetails;
        /*Allergy*/
        private ObservableCollection<Allergy> allergyDetails;
        /// <summary>
        /// Like selectedPMHX, an untyped selection whose items need casting back to Allergy.
        /// </summary>
        private IEnumerable<object> selectedAllergy;
        private ObservableCollection<Allergy> allergySearchDetails;
        //for the visibilty of PMH List and DataGrid
        private bool isVisibleListView;
        private bool isVisibleDataGrid;


        /// <summary>
        /// Command fields have setters but no change notification. All of them stay null until
        /// assigned.
        /// </summary>
        private ICommand addEditPMHXCommand;
        private ICommand deletePMHXCommand;
        private ICommand nonePMHXCommand;

        private ICommand addEditMedsCommand;
        private ICommand deleteMedsCommand;
        private ICommand noneMedsCommand;

        private ICommand addEditAllergyCommand;
        private ICommand deleteAllergyCommand;
        private ICommand noneAllergyCommand;

        /// <summary>
        /// Shared double-click command. It is stored like the others, with no link to any
        /// particular list.
        /// </summary>
        private ICommand mouseDoubleClickCommand;
        #endregion private variable

        /// <summary>
        /// Creates only the two dynamic lists. Every collection, selection and command is left null
        /// here.
        /// </summary>
        public PMHXMedsAllergyViewModel()
        {
            // Lookups has a private setter, so this instance stays in place for the object's
            // lifetime.
            Lookups = new LookupDynamicList();
            // Tables can be replaced later through its public setter, and replacing it raises no
            // notification.
            Tables = new TableDynamicList();
        }

        public string ICDContent
        {
            get
            {
                return iCDContent;
            }
            set
            {
                // The value is stored before notifying, so a listener that reads ICDContent in
                // response sees the new value. Assigning the same value again still notifies,
                // since there is no comparison.
                iCDContent = value;
                // The name is a literal string. If the property is renamed this string must change
                // too, or listeners matching on the name stop seeing updates.
                RaisePropertyChanged("ICDContent");
            }
        }

        public bool IsPRNEGATIVEApplied
        {
            get
            {
                return isPrnegativeApplied;
            }
            set
            {
                isPrnegativeApplied = value;
                // The string matches the property name, IsPRNEGATIVEApplied, and not the field
                // name. Keep it exactly as the property is spelled.
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }

        public ObservableCollection<LookupValue> PMHXObtainedFrom
        {
            get
            {
                return pMHXObtainedFrom;
            }
            set
            {
                pMHXObtainedFrom = value;
                RaisePropertyChanged("PMHXObtainedFrom");
            }
        }

        public LookupValue SelectedPMHXObtainedFrom
        {
            get
            {
                return selectedPMHXObtainedFrom;
            }
            set
            {
                selectedPMHXObtainedFrom = value;
                RaisePropertyChanged("SelectedPMHXObtainedFrom");
            }
        }

        /// <summary>
        /// Visibility for the last-oral-intake input. It starts false and does not change when
        /// LastOralIntake changes.
        /// </summary>
        private bool isLastOralIntakeVisible;
        public bool IsLastOralIntakeVisible
        {
            get { return isLastOralIntakeVisible; }
            set
            {
                isLastOralIntakeVisible = value;
                RaisePropertyChanged("IsLastOralIntakeVisible");
            }
        }

        public DateTime? LastOralIntake
        {
            get
            {
                return lastOralIntake;
            }
            set
            {
                // Assigning null clears the time and still notifies.
                lastOralIntake = value;
                RaisePropertyChanged("LastOralIntake");
            }
        }

        public ObservableCollection<LookupValue> PMHXEmergencyInfo
        {
            get
            {
                return pMHXEmergencyInfo;
            }
            set
            {
                pMHXEmergencyInfo = value;
                RaisePropertyChanged("PMHXEmergencyInfo");
            }
        }
        public LookupValue SelectedPMHXEmergencyInfo
        {
            get
            {
                return selectedPMHXEmergencyInfo;
            }
            set
            {
                selectedPMHXEmergencyInfo = value;
                RaisePropertyChanged("SelectedPMHXEmergencyInfo");
            }
        }

        public ObservableCollection<PMHX> PMHXDetails
        {
            get
            {
                return pMHXDetails;
            }
            set
            {
                // Replacing the whole collection notifies under PMHXDetails. Adding or removing
                // items raises the ObservableCollection's own CollectionChanged instead, not this
                // property name.
                pMHXDetails = value;
                RaisePropertyChanged("PMHXDetails");
            }
        }

        public IEnumerable<object> SelectedPMHX
        {
            get
            {
                return selectedPMHX;
            }
            set
            {
                // Replacing the selection notifies. Changes inside an existing enumerable raise
                // nothing here.
                selectedPMHX = value;
                RaisePropertyChanged("SelectedPMHX");
            }
        }

        public ObservableCollection<PMHX> PMHXSearchDetails
        {
            get
            {
                return pMHXSearchDetails;
            }
            set
            {
                pMHXSearchDetails = value;
                RaisePropertyChanged("PMHXSearchDetails");
            }
        }

        public ObservableCollection<PMHX> PMHXICD10SearchDetails
        {
            get
            {
                return pMHXICD10SearchDetails;
            }
            set
            {
                pMHXICD10SearchDetails = value;
                RaisePropertyChanged("PMHXICD10SearchDetails");
            }
        }

        public ObservableCollection<PMHX> PMHXSearchDetailsTreeView
        {
            get
            {
                return pMHXSearchDetailsTreeView;
            }
            set
            {
                pMHXSearchDetailsTreeView = value;
                RaisePropertyChanged("PMHXSearchDetailsTreeView");
            }
        }

        public ObservableCollection<Meds> MedsDetails
        {
            get
            {
                return medsDetails;
            }
            set
            {
                medsDetails = value;
                RaisePropertyChanged("MedsDetails");
            }
        }

        public IEnumerable<object> SelectedMeds
        {
            get
            {
                return selectedMeds;
            }
            set
            {
                selectedMeds = value;
                RaisePropertyChanged("SelectedMeds");
            }
        }

        public Meds SelectedMedsExtended
        {
            get
            {
                return selectedMedsExtended;
            }
            set
            {
                // A single Meds, as opposed to the enumerable SelectedMeds. Setting one does not
                // touch the other.
                selectedMedsExtended = value;
                RaisePropertyChanged("SelectedMedsExtended");
            }
        }

        public ObservableCollection<Meds> MedsSearchDetails
        {
            get
            {
                return medsSearchDetails;
            }
            set
            {
                medsSearchDetails = value;
                RaisePropertyChanged("MedsSearchDetails");
            }
        }

        public ObservableCollection<Meds> MedsDoseUnitSearchDetails
        {
            get
            {
                return medsDoseUnitSearchDetails;
            }
            set
            {
                // Each meds search list notifies under its own name, so a view can watch one
                // without the others.
                medsDoseUnitSearchDetails = value;
                RaisePropertyChanged("MedsDoseUnitSearchDetails");
            }
        }

        public ObservableCollection<Meds> MedsRouteSearchDetails
        {
            get
            {
                return medsRouteSearchDetails;
            }
            set
            {
                medsRouteSearchDetails = value;
                RaisePropertyChanged("MedsRouteSearchDetails");
            }
        }

        public ObservableCollection<Allergy> AllergyDetails
        {
            get
            {
                return allergyDetails;
            }
            set
            {
                allergyDetails = value;
                RaisePropertyChanged("AllergyDetails");
            }
        }

        public IEnumerable<object> SelectedAllergy
        {
            get
            {
                return selectedAllergy;
            }
            set
            {
                selectedAllergy = value;
                RaisePropertyChanged("SelectedAllergy");
            }
        }

        public ObservableCollection<Allergy> AllergySearchDetails
        {
            get
            {
                return allergySearchDetails;
            }
            set
            {
                allergySearchDetails = value;
                RaisePropertyChanged("AllergySearchDetails");
            }
        }

        public bool IsVisibleListView
        {
            get
            {
                return isVisibleListView;
            }
            set
            {
                // Setting this flag leaves IsVisibleDataGrid unchanged. Callers that want only one
                // view shown must set both.
                isVisibleListView = value;
                RaisePropertyChanged("IsVisibleListView");
            }
        }
        public bool IsVisibleDataGrid
        {
            get
            {
                return isVisibleDataGrid;
            }
            set
            {
                isVisibleDataGrid = value;
                RaisePropertyChanged("IsVisibleDataGrid");
            }
        }

        public ICommand AddEditPMHXCommand
        {
            get
            {
                return addEditPMHXCommand;
            }
            // Unlike the data properties, command setters do not call RaisePropertyChanged. Code
            // that already read the command is not told about a later replacement, so assign
            // commands before they are read.
            set
            {
                addEditPMHXCommand = value;
            }
        }

        public ICommand DeletePMHXCommand
        {
            get
            {
                return deletePMHXCommand;
            }
            set
            {
                deletePMHXCommand = value;
            }
        }

        public ICommand NonePMHXCommand
        {
            get
            {
                return nonePMHXCommand;
            }
            set
            {
                nonePMHXCommand = value;
            }
        }

        public ICommand AddEditMedsCommand
        {
            get
            {
                return addEditMedsCommand;
            }
            set
            {
                addEditMedsCommand = value;
            }
        }

        public ICommand DeleteMedsCommand
        {
            get
            {
                return deleteMedsCommand;
            }
            set
            {
                deleteMedsCommand = value;
            }
        }

        public ICommand NoneMedsCommand
        {
            get
            {
                return noneMedsCommand;
            }
            set
            {
                // Stored like the other None commands. This class never invokes it and tracks no
                // none state for Meds.
                noneMedsCommand = value;
            }
        }

        public ICommand AddEditAllergyCommand
        {
            get
            {
                return addEditAllergyCommand;
            }
            set
            {
                addEditAllergyCommand = value;
            }
        }

        public ICommand DeleteAllergyCommand
        {
            get
            {
                return deleteAllergyCommand;
            }
            set
            {
                deleteAllergyCommand = value;
            }
        }

        public ICommand NoneAllergyCommand
        {
            get
            {
                return noneAllergyCommand;
            }
            set
            {
                noneAllergyCommand = value;
            }
        }

        /// <summary>
        /// Returns null until assigned, the same as every other command here.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return mouseDoubleClickCommand;
            }
            set
            {
                mouseDoubleClickCommand = value;
            }
        }

        /// <summary>
        /// Set once in the constructor and readable from anywhere.
        /// </summary>
        public LookupDynamicList Lookups { get; private set; }
        /// <summary>
        /// Public setter with no notification, unlike most properties in this class.
        /// </summary>
        public TableDynamicList Tables { get; set; }

        /// <summary>
        /// Starts true from its field initializer, so the medication section is enabled until
        /// something sets this to false.
        /// </summary>
        public bool IsMedicationEnable
        {
            get
            {
                return isMedicationEnable;
            }
            set
            {
                isMedicationEnable = value;
                RaisePropertyChanged("IsMedicationEnable");
            }
        }

        public bool IsMedHistoryEnable
        {
            get
            {
                return isMedHistoryEnable;
            }
            set
            {
                isMedHistoryEnable = value;
                RaisePropertyChanged("IsMedHistoryEnable");
            }
        }

        /// <summary>
        /// Also starts true. Each of the three enable flags notifies only under its own name and
        /// does not affect the others.
        /// </summary>
        public bool IsAllergyEnable
        {
            get
            {
                return isAllergyEnable;
            }
            set
            {
                isAllergyEnable = value;
                RaisePropertyChanged("IsAllergyEnable");
            }
        }
    }
}
