/*
 * Exposes the toolbox view's bindable state: two commands and a button text, four child tool view
 * models, and four independent page flags.
 */
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    public class ToolboxViewModel : ViewModel<IToolboxView>
    {
        private ICommand openPatientSummaryCommand;
        private ICommand importPatientInformationCommand;
        private string openCommandText;
        private FrequencyLookupViewModel frequencyLookup;
        private MedicalInfusionCalculatorViewModel medicalInfusionCalculator;
        private BroselowToolViewModel broselowTool;
        private MedicalReportViewModel medicalReport;
        private bool frequencyLookupPage;
        private bool medicalReportPage;
        private bool medicalInfusionPage;
        private bool broselowPage;

        /// <summary>
        /// Only hands the view to the base; the commands and child view models stay null until
        /// assigned.
        /// </summary>
        public ToolboxViewModel(IToolboxView view)
            : base(view)
        {
            
        }

        /// <summary>
        /// Both command setters raise no change notification, so replacing a command after the view
        /// has read it is not announced.
        /// </summary>
        public ICommand OpenPatientSummaryCommand
        {
            get { return openPatientSummaryCommand; }
            set { this.openPatientSummaryCommand = value; }
        }

        public ICommand ImportPatientInformationCommand
        {
            get { return this.importPatientInformationCommand; }
            set { this.importPatientInformationCommand = value; }
        }

        /// <summary>
        /// Raises a change on every assignment, so bound text updates when a caller renames the
        /// open command.
        /// </summary>
        public string OpenCommandText
        {
            get
            {
                return this.openCommandText;
            }
            set
            {
                this.openCommandText = value;
                RaisePropertyChanged("OpenCommandText");
            }
        }

        /// <summary>
        /// Each child view model setter raises its own change, so the toolbox can swap a tool
        /// instance while bound; the child is null until assigned.
        /// </summary>
        public FrequencyLookupViewModel FrequencyLookup
        {
            get
            {
                return this.frequencyLookup;
            }
            set
            {
                this.frequencyLookup = value;
                RaisePropertyChanged("FrequencyLookup");
            }
        }

        public MedicalInfusionCalculatorViewModel MedicalInfusionCalculator
        {
            get { return this.medicalInfusionCalculator; }
            set
            {
                this.medicalInfusionCalculator = value;
                RaisePropertyChanged("MedicalInfusionCalculator");
            }
        }

        public BroselowToolViewModel BroselowTool
        {
            get { return this.broselowTool; }
            set
            {
                this.broselowTool = value; RaisePropertyChanged("BroselowTool");
            }
        }

        public MedicalReportViewModel MedicalReport
        {
            get { return this.medicalReport; }
            set
            {
                this.medicalReport = value;
                RaisePropertyChanged("MedicalReport");
            }
        }

        /// <summary>
        /// The four page flags are independent: setting one true does not clear the others, so
        /// showing a single page depends on whoever sets them all.
        /// </summary>
        public bool FrequencyLookupPage
        {
            get
            {
                return this.frequencyLookupPage;
            }
            set
            {
                this.frequencyLookupPage = value;
                RaisePropertyChanged("FrequencyLookupPage");
            }
        }

        public bool MedicalReportPage
        {
            get
            {
                return this.medicalReportPage;
            }
            set
            {
                this.medicalReportPage = value;
                RaisePropertyChanged("MedicalReportPage");
            }
        }

        public bool MedicalInfusionPage
        {
            get
            {
                return this.medicalInfusionPage;
            }
            set
            {
                this.medicalInfusionPage = value;
                RaisePropertyChanged("MedicalInfusionPage");
            }
        }

        public bool BroselowPage
        {
            get
            {
                return this.broselowPage;
            }
            set
            {
                this.broselowPage = value;
                RaisePropertyChanged("BroselowPage");
            }
        }
    }
}
