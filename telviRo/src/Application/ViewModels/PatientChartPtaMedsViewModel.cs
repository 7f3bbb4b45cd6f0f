using telviRo.Application.Views.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Defines properties namely controls, tables, lookups to cache PTA Meds
    /// </summary>
    public class PatientChartPtaMedsViewModel : BaseViewModel<IPatientChartMedsView>
    {
        /// <summary>
        /// The Save, Cancel, Search, Toggle and Drip commands raise no change notification, so they
        /// must be set before the view binds.
        /// </summary>
        private ICommand saveCommand;
        private ICommand cancelCommand;
        private ICommand searchCommand;
        /// <summary>
        /// Both route labels notify on change, so their text can be switched while the form is
        /// open, for example when a toggle flips.
        /// </summary>
        private string iVRouteLabel;
        private string iVRouteToggleLabel;
        /// <summary>
        /// IsCheckedYes and IsCheckedNo are independent flags. Nothing in this class keeps them
        /// mutually exclusive, so callers set both when the choice changes.
        /// </summary>
        private bool isCheckedYes;
        private bool isCheckedNo;
        private bool isPerformedBy;
        private bool isDoseUnit;
        private bool isOutcome;
        /// <summary>
        /// The saved and current lists hold object, while the search results are typed Meds.
        /// Readers of the saved lists must cast each element.
        /// </summary>
        private ObservableCollection<object> medsIVSavedDetails;
        ICommand toggleCommand;
        ICommand dripCommand;
        private ObservableCollection<Meds> medsIVSearchDetails;
        private ObservableCollection<object> medsIVDetails;
        private string medsIVText;
        /// <summary>
        /// Save command property
        /// </summary>
        public ICommand SaveCommand
        {
            get { return saveCommand; }
            set
            {
                saveCommand = value;
            }
        }

        /// <summary>
        /// Cancel Command property
        /// </summary>
        public ICommand CancelCommand
        {
            get { return cancelCommand; }
            set
            {
                cancelCommand = value;
            }
        }

        /// <summary>
        /// Search command property
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return searchCommand;
            }
            set
            {
                searchCommand = value;
            }
        }

        /// <summary>
        /// command for toggle button IVY and IVN
        /// </summary>
        public ICommand ToggleCommand { get => toggleCommand; set => toggleCommand = value; }

        /// <summary>
        /// command for toggle button Bolus and Drip
        /// </summary>
        public ICommand DripCommand { get => dripCommand; set => dripCommand = value; }

        /// <summary>
        /// label property for route
        /// </summary>
        public string IVRouteLabel
        {
            get
            {
                return iVRouteLabel;
            }
            set
            {
                iVRouteLabel = value;
                RaisePropertyChanged("IVRouteLabel");
            }
        }

        /// <summary>
        /// label property for BOlus and Drip
        /// </summary>
        public string IVRouteToggleLabel { get => iVRouteToggleLabel; set { iVRouteToggleLabel = value; RaisePropertyChanged("IVRouteToggleLabel"); } }

        /// <summary>
        /// ObservableCollection property to store Med details
        /// Defined as property since the details is to be viewed/modifed later
        /// </summary>
        public ObservableCollection<Meds> MedsIVSearchDetails { get => medsIVSearchDetails; set { medsIVSearchDetails = value; RaisePropertyChanged("MedsIVSearchDetails"); } }

        /// <summary>
        /// property collection for meds added
        /// </summary>
        public ObservableCollection<object> MedsIVSavedDetails { get => medsIVSavedDetails; set { medsIVSavedDetails = value; RaisePropertyChanged("MedsIVSavedDetails"); } }

        /// <summary>
        /// property collection for meds added updated
        /// </summary>
        public ObservableCollection<object> MedsIVDetails { get => medsIVDetails; set { medsIVDetails = value; RaisePropertyChanged("MedsIVDetails"); } }
        public string MedsIVText
        {
            get
            {
                return medsIVText;
            }
            set
            {
                medsIVText = value;
                RaisePropertyChanged("MedsIVText");
            }
        }

        /// <summary>
        /// bolus visible or not
        /// </summary>
        public bool IsCheckedYes
        {
            get { return isCheckedYes; }
            set
            {
                isCheckedYes = value;
                RaisePropertyChanged("IsCheckedYes");
            }
        }

        /// <summary>
        /// drip visible or not
        /// </summary>
        public bool IsCheckedNo
        {
            get { return isCheckedNo; }
            set
            {
                isCheckedNo = value;
                RaisePropertyChanged("IsCheckedNo");
            }
        }

        /// <summary>
        /// performed visible or not
        /// </summary>
        public bool IsPerformedBy 
        { 
            get { return isPerformedBy; } 
            set 
            {
                isPerformedBy = value;
                RaisePropertyChanged("IsPerformedBy");
            } 
        }

        
        /// <summary>
        /// Dose Unit visible or not
        /// </summary>
        public bool IsDoseUnit
        {
            get { return isDoseUnit; }
            set
            {
                isDoseUnit = value;
                RaisePropertyChanged("IsDoseUnit");
            }
        }

        /// <summary>
        /// Outcome visible or not
        /// </summary>
        public bool IsOutcome
        {
            get { return isOutcome; }
            set
            {
                isOutcome = value;
                RaisePropertyChanged("IsOutcome");
            }
        }

        private LookupDynamicList lookups;
        private TableDynamicList tables;
        private ControlDynamicList controls;
        /// <summary>
        /// Contructor to create views
        /// </summary>
        /// <param name="view"></param>
        public PatientChartPtaMedsViewModel(IPatientChartMedsView view)
            : base(view)
        {
            // The three lists are created once here and exposed through getters only. They are
            // never null after construction and are never reassigned, so callers fill them in
            // place.
            lookups = new LookupDynamicList();
            tables = new TableDynamicList();
            controls = new ControlDynamicList();
        }

        /// <summary>
        /// Property to hold lookup values
        /// </summary>
        public LookupDynamicList Lookups { get { return lookups; } }

        /// <summary>
        /// Property to hold table items
        /// </summary>
        public TableDynamicList Tables { get { return tables; } }

        /// <summary>
        /// Property to hold Iv controls
        /// </summary>
        public ControlDynamicList Controls { get { return controls; } }

    }
}
