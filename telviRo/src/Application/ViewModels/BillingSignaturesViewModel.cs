using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the billing signature tab: whether the patient authorized billing, the source of the signature, and the reason the patient could not sign.
    /// </summary>
    public class BillingSignaturesViewModel : BaseViewModel
    {
        #region Instance Variables
        private ObservableCollection<LookupValue> signatureAuthorization;
        private LookupValue selectedSignatureAuthorization;
        private ObservableCollection<LookupValue> signatureSource;
        private LookupValue selectedSignatureSource;
        private string reasonPT;
        private bool isSourceVisible;
        private bool isReasonVisible;
        private ICommand saveCommand;
        private ICommand clearCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the authorization answers.
        /// </summary>
        public ObservableCollection<LookupValue> SignatureAuthorization
        {
            get { return this.signatureAuthorization; }
            set
            {
                this.signatureAuthorization = value;
                this.RaisePropertyChanged("SignatureAuthorization");
            }
        }

        /// <summary>
        /// Gets or sets the authorization answer chosen.
        /// </summary>
        public LookupValue SelectedSignatureAuthorization
        {
            get { return this.selectedSignatureAuthorization; }
            set
            {
                this.selectedSignatureAuthorization = value;
                this.RaisePropertyChanged("SelectedSignatureAuthorization");
            }
        }

        /// <summary>
        /// Gets or sets the signature sources.
        /// </summary>
        public ObservableCollection<LookupValue> SignatureSource
        {
            get { return this.signatureSource; }
            set
            {
                this.signatureSource = value;
                this.RaisePropertyChanged("SignatureSource");
            }
        }

        /// <summary>
        /// Gets or sets the signature source chosen.
        /// </summary>
        public LookupValue SelectedSignatureSource
        {
            get { return this.selectedSignatureSource; }
            set
            {
                this.selectedSignatureSource = value;
                this.RaisePropertyChanged("SelectedSignatureSource");
            }
        }

        /// <summary>
        /// Gets or sets the reason the patient could not sign.
        /// </summary>
        public string ReasonPT
        {
            get { return this.reasonPT; }
            set
            {
                this.reasonPT = value;
                this.RaisePropertyChanged("ReasonPT");
            }
        }

        /// <summary>
        /// Gets or sets whether the signature source is shown.
        /// </summary>
        public bool IsSourceVisible
        {
            get { return this.isSourceVisible; }
            set
            {
                this.isSourceVisible = value;
                this.RaisePropertyChanged("IsSourceVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the reason is shown.
        /// </summary>
        public bool IsReasonVisible
        {
            get { return this.isReasonVisible; }
            set
            {
                this.isReasonVisible = value;
                this.RaisePropertyChanged("IsReasonVisible");
            }
        }

        /// <summary>
        /// Gets or sets the save command.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
            set { this.saveCommand = value; }
        }

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        public ICommand ClearCommand
        {
            get { return this.clearCommand; }
            set { this.clearCommand = value; }
        }
        #endregion
    }
}
