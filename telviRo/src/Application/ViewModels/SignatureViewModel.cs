
namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the signatures page of a chart: one tab each for the custom forms, the PDF forms, the standard signatures and the billing signature, shown when the service has forms of that kind.
    /// </summary>
    public class SignatureViewModel : BaseViewModel
    {
        #region Instance Variables
        private bool isNonPdfVisible;
        private bool isPdfVisible;
        private bool isStandardVisible;
        private bool isBillingVisible;
        private bool isNonPdfSelected;
        private bool isPdfFormSelected;
        private bool isStandardSignatureSelected;
        private bool isBillingSelected;
        private NonPdfSignatureViewModel nonPdfSignatureViewModel = new NonPdfSignatureViewModel();
        private PdfSignatureViewModel pdfSignatureViewModel = new PdfSignatureViewModel();
        private StandardSignatureViewModel standardSignatureViewModel = new StandardSignatureViewModel();
        private BillingSignaturesViewModel billingSignaturesViewModel = new BillingSignaturesViewModel();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the custom forms tab is shown.
        /// </summary>
        public bool IsNonPdfVisible
        {
            get { return this.isNonPdfVisible; }
            set
            {
                this.isNonPdfVisible = value;
                this.RaisePropertyChanged("IsNonPdfVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the PDF forms tab is shown.
        /// </summary>
        public bool IsPdfVisible
        {
            get { return this.isPdfVisible; }
            set
            {
                this.isPdfVisible = value;
                this.RaisePropertyChanged("IsPdfVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the standard signatures tab is shown.
        /// </summary>
        public bool IsStandardVisible
        {
            get { return this.isStandardVisible; }
            set
            {
                this.isStandardVisible = value;
                this.RaisePropertyChanged("IsStandardVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the billing signature tab is shown.
        /// </summary>
        public bool IsBillingVisible
        {
            get { return this.isBillingVisible; }
            set
            {
                this.isBillingVisible = value;
                this.RaisePropertyChanged("IsBillingVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the custom forms tab is selected.
        /// </summary>
        public bool IsNonPdfSelected
        {
            get { return this.isNonPdfSelected; }
            set
            {
                this.isNonPdfSelected = value;
                this.RaisePropertyChanged("IsNonPdfSelected");
            }
        }

        /// <summary>
        /// Gets or sets whether the PDF forms tab is selected.
        /// </summary>
        public bool IsPdfFormSelected
        {
            get { return this.isPdfFormSelected; }
            set
            {
                this.isPdfFormSelected = value;
                this.RaisePropertyChanged("IsPdfFormSelected");
            }
        }

        /// <summary>
        /// Gets or sets whether the standard signatures tab is selected.
        /// </summary>
        public bool IsStandardSignatureSelected
        {
            get { return this.isStandardSignatureSelected; }
            set
            {
                this.isStandardSignatureSelected = value;
                this.RaisePropertyChanged("IsStandardSignatureSelected");
            }
        }

        /// <summary>
        /// Gets or sets whether the billing signature tab is selected.
        /// </summary>
        public bool IsBillingSelected
        {
            get { return this.isBillingSelected; }
            set
            {
                this.isBillingSelected = value;
                this.RaisePropertyChanged("IsBillingSelected");
            }
        }

        /// <summary>
        /// Gets the view model of the custom forms tab.
        /// </summary>
        public NonPdfSignatureViewModel NonPdfSignatureViewModel
        {
            get { return this.nonPdfSignatureViewModel; }
        }

        /// <summary>
        /// Gets the view model of the PDF forms tab.
        /// </summary>
        public PdfSignatureViewModel PdfSignatureViewModel
        {
            get { return this.pdfSignatureViewModel; }
        }

        /// <summary>
        /// Gets the view model of the standard signatures tab.
        /// </summary>
        public StandardSignatureViewModel StandardSignatureViewModel
        {
            get { return this.standardSignatureViewModel; }
        }

        /// <summary>
        /// Gets the view model of the billing signature tab.
        /// </summary>
        public BillingSignaturesViewModel BillingSignaturesViewModel
        {
            get { return this.billingSignaturesViewModel; }
        }
        #endregion
    }
}
