using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Ink;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the patient section of the standard signatures: the patient's signature tab
    /// and, when the patient signs by mark, the witness's tab with the witness's name, address and
    /// phone.
    /// </summary>
    public class PatientSignatureViewModel : ViewModel
    {
        #region Constants
        /// <summary>
        /// SignatureId (and saved TYPE) of the witness's signature when the patient signs by mark.
        /// </summary>
        private const int MarkSignatureId = 2;
        #endregion

        #region Instance Variables
        private bool isSignatureMark;
        private byte[] signature;
        private string name;
        private string address;
        private string phone;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PatientSignatureViewModel class.
        /// </summary>
        public PatientSignatureViewModel()
        {
            this.SignatureTab = new ObservableCollection<SignatureTabItem>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the text of the section.
        /// </summary>
        public string SectionText { get; set; }

        /// <summary>
        /// Gets the signature tabs: the patient's first, then the witness's while signing by mark.
        /// </summary>
        public ObservableCollection<SignatureTabItem> SignatureTab { get; private set; }

        /// <summary>
        /// Gets or sets the saved witness signature, in ink serialized format; the witness's tab
        /// starts with these strokes.
        /// </summary>
        public byte[] Signature
        {
            get { return this.signature; }
            set
            {
                this.signature = value;
                this.RaisePropertyChanged("Signature");
            }
        }

        /// <summary>
        /// Gets or sets whether the patient signs by mark. The witness's tab is added while it is
        /// set, and taken away when it is cleared.
        /// </summary>
        public bool IsSignatureMark
        {
            get { return this.isSignatureMark; }
            set
            {
                this.isSignatureMark = value;
                var markTab = this.SignatureTab.FirstOrDefault(s => s.SignatureId == MarkSignatureId);
                if (value && markTab == null)
                {
                    this.AddSignatureTab(new SignatureTabItem
                    {
                        Header = "Witness Signature",
                        SignatureId = MarkSignatureId,
                        IsTabItemEnabled = true,
                        Signature = this.GetSavedStrokes()
                    });
                }
                else if (!value && markTab != null)
                {
                    this.SignatureTab.Remove(markTab);
                }

                this.RaisePropertyChanged("IsSignatureMark");
            }
        }

        /// <summary>
        /// Gets or sets the witness's name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the witness's address.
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
        /// Gets or sets the witness's phone.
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

        /// <summary>
        /// The strokes of the saved witness signature, or none.
        /// </summary>
        private StrokeCollection GetSavedStrokes()
        {
            if (this.signature == null || this.signature.Length == 0)
            {
                return new StrokeCollection();
            }

            using (var stream = new MemoryStream(this.signature))
            {
                return new StrokeCollection(stream);
            }
        }
        #endregion
    }
}
