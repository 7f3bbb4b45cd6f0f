using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the protocols panel of a chart: the protocol categories, the procedures run on the chart (each a chain of protocols), the protocol and category chosen, and the recurring steps whose timers are running.
    /// </summary>
    public class ProtocolControlViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<ProtocolCategoryViewModel> protocolCategories;
        private ObservableCollection<ProtocolProcedureViewModel> procedures;
        private ProtocolProcedureViewModel selectedProcedure;
        private ProtocolCategoryViewModel selectedCategory;
        private ProtocolViewModel selectedProtocol;
        private ObservableCollection<ProtocolViewModel> protocolsPerCategory;
        private ProtocolViewModel selectedProtocolPerCategory;
        private Collection<FilteredLookupValue> allProtocols;
        private ObservableCollection<RecurringProtocolCommandViewModel> recurringCommands;
        private ObservableCollection<RecurringProtocolCommandViewModel> displayRecurringCommands;
        private bool isNeedtoStartProtocolTimer;
        private bool isStopOnChangeCategoryListener;
        private ICommand selectProtocol;
        private ICommand onChangeProtocolOld;
        private ICommand openDocs;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the protocol categories.
        /// </summary>
        public ObservableCollection<ProtocolCategoryViewModel> ProtocolCategories
        {
            get { return this.protocolCategories; }
            set
            {
                this.protocolCategories = value;
                this.RaisePropertyChanged("ProtocolCategories");
            }
        }

        /// <summary>
        /// Gets or sets the procedures run on the chart.
        /// </summary>
        public ObservableCollection<ProtocolProcedureViewModel> Procedures
        {
            get { return this.procedures; }
            set
            {
                this.procedures = value;
                this.RaisePropertyChanged("Procedures");
            }
        }

        /// <summary>
        /// Gets or sets the procedure shown.
        /// </summary>
        public ProtocolProcedureViewModel SelectedProcedure
        {
            get { return this.selectedProcedure; }
            set
            {
                this.selectedProcedure = value;
                this.RaisePropertyChanged("SelectedProcedure");
            }
        }

        /// <summary>
        /// Gets or sets the category chosen.
        /// </summary>
        public ProtocolCategoryViewModel SelectedCategory
        {
            get { return this.selectedCategory; }
            set
            {
                this.selectedCategory = value;
                this.RaisePropertyChanged("SelectedCategory");
            }
        }

        /// <summary>
        /// Gets or sets the protocol shown.
        /// </summary>
        public ProtocolViewModel SelectedProtocol
        {
            get { return this.selectedProtocol; }
            set
            {
                this.selectedProtocol = value;
                this.RaisePropertyChanged("SelectedProtocol");
            }
        }

        /// <summary>
        /// Gets or sets the protocols of the category chosen.
        /// </summary>
        public ObservableCollection<ProtocolViewModel> ProtocolsPerCategory
        {
            get { return this.protocolsPerCategory; }
            set
            {
                this.protocolsPerCategory = value;
                this.RaisePropertyChanged("ProtocolsPerCategory");
            }
        }

        /// <summary>
        /// Gets or sets the protocol chosen among those of the category.
        /// </summary>
        public ProtocolViewModel SelectedProtocolPerCategory
        {
            get { return this.selectedProtocolPerCategory; }
            set
            {
                this.selectedProtocolPerCategory = value;
                this.RaisePropertyChanged("SelectedProtocolPerCategory");
            }
        }

        /// <summary>
        /// Gets or sets the protocols of every category.
        /// </summary>
        public Collection<FilteredLookupValue> AllProtocols
        {
            get { return this.allProtocols; }
            set
            {
                this.allProtocols = value;
                this.RaisePropertyChanged("AllProtocols");
            }
        }

        /// <summary>
        /// Gets or sets the recurring steps that have been done.
        /// </summary>
        public ObservableCollection<RecurringProtocolCommandViewModel> RecurringCommands
        {
            get { return this.recurringCommands; }
            set
            {
                this.recurringCommands = value;
                this.RaisePropertyChanged("RecurringCommands");
            }
        }

        /// <summary>
        /// Gets or sets the recurring steps shown (the four done first).
        /// </summary>
        public ObservableCollection<RecurringProtocolCommandViewModel> DisplayRecurringCommands
        {
            get { return this.displayRecurringCommands; }
            set
            {
                this.displayRecurringCommands = value;
                this.RaisePropertyChanged("DisplayRecurringCommands");
            }
        }

        /// <summary>
        /// Gets or sets whether the chart must run the timer of the recurring steps.
        /// </summary>
        public bool IsNeedtoStartProtocolTimer
        {
            get { return this.isNeedtoStartProtocolTimer; }
            set
            {
                this.isNeedtoStartProtocolTimer = value;
                this.RaisePropertyChanged("IsNeedtoStartProtocolTimer");
            }
        }

        /// <summary>
        /// Gets or sets whether a change of category only shows it (a saved protocol is reopened) rather than starting a procedure.
        /// </summary>
        public bool IsStopOnChangeCategoryListener
        {
            get { return this.isStopOnChangeCategoryListener; }
            set { this.isStopOnChangeCategoryListener = value; }
        }

        /// <summary>
        /// Gets or sets the command that starts a procedure with the protocol chosen.
        /// </summary>
        public ICommand SelectProtocol
        {
            get { return this.selectProtocol; }
            set { this.selectProtocol = value; }
        }

        /// <summary>
        /// Gets or sets the command that reopens a protocol of an earlier procedure.
        /// </summary>
        public ICommand OnChangeProtocolOld
        {
            get { return this.onChangeProtocolOld; }
            set { this.onChangeProtocolOld = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the reference documents.
        /// </summary>
        public ICommand OpenDocs
        {
            get { return this.openDocs; }
            set { this.openDocs = value; }
        }
        #endregion
    }
}
