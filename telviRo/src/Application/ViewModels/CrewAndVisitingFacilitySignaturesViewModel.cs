using System.Collections.ObjectModel;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the crew and receiving facility section of the standard signatures: the crew member's and the facility representative's signatures, the facility representative's printed name and title, where and when the patient was received, and why the patient could not sign.
    /// </summary>
    public class CrewAndVisitingFacilitySignaturesViewModel : ViewModel
    {
        #region Instance Variables
        private ObservableCollection<SignatureTabItem> signatureTab = new ObservableCollection<SignatureTabItem>();
        private ObservableCollection<LookupValue> crewMembers;
        private LookupValue selectedCrew;
        private string printedName;
        private string title;
        private string receivingFacility;
        private string receivingFacilityTime;
        private string reasonText;
        private string sectionText;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the signature tabs (crew, then receiving facility).
        /// </summary>
        public ObservableCollection<SignatureTabItem> SignatureTab
        {
            get { return this.signatureTab; }
        }

        /// <summary>
        /// Gets or sets the crew members of the chart.
        /// </summary>
        public ObservableCollection<LookupValue> CrewMembers
        {
            get { return this.crewMembers; }
            set
            {
                this.crewMembers = value;
                this.RaisePropertyChanged("CrewMembers");
            }
        }

        /// <summary>
        /// Gets or sets the crew member who signs.
        /// </summary>
        public LookupValue SelectedCrew
        {
            get { return this.selectedCrew; }
            set
            {
                this.selectedCrew = value;
                this.RaisePropertyChanged("SelectedCrew");
            }
        }

        /// <summary>
        /// Gets or sets the facility representative's printed name.
        /// </summary>
        public string PrintedName
        {
            get { return this.printedName; }
            set
            {
                this.printedName = value;
                this.RaisePropertyChanged("PrintedName");
            }
        }

        /// <summary>
        /// Gets or sets the facility representative's title.
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets or sets the receiving location.
        /// </summary>
        public string ReceivingFacility
        {
            get { return this.receivingFacility; }
            set
            {
                this.receivingFacility = value;
                this.RaisePropertyChanged("ReceivingFacility");
            }
        }

        /// <summary>
        /// Gets or sets the time the patient was received.
        /// </summary>
        public string ReceivingFacilityTime
        {
            get { return this.receivingFacilityTime; }
            set
            {
                this.receivingFacilityTime = value;
                this.RaisePropertyChanged("ReceivingFacilityTime");
            }
        }

        /// <summary>
        /// Gets or sets why the patient could not sign.
        /// </summary>
        public string ReasonText
        {
            get { return this.reasonText; }
            set
            {
                this.reasonText = value;
                this.RaisePropertyChanged("ReasonText");
            }
        }

        /// <summary>
        /// Gets or sets the text of the section.
        /// </summary>
        public string SectionText
        {
            get { return this.sectionText; }
            set { this.sectionText = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a signature tab.
        /// </summary>
        /// <param name="signatureTabItem">The tab.</param>
        public void AddSignatureTab(SignatureTabItem signatureTabItem)
        {
            this.SignatureTab.Add(signatureTabItem);
        }
        #endregion
    }
}
