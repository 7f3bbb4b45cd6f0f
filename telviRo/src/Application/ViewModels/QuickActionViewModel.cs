using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the quick actions window of a chart: the action group chosen and its buttons, and the patient fields (age, gender, complaint, receiving hospital and its expected arrival) shown beside them.
    /// </summary>
    public class QuickActionViewModel : BaseViewModel<IQuickActionView>
    {
        #region Instance Variables
        private ObservableCollection<object> quickActions;
        private LookupValue selectedAction;
        private ObservableCollection<QuickActionButton> actionButtons;
        private ActivityLogViewModel activityLogView;
        private int age;
        private string ageType;
        private string gender;
        private string cc;
        private int recId;
        private DateTime eta;
        private string modelETE;
        private ICommand showVitalsActivityCommand;
        private ICommand uploadCommand;
        private LookupDynamicList lookups = new LookupDynamicList();
        private TableDynamicList tablesNew = new TableDynamicList();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the QuickActionViewModel class.
        /// </summary>
        /// <param name="view">IQuickActionView</param>
        public QuickActionViewModel(IQuickActionView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the action groups.
        /// </summary>
        public ObservableCollection<object> QuickActions
        {
            get { return this.quickActions; }
            set
            {
                this.quickActions = value;
                this.RaisePropertyChanged("QuickActions");
            }
        }

        /// <summary>
        /// Gets or sets the action group chosen.
        /// </summary>
        public LookupValue SelectedAction
        {
            get { return this.selectedAction; }
            set
            {
                this.selectedAction = value;
                this.RaisePropertyChanged("SelectedAction");
            }
        }

        /// <summary>
        /// Gets or sets the buttons of the chosen group.
        /// </summary>
        public ObservableCollection<QuickActionButton> ActionButtons
        {
            get { return this.actionButtons; }
            set
            {
                this.actionButtons = value;
                this.RaisePropertyChanged("ActionButtons");
            }
        }

        /// <summary>
        /// Gets or sets the activity log shown beside the buttons, if any.
        /// </summary>
        public ActivityLogViewModel ActivityLogView
        {
            get { return this.activityLogView; }
            set
            {
                this.activityLogView = value;
                this.RaisePropertyChanged("ActivityLogView");
            }
        }

        /// <summary>
        /// Gets or sets the age of the patient, as last saved.
        /// </summary>
        public int Age
        {
            get { return this.age; }
            set
            {
                this.age = value;
                this.RaisePropertyChanged("Age");
            }
        }

        /// <summary>
        /// Gets or sets the age unit of the patient, as last saved.
        /// </summary>
        public string AgeType
        {
            get { return this.ageType; }
            set
            {
                this.ageType = value;
                this.RaisePropertyChanged("AgeType");
            }
        }

        /// <summary>
        /// Gets or sets the gender of the patient, as last saved.
        /// </summary>
        public string Gender
        {
            get { return this.gender; }
            set
            {
                this.gender = value;
                this.RaisePropertyChanged("Gender");
            }
        }

        /// <summary>
        /// Gets or sets the chief complaint, as last saved.
        /// </summary>
        public string CC
        {
            get { return this.cc; }
            set
            {
                this.cc = value;
                this.RaisePropertyChanged("CC");
            }
        }

        /// <summary>
        /// Gets or sets the receiving hospital, as last saved.
        /// </summary>
        public int REC_ID
        {
            get { return this.recId; }
            set
            {
                this.recId = value;
                this.RaisePropertyChanged("REC_ID");
            }
        }

        /// <summary>
        /// Gets or sets the expected arrival at the receiving hospital, as last saved.
        /// </summary>
        public DateTime ETA
        {
            get { return this.eta; }
            set
            {
                this.eta = value;
                this.RaisePropertyChanged("ETA");
            }
        }

        /// <summary>
        /// Gets or sets the time left until the expected arrival, as hours:minutes.
        /// </summary>
        public string ModelETE
        {
            get { return this.modelETE; }
            set
            {
                this.modelETE = value;
                this.RaisePropertyChanged("ModelETE");
            }
        }

        /// <summary>
        /// Gets or sets the command that opens the vitals window.
        /// </summary>
        public ICommand ShowVitalsActivityCommand
        {
            get { return this.showVitalsActivityCommand; }
            set { this.showVitalsActivityCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that uploads the chart in part.
        /// </summary>
        public ICommand UploadCommand
        {
            get { return this.uploadCommand; }
            set { this.uploadCommand = value; }
        }
        #endregion

        #region Dynamic Lists
        /// <summary>
        /// Gets the lookups of the patient fields (gender, age type, receiving hospital), set by key.
        /// </summary>
        public LookupDynamicList Lookups
        {
            get { return this.lookups; }
        }

        /// <summary>
        /// Gets the patient rows (PT_MAIN, PR_MAIN, HOSPSTATUS_PR_DETAILS) the patient fields bind
        /// to, set by key.
        /// </summary>
        public TableDynamicList TablesNew
        {
            get { return this.tablesNew; }
        }
        #endregion
    }
}
