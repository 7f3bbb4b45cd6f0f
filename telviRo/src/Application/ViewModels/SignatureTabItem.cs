using System.Windows.Ink;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A signature tab of a signature form: its header, which signature it holds (SignatureId, the
    /// TYPE its row is saved with), the strokes drawn on it, and whether it can still be signed.
    /// </summary>
    public class SignatureTabItem : Model
    {
        #region Instance Variables
        private string header;
        private int signatureId;
        private bool isTabItemEnabled;
        private bool isTabItemSelected;
        private StrokeCollection signature;
        private bool isTabSignatureChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the header of the tab.
        /// </summary>
        public string Header
        {
            get { return this.header; }
            set
            {
                this.header = value;
                this.RaisePropertyChanged("Header");
            }
        }

        /// <summary>
        /// Gets or sets which signature the tab holds.
        /// </summary>
        public int SignatureId
        {
            get { return this.signatureId; }
            set
            {
                this.signatureId = value;
                this.RaisePropertyChanged("SignatureId");
            }
        }

        /// <summary>
        /// Gets or sets whether the tab can be signed (it cannot once its form is locked).
        /// </summary>
        public bool IsTabItemEnabled
        {
            get { return this.isTabItemEnabled; }
            set
            {
                this.isTabItemEnabled = value;
                this.RaisePropertyChanged("IsTabItemEnabled");
            }
        }

        /// <summary>
        /// Gets or sets whether the tab is the one shown.
        /// </summary>
        public bool IsTabItemSelected
        {
            get { return this.isTabItemSelected; }
            set
            {
                this.isTabItemSelected = value;
                this.RaisePropertyChanged("IsTabItemSelected");
            }
        }

        /// <summary>
        /// Gets or sets the strokes of the signature.
        /// </summary>
        public StrokeCollection Signature
        {
            get { return this.signature; }
            set
            {
                this.signature = value;
                this.RaisePropertyChanged("Signature");
            }
        }

        /// <summary>
        /// Gets or sets whether the signature changed since it was last saved.
        /// </summary>
        public bool IsTabSignatureChanged
        {
            get { return this.isTabSignatureChanged; }
            set
            {
                this.isTabSignatureChanged = value;
                this.RaisePropertyChanged("IsTabSignatureChanged");
            }
        }
        #endregion
    }
}
