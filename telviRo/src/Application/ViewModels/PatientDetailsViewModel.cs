/*
 * Holds the bindable state of a patient details form: enable and visibility flags for individual
 * fields, address-mode flags, label texts, the phone, email and MOLST collections with their
 * selections, and slots for the commands the form triggers. Each notifying property writes its
 * backing field unconditionally and then calls RaisePropertyChanged with the property's name, so
 * assigning an unchanged value still notifies. Command properties, PopupZipSelection and the
 * Action field store values without notifying, so a view that has already read one does not learn
 * of a later replacement. The constructor creates the three dynamic lists once. The
 * address-unknown pair is the one place where two properties share a field.
 */
using System;
using telviRo.Framework;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using telviRo.Framework.Dynamic.Views;
using Input = System.Windows.Input;


namespace telviRo.Application.ViewModels
{
    public class PatientDetailsViewModel : BaseViewModel<IPatientDetailsView>
    {
        #region "FIELD VARIABLES"
        /// <summary>
        /// Backing fields for the command properties below. Each property hands its field out and
        /// replaces it without raising a notification.
        /// </summary>
        private Input.ICommand newPhoneDetailsCommand;
        private Input.ICommand openPhoneDetailsCommand;
        private Input.ICommand mouseDoubleClickPhoneCommand;
        private Input.ICommand deletePhoneDetailsCommand;
        private Input.ICommand newEmailDetailsCommand;
        private Input.ICommand openEmailDetailsCommand;
        private Input.ICommand mouseDoubleClickEmailCommand;
        private Input.ICommand deleteEmailDetailsCommand;
        private Input.ICommand saveCommand;
        private Input.ICommand cancelCommand;
        private Input.ICommand transferAddressCommand;
        private Input.ICommand censustractCommand;
        private Input.ICommand searchMOLST;
        /// <summary>
        /// These enable flags start true, so the state, county, first name, last name, DOB, unknown
        /// and weight inputs are enabled until something sets them false.
        /// </summary>
        private bool isEnabledState = true;
        private Boolean isEnabledCounty = true;
        private Boolean isEnabledFirstName = true;
        private Boolean isEnabledLastName = true;
        private Boolean isEnabledDOB = true;
        private Boolean isEnabledUnknown = true;
        private Boolean isEnabledWeight = true;
        /// <summary>
        /// Initial label texts. StateZipLabel and CityCountryLabel return these until replaced, and
        /// replacing either one notifies the view.
        /// </summary>
        private string stateZipLabel = "State/Zip";
        private string cityCountryLabel = "City:";
        private Boolean isEnabledNameTextBox = true;
        /// <summary>
        /// Citizen and blood type inputs start disabled, unlike the enable flags above.
        /// </summary>
        private Boolean isCitizenEnabled = false;
        private Boolean isBloodTypeEnabled = false;
        private Page page;
        /// <summary>
        /// The flags from here on default to false. Both IsAddressUnknown and
        /// IsAddressUnknownChecked read and write isAddressUnknown.
        /// </summary>
        private Boolean isAddressUnknown;
        private Boolean isNameUnknown;
        private Boolean isInternatonalAddress;
        private Boolean isCanadianAddress;
        private Boolean isRelativeVisible;
        private Boolean isTransferAddressVisible;
        private Boolean isPatientFieldVisible;
        private Boolean isSameResidenceChecked;
        private Boolean isSameResidenceEnabled;
        private Boolean isNextInKinChecked;
        private Boolean isVisibleSameResidence;

        private Boolean isCityDropDownVisible;
        private Boolean isMulticityDropDownVisible;
        private Boolean isEnableZipButton;
        private Boolean isTriageColorVisible;
        private Boolean isResidentVisible;

        private LookupValue comboCity;
        private Boolean isPrnegativeApplied;
        private ObservableCollection<EmailDetail> collectionEmail;
        private EmailDetail selectedEmailDetail;
        private IEnumerable<Object> selectedEmailEnumerable;
        private ObservableCollection<PMHX> searchMOLSTDetails;
        private ObservableCollection<PMHX> mOLSTDetails;
        private ObservableCollection<PhoneDetails> collectionPhone;
        private PhoneDetails selectedPhoneDetail;
        private IEnumerable<object> selectedPhoneEnumerable;
        /// <summary>
        /// Backs the MOLSTText property despite the different spelling, so renaming one of the two
        /// means updating the other as well.
        /// </summary>
        private string mLOSTText;
        private Boolean isMOLSTVisible;
        private Boolean isCitizenship;
        private Boolean isBloodType;
        private Boolean isDLNumber;

        #endregion

        #region "PROPERTIES"


        /// <summary>
        /// A public field, not a property, preset to an empty lambda so that invoking it does
        /// nothing until another delegate is assigned. It can be reassigned, including to null, and
        /// no notification is raised when that happens.
        /// </summary>
        public System.Action UpdateZipCityFromPopupSelection = new System.Action(() => { });

        public string MOLSTText
        {
            get
            {
                return mLOSTText;
            }
            set
            {
                mLOSTText = value;
                RaisePropertyChanged("MOLSTText");
            }
        }
        /// <summary>
        /// Holds the selected phone entries as a loosely typed sequence, separate from
        /// SelectedPhoneDetail. Neither setter updates the other.
        /// </summary>
        public IEnumerable<object> SelectedPhoneEnumerable
        {
            get
            {
                return selectedPhoneEnumerable;
            }
            set
            {
                selectedPhoneEnumerable = value;
                RaisePropertyChanged("SelectedPhoneEnumerable");
            }
        }
        public Boolean IsMOLSTVisible
        {
            get
            {
                return isMOLSTVisible;
            }
            set
            {
                isMOLSTVisible = value;
                RaisePropertyChanged("IsMOLSTVisible");
            }
        }
        /// <summary>
        /// Replacing the whole collection notifies under CollectionPhone. Adds and removes on the
        /// existing ObservableCollection are reported by the collection itself.
        /// </summary>
        public ObservableCollection<PhoneDetails> CollectionPhone
        {
            get
            {
                return collectionPhone;
            }
            set
            {
                collectionPhone = value;
                RaisePropertyChanged("CollectionPhone");
            }
        }

        public PhoneDetails SelectedPhoneDetail
        {
            get
            {
                return selectedPhoneDetail;
            }
            set
            {
                selectedPhoneDetail = value;
                RaisePropertyChanged("SelectedPhoneDetail");
            }
        }
        /// <summary>
        /// Email counterpart of SelectedPhoneEnumerable. It is kept independently of
        /// SelectedEmailDetail.
        /// </summary>
        public IEnumerable<object> SelectedEmailEnumerable
        {
            get
            {
                return selectedEmailEnumerable;
            }
            set
            {
                selectedEmailEnumerable = value;
                RaisePropertyChanged("SelectedEmailEnumerable");
            }
        }


        /// <summary>
        /// As with CollectionPhone, the setter only matters when a new collection replaces the old
        /// one. Item changes are reported by the collection.
        /// </summary>
        public ObservableCollection<EmailDetail> CollectionEmail
        {
            get
            {
                return collectionEmail;
            }
            set
            {
                collectionEmail = value;
                RaisePropertyChanged("CollectionEmail");
            }
        }

        /// <summary>
        /// SearchMOLSTDetails and MOLSTDetails are two separate collections. Each setter replaces
        /// only its own field and notifies only under its own name.
        /// </summary>
        public ObservableCollection<PMHX> SearchMOLSTDetails
        {
            get
            {
                return searchMOLSTDetails;
            }
            set
            {
                searchMOLSTDetails = value;
                RaisePropertyChanged("SearchMOLSTDetails");
            }
        }

        public ObservableCollection<PMHX> MOLSTDetails
        {
            get
            {
                return mOLSTDetails;
            }
            set
            {
                mOLSTDetails = value;
                RaisePropertyChanged("MOLSTDetails");
            }
        }
        public EmailDetail SelectedEmailDetail
        {
            get
            {
                return selectedEmailDetail;
            }
            set
            {
                selectedEmailDetail = value;
                RaisePropertyChanged("SelectedEmailDetail");
            }
        }

        /// <summary>
        /// An auto-property with no notification, so bindings are not told when it changes.
        /// </summary>
        public LookupValue PopupZipSelection { get; set; }
        public Boolean IsCanadianAddress
        {
            get
            {
                return isCanadianAddress;
            }
            set
            {
                isCanadianAddress = value;
                RaisePropertyChanged("IsCanadianAddress");
            }
        }
        /// <summary>
        /// Notifies under "IsPRNEGATIVEApplied", which matches the property name rather than the
        /// lower-case field isPrnegativeApplied.
        /// </summary>
        public Boolean IsPRNEGATIVEApplied
        {
            get
            {
                return isPrnegativeApplied;
            }
            set
            {
                isPrnegativeApplied = value;
                RaisePropertyChanged("IsPRNEGATIVEApplied");
            }
        }

        /// <summary>
        /// Starts as "City:" from its field initializer.
        /// </summary>
        public String CityCountryLabel
        {
            get
            {
                return (cityCountryLabel);
            }
            set
            {
                cityCountryLabel = value;
                RaisePropertyChanged("CityCountryLabel");
            }
        }


        public Page Page
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
                RaisePropertyChanged("Page");
            }
        }

        /// <summary>
        /// The getter and setter only pass the field through and raise no notification. Every
        /// command property in this class works the same way.
        /// </summary>
        public Input.ICommand CensusTractCommand
        {
            get
            {
                return censustractCommand;
            }
            set
            {
                censustractCommand = value;
            }
        }

        public Input.ICommand SearchMOLST
        {
            get
            {
                return searchMOLST;
            }
            set
            {
                searchMOLST = value;
            }
        }


        #region "Button Events"

        public Input.ICommand SaveCommand
        {
            get
            {
                return saveCommand;
            }
            set
            {
                saveCommand = value;
            }
        }

        public Input.ICommand CancelCommand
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

        public Input.ICommand TransferAddressCommand
        {
            get
            {
                return transferAddressCommand;
            }
            set
            {
                transferAddressCommand = value;
            }
        }

        public Input.ICommand NewEmailDetailsCommand
        {
            get
            {
                return newEmailDetailsCommand;
            }
            set
            {
                newEmailDetailsCommand = value;
            }
        }

        public Input.ICommand OpenEmailDetailsCommand
        {
            get
            {
                return openEmailDetailsCommand;
            }
            set
            {
                openEmailDetailsCommand = value;
            }
        }

        public Input.ICommand MouseDoubleClickEmailCommand
        {
            get
            {
                return mouseDoubleClickEmailCommand;
            }
            set
            {
                mouseDoubleClickEmailCommand = value;
            }
        }

        public Input.ICommand DeleteEmailDetailsCommand
        {
            get
            {
                return deleteEmailDetailsCommand;
            }
            set
            {
                deleteEmailDetailsCommand = value;
            }
        }

        public Input.ICommand NewPhoneDetailsCommand
        {
            get
            {
                return newPhoneDetailsCommand;
            }
            set
            {
                newPhoneDetailsCommand = value;
            }
        }

        public Input.ICommand OpenPhoneDetailsCommand
        {
            get
            {
                return openPhoneDetailsCommand;
            }
            set
            {
                openPhoneDetailsCommand = value;
            }
        }

        public Input.ICommand MouseDoubleClickPhoneCommand
        {
            get
            {
                return mouseDoubleClickPhoneCommand;
            }
            set
            {
                mouseDoubleClickPhoneCommand = value;
            }
        }

        public Input.ICommand DeletePhoneDetailsCommand
        {
            get
            {
                return deletePhoneDetailsCommand;
            }
            set
            {
                deletePhoneDetailsCommand = value;
            }
        }

        /// <summary>
        /// Auto-properties with no backing field declared above. Like the other commands, they
        /// start null.
        /// </summary>
        public Input.ICommand ToggleCityDropDownVisibleCommand { get; set; }
        public Input.ICommand ZipButtonCommand { get; set; }

        #endregion


        #endregion
        #region "CONSTRUCTOR"
        /// <summary>
        /// Builds Lookups, Tables and Controls here so they are never null after construction.
        /// Their setters are private, so code outside this class cannot swap the instances.
        /// </summary>
        public PatientDetailsViewModel(IPatientDetailsView view)
            : base(view)
        {
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
            Controls = new ControlDynamicList();
        }

        #endregion

        #region Dynamic

        /// <summary>
        /// Assigned once in the constructor. No other code in this class assigns it.
        /// </summary>
        public LookupDynamicList Lookups { get; private set; }

        public TableDynamicList Tables { get; private set; }

        public ControlDynamicList Controls { get; private set; }

        #endregion Dynamic
        #region "ENABLE AND DISABLE FIELDS"

        public Boolean IsEnabledNameTextBox
        {
            get
            {
                return isEnabledNameTextBox;
            }
            set
            {
                isEnabledNameTextBox = value;
                RaisePropertyChanged("IsEnabledNameTextBox");
            }
        }

        public Boolean IsNameUnknown
        {
            get
            {
                return isNameUnknown;
            }
            set
            {
                isNameUnknown = value;
                RaisePropertyChanged("IsNameUnknown");
            }
        }

        /// <summary>
        /// The getter returns the inverse of IsAddressUnknown. The setter stores the inverse into
        /// IsAddressUnknown, which raises both notifications.
        /// </summary>
        public Boolean IsAddressUnknownChecked
        {
            get
            {
                return !IsAddressUnknown;
            }
            set
            {
                // Example: setting this to true stores false in isAddressUnknown through
                // IsAddressUnknown, whose setter raises both IsAddressUnknown and
                // IsAddressUnknownChecked.
                IsAddressUnknown = !value;
                // A further IsAddressUnknown notification follows, so one assignment here raises
                // that name twice.
                RaisePropertyChanged("IsAddressUnknown");
            }
        }

        public Boolean IsAddressUnknown
        {
            get
            {
                // The single field behind both address-unknown properties.
                return isAddressUnknown;
            }
            set
            {
                isAddressUnknown = value;
                RaisePropertyChanged("IsAddressUnknown");
                // IsAddressUnknownChecked is computed from this field and has no storage of its
                // own. Without this second call, bindings to the inverse would keep showing the
                // old value.
                RaisePropertyChanged("IsAddressUnknownChecked");
            }
        }

        public Boolean IsEnabledState
        {
            get
            {
                return isEnabledState;
            }
            set
            {
                isEnabledState = value;
                RaisePropertyChanged("IsEnabledState");
            }
        }


        public Boolean IsEnabledCounty
        {
            get
            {
                return isEnabledCounty;
            }
            set
            {
                isEnabledCounty = value;
                RaisePropertyChanged("IsEnabledCounty");
            }
        }


        /// <summary>
        /// Backed by isInternatonalAddress, whose spelling differs from the property name. The
        /// notification uses the property name.
        /// </summary>
        public Boolean IsInternationalAddress
        {
            get
            {
                return isInternatonalAddress;
            }
            set
            {
                isInternatonalAddress = value;
                RaisePropertyChanged("IsInternationalAddress");
            }
        }

        /// <summary>
        /// Starts as "State/Zip" from its field initializer.
        /// </summary>
        public string StateZipLabel
        {
            get
            {
                return (stateZipLabel);
            }
            set
            {
                stateZipLabel = value;
                RaisePropertyChanged("StateZipLabel");
            }
        }


        public Boolean IsBloodTypeEnabled
        {
            get
            {
                return isBloodTypeEnabled;
            }
            set
            {
                isBloodTypeEnabled = value;
                RaisePropertyChanged("IsBloodTypeEnabled");
            }
        }
        /// <summary>
        /// These property names put Enabled last, while the fields put it right after "is"
        /// (isEnabledFirstName). The notification string follows the property name.
        /// </summary>
        public Boolean IsFirstNameEnabled
        {
            get
            {
                return isEnabledFirstName;
            }
            set
            {
                isEnabledFirstName = value;
                RaisePropertyChanged("IsFirstNameEnabled");
            }
        }

        public Boolean IsLastNameEnabled
        {
            get
            {
                return isEnabledLastName;
            }
            set
            {
                isEnabledLastName = value;

                RaisePropertyChanged("IsLastNameEnabled");
            }
        }
        public Boolean IsDOBEnabled
        {
            get
            {
                return isEnabledDOB;
            }
            set
            {
                isEnabledDOB = value;
                RaisePropertyChanged("IsDOBEnabled");
            }
        }
        /// <summary>
        /// Backed by isEnabledUnknown, which starts true. It is a separate flag from IsNameUnknown,
        /// and setting one does not change the other.
        /// </summary>
        public Boolean IsUnknownEnabled
        {
            get
            {
                return isEnabledUnknown;
            }
            set
            {
                isEnabledUnknown = value;
                RaisePropertyChanged("IsUnknownEnabled");
            }
        }

        public Boolean IsWeightEnabled
        {
            get
            {
                return isEnabledWeight;
            }
            set
            {
                isEnabledWeight = value;
                RaisePropertyChanged("IsWeightEnabled");
            }
        }

        /// <summary>
        /// Starts false through isCitizenEnabled, unlike the name and DOB enable flags.
        /// </summary>
        public Boolean IsCitizenEnabled
        {
            get
            {
                return isCitizenEnabled;
            }
            set
            {
                isCitizenEnabled = value;
                RaisePropertyChanged("IsCitizenEnabled");
            }
        }

        public Boolean IsRelativeVisible
        {
            get
            {
                return isRelativeVisible;
            }
            set
            {
                isRelativeVisible = value;
                RaisePropertyChanged("IsRelativeVisible");
            }
        }

        public Boolean IsTransferAddressVisible
        {
            get
            {
                return isTransferAddressVisible;
            }
            set
            {
                isTransferAddressVisible = value;
                RaisePropertyChanged("IsTransferAddressVisible");
            }
        }

        public Boolean IsPatientFieldVisible
        {
            get
            {
                return isPatientFieldVisible;
            }
            set
            {
                isPatientFieldVisible = value;
                RaisePropertyChanged("IsPatientFieldVisible");
            }
        }

        /// <summary>
        /// IsSameResidenceChecked, IsSameResidenceEnabled and IsVisibleSameResidence use
        /// independent fields, so setting one does not touch the others.
        /// </summary>
        public Boolean IsSameResidenceChecked
        {
            get
            {
                return isSameResidenceChecked;
            }
            set
            {
                isSameResidenceChecked = value;
                RaisePropertyChanged("IsSameResidenceChecked");
            }
        }

        public Boolean IsSameResidenceEnabled
        {
            get
            {
                return isSameResidenceEnabled;
            }
            set
            {
                isSameResidenceEnabled = value;
                RaisePropertyChanged("IsSameResidenceEnabled");
            }
        }

        /// <summary>
        /// Independent of the same-residence flags above. Checking it changes no other property
        /// here.
        /// </summary>
        public Boolean IsNextInKinChecked
        {
            get
            {
                return isNextInKinChecked;
            }
            set
            {
                isNextInKinChecked = value;
                RaisePropertyChanged("IsNextInKinChecked");
            }
        }

        public Boolean IsVisibleSameResidence
        {
            get
            {
                return isVisibleSameResidence;
            }
            set
            {
                isVisibleSameResidence = value;
                RaisePropertyChanged("IsVisibleSameResidence");
            }
        }

        /// <summary>
        /// IsCitizenship and IsBloodType are separate from IsCitizenEnabled and IsBloodTypeEnabled.
        /// Each pair uses two fields with no link between them.
        /// </summary>
        public Boolean IsCitizenship
        {
            get
            {
                return isCitizenship;
            }
            set
            {
                isCitizenship = value;
                RaisePropertyChanged("IsCitizenship");
            }
        }
        public Boolean IsBloodType
        {
            get
            {
                return isBloodType;
            }
            set
            {
                isBloodType = value;
                RaisePropertyChanged("IsBloodType");
            }
        }
        public Boolean IsDLNumber
        {
            get
            {
                return isDLNumber;
            }
            set
            {
                isDLNumber = value;
                RaisePropertyChanged("IsDLNumber");
            }
        }

        /// <summary>
        /// IsCityDropDownVisible and IsMulticityDropDownVisible are stored independently, so
        /// nothing here prevents both from being true at once.
        /// </summary>
        public Boolean IsCityDropDownVisible
        {
            get
            {
                return isCityDropDownVisible;
            }
            set
            {
                isCityDropDownVisible = value;
                RaisePropertyChanged("IsCityDropDownVisible");
            }
        }
        public Boolean IsMulticityDropDownVisible
        {
            get
            {
                return isMulticityDropDownVisible;
            }
            set
            {
                isMulticityDropDownVisible = value;
                RaisePropertyChanged("IsMulticityDropDownVisible");
            }
        }
        /// <summary>
        /// Starts false because its field has no initializer.
        /// </summary>
        public Boolean IsEnableZipButton
        {
            get
            {
                return isEnableZipButton;
            }
            set
            {
                isEnableZipButton = value;
                RaisePropertyChanged("IsEnableZipButton");
            }
        }
        public Boolean IsTriageColorVisible
        {
            get
            {
                return isTriageColorVisible;
            }
            set
            {
                isTriageColorVisible = value;
                RaisePropertyChanged("IsTriageColorVisible");
            }
        }
        public Boolean IsResidentVisible
        {
            get
            {
                return isResidentVisible;
            }
            set
            {
                isResidentVisible = value;
                RaisePropertyChanged("IsResidentVisible");
            }
        }

        /// <summary>
        /// Holds the city choice as a LookupValue. Within this class it is not tied to
        /// CityCountryLabel or PopupZipSelection.
        /// </summary>
        public LookupValue ComboCity
        {
            get
            {
                return comboCity;
            }
            set
            {
                comboCity = value;
                RaisePropertyChanged("ComboCity");
            }
        }
        #endregion
    }
}
