using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the chief complaint and history of present illness page of a chart: the other complaints with their commands, the length allowed for the complaint, and which of the page's fields the service shows.
    /// </summary>
    public class CCSCHPIViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<CCSCHPIComplaint> collectionOtherComplaint;
        private CCSCHPIComplaint selectedOtherComplaintDetail;
        private IEnumerable<object> selectedOtherComplaintEnumerable;
        private int complaintLength;
        private bool isvisibledurationofcomplaint;
        private bool isvisiblealsassessment;
        private bool isvisibleruleout;
        private bool isvisibleinstructionsaspernemsis3;
        private bool isvisibleinstructiongiven;
        private bool isvisibleseccomplaint;
        private bool isvisibleothercomplaint;
        private bool isvisibleanatomiclocation;
        private string vehicalMfgText;
        private string vehicalMakeText;
        private string vehicalModelText;
        private ICommand newOtherComplaintCommand;
        private ICommand openOtherComplaintCommand;
        private ICommand deleteOtherComplaintCommand;
        private ICommand mouseDoubleClickOtherComplaintCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the other complaints.
        /// </summary>
        public ObservableCollection<CCSCHPIComplaint> CollectionOtherComplaint
        {
            get { return this.collectionOtherComplaint; }
            set
            {
                this.collectionOtherComplaint = value;
                this.RaisePropertyChanged("CollectionOtherComplaint");
            }
        }

        /// <summary>
        /// Gets or sets the complaint chosen.
        /// </summary>
        public CCSCHPIComplaint SelectedOtherComplaintDetail
        {
            get { return this.selectedOtherComplaintDetail; }
            set
            {
                this.selectedOtherComplaintDetail = value;
                this.RaisePropertyChanged("SelectedOtherComplaintDetail");
            }
        }

        /// <summary>
        /// Gets or sets the complaints marked.
        /// </summary>
        public IEnumerable<object> SelectedOtherComplaintEnumerable
        {
            get { return this.selectedOtherComplaintEnumerable; }
            set
            {
                this.selectedOtherComplaintEnumerable = value;
                this.RaisePropertyChanged("SelectedOtherComplaintEnumerable");
            }
        }

        /// <summary>
        /// Gets or sets the length allowed for the complaint (50 under NEMSIS final, else 255).
        /// </summary>
        public int ComplaintLength
        {
            get { return this.complaintLength; }
            set
            {
                this.complaintLength = value;
                this.RaisePropertyChanged("ComplaintLength");
            }
        }

        /// <summary>
        /// Gets or sets whether the duration of the complaint is shown.
        /// </summary>
        public bool ISVISIBLEDURATIONOFCOMPLAINT
        {
            get { return this.isvisibledurationofcomplaint; }
            set
            {
                this.isvisibledurationofcomplaint = value;
                this.RaisePropertyChanged("ISVISIBLEDURATIONOFCOMPLAINT");
            }
        }

        /// <summary>
        /// Gets or sets whether the ALS assessment is shown.
        /// </summary>
        public bool ISVISIBLEALSASSESSMENT
        {
            get { return this.isvisiblealsassessment; }
            set
            {
                this.isvisiblealsassessment = value;
                this.RaisePropertyChanged("ISVISIBLEALSASSESSMENT");
            }
        }

        /// <summary>
        /// Gets or sets whether the rule out field is shown.
        /// </summary>
        public bool ISVISIBLERULEOUT
        {
            get { return this.isvisibleruleout; }
            set
            {
                this.isvisibleruleout = value;
                this.RaisePropertyChanged("ISVISIBLERULEOUT");
            }
        }

        /// <summary>
        /// Gets or sets whether the instructions are those of NEMSIS 3.
        /// </summary>
        public bool ISVISIBLEINSTRUCTIONSASPERNEMSIS3
        {
            get { return this.isvisibleinstructionsaspernemsis3; }
            set
            {
                this.isvisibleinstructionsaspernemsis3 = value;
                this.RaisePropertyChanged("ISVISIBLEINSTRUCTIONSASPERNEMSIS3");
            }
        }

        /// <summary>
        /// Gets or sets whether the instructions given are shown.
        /// </summary>
        public bool ISVISIBLEINSTRUCTIONGIVEN
        {
            get { return this.isvisibleinstructiongiven; }
            set
            {
                this.isvisibleinstructiongiven = value;
                this.RaisePropertyChanged("ISVISIBLEINSTRUCTIONGIVEN");
            }
        }

        /// <summary>
        /// Gets or sets whether the secondary complaint is shown.
        /// </summary>
        public bool ISVISIBLESECCOMPLAINT
        {
            get { return this.isvisibleseccomplaint; }
            set
            {
                this.isvisibleseccomplaint = value;
                this.RaisePropertyChanged("ISVISIBLESECCOMPLAINT");
            }
        }

        /// <summary>
        /// Gets or sets whether the other complaints are shown.
        /// </summary>
        public bool ISVISIBLEOTHERCOMPLAINT
        {
            get { return this.isvisibleothercomplaint; }
            set
            {
                this.isvisibleothercomplaint = value;
                this.RaisePropertyChanged("ISVISIBLEOTHERCOMPLAINT");
            }
        }

        /// <summary>
        /// Gets or sets whether the anatomic location is shown.
        /// </summary>
        public bool ISVisibleAnatomicLocation
        {
            get { return this.isvisibleanatomiclocation; }
            set
            {
                this.isvisibleanatomiclocation = value;
                this.RaisePropertyChanged("ISVisibleAnatomicLocation");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle manufacturers chosen, joined with commas.
        /// </summary>
        public string VehicalMfgText
        {
            get { return this.vehicalMfgText; }
            set
            {
                this.vehicalMfgText = value;
                this.RaisePropertyChanged("VehicalMfgText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle makes chosen, joined with commas.
        /// </summary>
        public string VehicalMakeText
        {
            get { return this.vehicalMakeText; }
            set
            {
                this.vehicalMakeText = value;
                this.RaisePropertyChanged("VehicalMakeText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle models chosen, joined with commas.
        /// </summary>
        public string VehicalModelText
        {
            get { return this.vehicalModelText; }
            set
            {
                this.vehicalModelText = value;
                this.RaisePropertyChanged("VehicalModelText");
            }
        }

        /// <summary>
        /// Gets or sets the command that adds a complaint.
        /// </summary>
        public ICommand NewOtherComplaintCommand
        {
            get { return this.newOtherComplaintCommand; }
            set { this.newOtherComplaintCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens the chosen complaint.
        /// </summary>
        public ICommand OpenOtherComplaintCommand
        {
            get { return this.openOtherComplaintCommand; }
            set { this.openOtherComplaintCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that deletes the chosen complaint.
        /// </summary>
        public ICommand DeleteOtherComplaintCommand
        {
            get { return this.deleteOtherComplaintCommand; }
            set { this.deleteOtherComplaintCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that opens a complaint on a double click.
        /// </summary>
        public ICommand MouseDoubleClickOtherComplaintCommand
        {
            get { return this.mouseDoubleClickOtherComplaintCommand; }
            set { this.mouseDoubleClickOtherComplaintCommand = value; }
        }
        #endregion
    }
}
