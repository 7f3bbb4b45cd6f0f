using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the billing page of a chart: the patient's billing details (insurances and payers) with their commands, and the billing fields of the chart.
    /// </summary>
    public class BillingInformationViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<PatientBillingDetails> patientBillingInformation;
        private PatientBillingDetails selectedPatientBillingInformation;
        private bool isNppVisible;
        private bool isPrimaryPayMethodVisible;
        private bool isshownpphistory;
        private ICommand newBillingInformationCommand;
        private ICommand openBillingInformationCommand;
        private ICommand deleteBillingInformationCommand;
        private ICommand mouseDoubleClickCommand;
        private ICommand nppHistoryCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the billing details of the chart.
        /// </summary>
        public ObservableCollection<PatientBillingDetails> PatientBillingInformation
        {
            get { return this.patientBillingInformation; }
            set
            {
                this.patientBillingInformation = value;
                this.RaisePropertyChanged("PatientBillingInformation");
            }
        }

        /// <summary>
        /// Gets or sets the billing detail chosen.
        /// </summary>
        public PatientBillingDetails SelectedPatientBillingInformation
        {
            get { return this.selectedPatientBillingInformation; }
            set
            {
                this.selectedPatientBillingInformation = value;
                this.RaisePropertyChanged("SelectedPatientBillingInformation");
            }
        }

        /// <summary>
        /// Gets or sets whether the NPP list is shown (when it offers more than the blank entry).
        /// </summary>
        public bool IsNppVisible
        {
            get { return this.isNppVisible; }
            set
            {
                this.isNppVisible = value;
                this.RaisePropertyChanged("IsNppVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the primary pay method is shown.
        /// </summary>
        public bool IsPrimaryPayMethodVisible
        {
            get { return this.isPrimaryPayMethodVisible; }
            set
            {
                this.isPrimaryPayMethodVisible = value;
                this.RaisePropertyChanged("IsPrimaryPayMethodVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the NPP history can be shown (the patient has one).
        /// </summary>
        public bool ISShowNPPHistory
        {
            get { return this.isshownpphistory; }
            set
            {
                this.isshownpphistory = value;
                this.RaisePropertyChanged("ISShowNPPHistory");
            }
        }

        /// <summary>
        /// Gets or sets the command that adds a billing detail.
        /// </summary>
        public ICommand NewBillingInformationCommand
        {
            get { return this.newBillingInformationCommand; }
            set { this.newBillingInformationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen billing detail.
        /// </summary>
        public ICommand OpenBillingInformationCommand
        {
            get { return this.openBillingInformationCommand; }
            set { this.openBillingInformationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen billing detail.
        /// </summary>
        public ICommand DeleteBillingInformationCommand
        {
            get { return this.deleteBillingInformationCommand; }
            set { this.deleteBillingInformationCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a billing detail on a double click.
        /// </summary>
        public ICommand MouseDoubleClickCommand
        {
            get { return this.mouseDoubleClickCommand; }
            set { this.mouseDoubleClickCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that shows the NPP history.
        /// </summary>
        public ICommand NppHistoryCommand
        {
            get { return this.nppHistoryCommand; }
            set { this.nppHistoryCommand = value; }
        }
        #endregion
    }
}
