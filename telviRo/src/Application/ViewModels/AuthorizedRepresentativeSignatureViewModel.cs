using System.Collections.ObjectModel;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the authorized representative section of the standard signatures: the representative's signature, printed name, address and phone, the kind of representative, and why the patient could not sign.
    /// </summary>
    public class AuthorizedRepresentativeSignatureViewModel : ViewModel
    {
        #region Instance Variables
        private ObservableCollection<SignatureTabItem> signatureTab = new ObservableCollection<SignatureTabItem>();
        private SignatureTabItem representativeSignature;
        private ObservableCollection<LookupValue> authorizeOptions;
        private LookupValue selectedAuthorizeOption;
        private string printedName;
        private string address;
        private string phone;
        private string reasonText;
        private string sectionText;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the signature tabs.
        /// </summary>
        public ObservableCollection<SignatureTabItem> SignatureTab
        {
            get { return this.signatureTab; }
        }

        /// <summary>
        /// Gets or sets the representative's signature tab.
        /// </summary>
        public SignatureTabItem RepresentativeSignature
        {
            get { return this.representativeSignature; }
            set
            {
                this.representativeSignature = value;
                this.RaisePropertyChanged("RepresentativeSignature");
            }
        }

        /// <summary>
        /// Gets or sets the kinds of representative.
        /// </summary>
        public ObservableCollection<LookupValue> AuthorizeOptions
        {
            get { return this.authorizeOptions; }
            set
            {
                this.authorizeOptions = value;
                this.RaisePropertyChanged("AuthorizeOptions");
            }
        }

        /// <summary>
        /// Gets or sets the kind of representative chosen.
        /// </summary>
        public LookupValue SelectedAuthorizeOption
        {
            get { return this.selectedAuthorizeOption; }
            set
            {
                this.selectedAuthorizeOption = value;
                this.RaisePropertyChanged("SelectedAuthorizeOption");
            }
        }

        /// <summary>
        /// Gets or sets the representative's printed name.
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
        /// Gets or sets the representative's address.
        /// </summary>
        public string Address
        {
            get { return this.address; }
            set
            {
                this.address = value;
                this.RaisePropertyChanged("Address");
            }
        }

        /// <summary>
        /// Gets or sets the representative's phone.
        /// </summary>
        public string Phone
        {
            get { return this.phone; }
            set
            {
                this.phone = value;
                this.RaisePropertyChanged("Phone");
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
