/*
 * Holds the bindable state of a standard signature screen: its section list and chosen section,
 * the view shown, nested signature view models, enabled and visibility flags, and four commands
 * assigned from outside. Tables is created once in the constructor. TableDynamicList and
 * ControlDynamicList keep named values in a dictionary and register each name as a dynamic
 * property through DynamicModelBase, so bindings can refer to them by name. Only TableDynamicList
 * raises a change for a name when its entry is later replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    public class StandardSignatureViewModel : BaseViewModel
    {
        private ObservableCollection<object> standardSignatureSections;
        private LookupValue sectionValue;
        private object currentView;
        private PatientSignatureViewModel patientSignatureView;
        private AuthorizedRepresentativeSignatureViewModel authorizedRepresentativeSignatureView;
        private CrewAndVisitingFacilitySignaturesViewModel crewAndVisitingFacilitySignaturesView;
        private Visibility formAckChkVisibility;
        private ICommand saveCommand;
        private ICommand lockCommand;
        private ICommand clearCommand;
        private ICommand deleteCommand;
        private bool isClearEnabled;
        private bool isDeleteEnabled;
        private bool isLockEnabled;
        private bool isSaveEnabled;
        private bool isSignatureSectionVisible;
        private bool isGridWithButtonsVisible;
        private bool isGridWithCheckBoxVisible;
        private bool isGridWithComboVisible;
        private bool isSignatureSectionEnabled;
        private bool isAckChecked;

        public bool ISGridWithButtonsVisible
        {
            get { return isGridWithButtonsVisible; }
            set
            {
                isGridWithButtonsVisible = value;
                RaisePropertyChanged("ISGridWithButtonsVisible");
            }
        }

        public bool ISGridWithCheckBoxVisible
        {
            get { return isGridWithCheckBoxVisible; }
            set
            {
                isGridWithCheckBoxVisible = value;
                RaisePropertyChanged("ISGridWithCheckBoxVisible");
            }
        }

        public bool ISGridWithComboVisible
        {
            get { return isGridWithComboVisible; }
            set
            {
                isGridWithComboVisible = value;
                RaisePropertyChanged("ISGridWithComboVisible");
            }
        }

        public ObservableCollection<object> StandardSignatureSections
        {
            get { return this.standardSignatureSections; }
            set
            {
                this.standardSignatureSections = value; RaisePropertyChanged("StandardSignatureSections");
            }
        }

        public LookupValue SectionValue
        {
            get { return this.sectionValue; }
            set
            {
                this.sectionValue = value;
                RaisePropertyChanged("SectionValue");
            }
        }

        public object CurrentView
        {
            get { return this.currentView; }
            set
            {
                this.currentView = value;
                RaisePropertyChanged("CurrentView");
            }
        }

        public TableDynamicList Tables { get; private set; }

        public PatientSignatureViewModel PatientSignatureView
        {
            get { return this.patientSignatureView; }
            set
            {
                this.patientSignatureView = value;
                RaisePropertyChanged("PatientSignatureView");
            }
        }

        public AuthorizedRepresentativeSignatureViewModel AuthorizedRepresentativeSignatureView
        {
            get { return this.authorizedRepresentativeSignatureView; }
            set
            {
                // This setter, and those of CrewAndVisitingFacilitySignaturesView and
                // FormAckChkVisibility, raise no change notification, so later replacements are
                // not announced to bindings.
                this.authorizedRepresentativeSignatureView = value;
            }
        }

        public CrewAndVisitingFacilitySignaturesViewModel CrewAndVisitingFacilitySignaturesView
        {
            get { return this.crewAndVisitingFacilitySignaturesView; }
            set
            {
                this.crewAndVisitingFacilitySignaturesView = value;
            }
        }

        /// <summary>
        /// The field defaults to Visibility.Visible, the enum's zero value, until something assigns
        /// it.
        /// </summary>
        public Visibility FormAckChkVisibility
        {
            get { return this.formAckChkVisibility; }
            set
            {
                this.formAckChkVisibility = value;
            }
        }

        public bool IsClearEnabled
        {
            get
            {
                return this.isClearEnabled;
            }
            set
            {
                this.isClearEnabled = value; RaisePropertyChanged("IsClearEnabled");
            }
        }

        public bool IsSaveEnabled
        {
            get
            {
                return this.isSaveEnabled;
            }
            set
            {
                this.isSaveEnabled = value; RaisePropertyChanged("IsSaveEnabled");
            }
        }

        public bool IsDeleteEnabled
        {
            get
            {
                return this.isDeleteEnabled;
            }
            set
            {
                this.isDeleteEnabled = value; RaisePropertyChanged("IsDeleteEnabled");
            }
        }

        public bool IsLockEnabled
        {
            get
            {
                return this.isLockEnabled;
            }
            set
            {
                this.isLockEnabled = value; RaisePropertyChanged("IsLockEnabled");
            }
        }

        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
            set { this.saveCommand = value; RaisePropertyChanged("SaveCommand"); }
        }

        public ICommand LockCommand
        {
            get { return this.lockCommand; }
            set { this.lockCommand = value; RaisePropertyChanged("LockCommand"); }
        }

        public ICommand ClearCommand
        {
            get { return this.clearCommand; }
            set { this.clearCommand = value; RaisePropertyChanged("ClearCommand"); }
        }

        public ICommand DeleteCommand
        {
            get { return this.deleteCommand; }
            set { this.deleteCommand = value; RaisePropertyChanged("DeleteCommand"); }
        }

        /// <summary>
        /// HeaderText and SectionText are auto-properties and raise no change notification.
        /// </summary>
        public string HeaderText { get; set; }

        public string SectionText { get; set; }

        /// <summary>
        /// Backed by the isSignatureSectionVisible field, not isSignatureSectionEnabled; the two
        /// flags are independent and each raises only its own name.
        /// </summary>
        public bool IsSignatureSectionSelectedEnabled
        {
            get { return this.isSignatureSectionVisible; }
            set { this.isSignatureSectionVisible = value; RaisePropertyChanged("IsSignatureSectionSelectedEnabled"); }
        }

        public bool IsSignatureSectionEnabled
        {
            get
            {
                return this.isSignatureSectionEnabled;
            }
            set
            {
                this.isSignatureSectionEnabled = value;
                RaisePropertyChanged("IsSignatureSectionEnabled");
            }
        }

        public bool IsAckChecked
        {
            get { return this.isAckChecked; }
            set {
                this.isAckChecked = value;
                RaisePropertyChanged("IsAckChecked");
            }
        }

        /// <summary>
        /// A public field initialised to a no-op, so it can be invoked before anything is assigned;
        /// assigning it replaces the handler rather than adding one.
        /// </summary>
        public System.Action<string> UpdateHeaderText = htmlValue => { };

        public StandardSignatureViewModel()
        {
            // Tables has a private setter, so outside code shares this single instance for the
            // life of the view model.
            Tables = new TableDynamicList();
        }
    }

    public class TableDynamicList : DynamicModelBase
    {
        private Dictionary<string, TableDynamicModel> lookupDictionary = new Dictionary<string, TableDynamicModel>();

        /// <summary>
        /// Reading an unknown key gives null instead of throwing; a null key still throws from the
        /// dictionary's ContainsKey.
        /// </summary>
        public TableDynamicModel this[string index]
        {
            get
            {
                if (this.lookupDictionary.ContainsKey(index))
                {
                    return this.lookupDictionary[index];
                }
                return null;
            }
            set
            {
                if (!this.lookupDictionary.ContainsKey(index))
                {
                    this.lookupDictionary.Add(index, value);
                    // Runs only on the first set of a key. The registered setter routes back
                    // through this indexer, so a later write through the dynamic property lands in
                    // the else branch and raises the change. The as cast turns a value of any
                    // other type into null.
                    this.Property(index, typeof(TableDynamicModel), () => lookupDictionary[index], s => this[index] = s as TableDynamicModel);
                }
                else
                {
                    this.lookupDictionary[index] = value;
                    // Replacing an existing key raises a change under that key's name. For
                    // example, setting the same key a second time stores the new table and
                    // notifies bindings that use that name.
                    RaisePropertyChangedEvent(index);
                }
            }
        }
    }

    public class ControlDynamicList : DynamicModelBase
    {
        private Dictionary<string, object> lookupDictionary = new Dictionary<string, object>();

        /// <summary>
        /// Adds a control only when its runtime type is exactly controlType; a mismatch is ignored
        /// without error. A null control throws on GetType, and a repeated name throws from
        /// Dictionary.Add before anything is registered.
        /// </summary>
        public void AddControl(string controlName, System.Type controlType, object control) 
        {
            // An exact comparison, so a derived instance does not match its base type: passing a
            // string with typeof(object) adds nothing.
            if (control.GetType() == controlType)
            {
                this.lookupDictionary.Add(controlName, control);
                // Unlike TableDynamicList, the registered setter writes the dictionary directly
                // and raises no change event itself.
                this.Property(controlName, controlType, () => lookupDictionary[controlName], s => lookupDictionary[controlName] = s);
            }
        }

        /// <summary>
        /// Uses the compile-time T, so AddControl&lt;object&gt;(name, someString) is ignored,
        /// because the string's runtime type differs from object.
        /// </summary>
        public void AddControl<T>(string controlName, T control) 
        {
            this.AddControl(controlName, typeof(T), (object)control);
        }
    }
}
