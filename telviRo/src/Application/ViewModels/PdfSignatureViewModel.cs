using telviRo.Domain;
using telviRo.Framework;
using System;
using System.Windows.Ink;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// This Class will be Default ViewModel for Pdf Signature Tabs
    /// </summary>
    public class PdfSignatureViewModel : ViewModel
    {
        private ICommand saveFormCommand;
        private ICommand lockFormCommand;
        private ICommand clearFormCommand;
        private ICommand deleteFormCommand;
        private bool isPdfSelected;
        private bool isPdfEnabled;
        private bool isClearEnabled;
        private bool isDeleteEnabled;
        private bool isLockEnabled;
        private bool isSaveEnabled;
        private bool isPDFSignatureChanged;
        /// <summary>
        /// Save form is the only button flag that starts enabled. Clear, delete, lock and save
        /// start false until state changes them.
        /// </summary>
        private bool isSaveFormEnabled = true;
        /// <summary>
        /// This starts as an empty string rather than null, so the bound text shows nothing without
        /// null handling.
        /// </summary>
        private string formText = String.Empty;
        private StrokeCollection pdfSignature;
        /// <summary>
        /// This is supplied by the owner and is null until assigned, so callers check it before
        /// invoking.
        /// </summary>
        private Func<Byte[]> getImageData;
        private Byte[] formImage;

        /// <summary>
        /// To Accessing the DataExtrator method to get image
        /// </summary>
        public Func<Byte[]> GetImageData { get => getImageData; set => getImageData = value; }

        /// <summary>
        /// Property to hold Form 
        /// </summary>
        public Byte[] FormImage
        {
            get
            { return formImage; }
            set
            {
                formImage = value;
                RaisePropertyChanged("FormImage");
            }
        }

        /// <summary>
        /// Command for saving
        /// </summary>
        public ICommand SaveFormCommand
        {
            get
            {
                return saveFormCommand;
            }
            set
            {
                saveFormCommand = value;
                RaisePropertyChanged("SaveFormCommand");
            }
        }

        /// <summary>
        /// Command for locking
        /// </summary>
        public ICommand LockFormCommand
        {
            get
            {
                return lockFormCommand;
            }
            set
            {
                lockFormCommand = value;
                RaisePropertyChanged("LockFormCommand");
            }
        }

        /// <summary>
        /// Command for clearing
        /// </summary>
        public ICommand ClearFormCommand
        {
            get
            {
                return clearFormCommand;
            }
            set
            {
                clearFormCommand = value;
                RaisePropertyChanged("ClearFormCommand");
            }
        }

        /// <summary>
        /// Command for deleting
        /// </summary>
        public ICommand DeleteFormCommand
        {
            get
            {
                return deleteFormCommand;
            }
            set
            {
                deleteFormCommand = value;
                RaisePropertyChanged("DeleteFormCommand");
            }
        }

        /// <summary>
        /// PdfSignature Enabled flag
        /// </summary>
        public bool IsPdfSelected
        {
            get
            {
                return this.isPdfSelected;
            }
            // The stroke handler reads this value whenever strokes change. This setter raises no
            // notification and does not re-evaluate the Clear and Lock flags, so set it before
            // strokes are drawn or restored.
            set
            {
                this.isPdfSelected = value;

            }
        }

        /// <summary>
        /// Property to store Is PdfEnabled flag
        /// </summary>
        public bool IsPdfEnabled
        {
            get
            {
                return this.isPdfEnabled;
            }
            set
            {
                this.isPdfEnabled = value;
                RaisePropertyChanged("IsPdfEnabled");
            }
        }

        /// <summary>
        /// Is Clear Enabled flag
        /// </summary>
        public bool IsClearEnabled
        {
            get
            {
                return this.isClearEnabled;
            }
            set
            {
                this.isClearEnabled = value;
                RaisePropertyChanged("IsClearEnabled");
            }
        }

        /// <summary>
        /// Is Delete Enabled flag
        /// </summary>
        public bool IsDeleteEnabled
        {
            get
            {
                return this.isDeleteEnabled;
            }
            set
            {
                this.isDeleteEnabled = value;
                RaisePropertyChanged("IsDeleteEnabled");
            }
        }

        /// <summary>
        /// Is Lock Enabled flag
        /// </summary>
        public bool IsLockEnabled
        {
            get
            {
                return isLockEnabled;
            }
            set
            {
                isLockEnabled = value;
                RaisePropertyChanged("IsLockEnabled");
            }
        }

        /// <summary>
        /// Is SaveForm Enabled flag
        /// </summary>
        public bool IsSaveFormEnabled
        {
            get
            {
                return isSaveFormEnabled;
            }
            set
            {
                isSaveFormEnabled = value;
                RaisePropertyChanged("IsSaveFormEnabled");
            }
        }

        /// <summary>
        /// IsSave Enabled flag
        /// </summary>
        public bool IsSaveEnabled
        {
            get
            {
                return isSaveEnabled;
            }
            set
            {
                isSaveEnabled = value;
                RaisePropertyChanged("IsSaveEnabled");
            }
        }

        /// <summary>
        /// IsPdf Signature Changed flag
        /// </summary>
        public bool IsPdfSignatureChanged
        {
            get
            {
                return isPDFSignatureChanged;
            }
            set
            {
                isPDFSignatureChanged = value;
                RaisePropertyChanged("IsPdfSignatureChanged");
            }
        }

        /// <summary>
        /// Pdf Signature Strokes to store and bind to the UI
        /// </summary>
        public StrokeCollection PdfSignature
        {
            get
            {
                return pdfSignature;
            }
            set
            {
                // The value must not be null, because the next lines dereference it. The handler
                // reads the pdfSignature field when it runs, not the collection it was attached
                // to.
                pdfSignature = value;
                pdfSignature.StrokesChanged -=
                    (a, b) => SetClearLockEnabled(pdfSignature.Count, isPdfSelected, isPdfEnabled, ref isPDFSignatureChanged);
                pdfSignature.StrokesChanged +=
                    (a, b) => SetClearLockEnabled(pdfSignature.Count, isPdfSelected, isPdfEnabled, ref isPDFSignatureChanged);
                RaisePropertyChanged("PdfSignature");
            }
        }

        /// <summary>
        /// Form text Is to be viewd in the UI
        /// </summary>
        public String FormText
        {
            get
            { return formText; }
            set
            {
                formText = value;
                RaisePropertyChanged("FormText");
            }
        }

        /// <summary>
        /// PdfSignatureRowId to store row id
        /// </summary>
        public decimal? PdfSignatureRowId { get; set; }

        /// <summary>
        /// Contructor for the View
        /// </summary>
        public PdfSignatureViewModel()
        {
            // Lookups and Tables have private setters and are created only here, so they are never
            // null after construction.
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
            // The default collection gets the same handler that the setter attaches, so strokes
            // drawn before any replacement still drive the Clear and Lock flags.
            pdfSignature = new StrokeCollection();
            pdfSignature.StrokesChanged += (a, b) =>
                SetClearLockEnabled(pdfSignature.Count, isPdfSelected, isPdfEnabled, ref isPDFSignatureChanged);
        }

        /// <summary>
        /// Property to hold lookup values
        /// </summary>
        public LookupDynamicList Lookups { get; private set; }

        /// <summary>
        /// Property to hold table items
        /// </summary>
        public TableDynamicList Tables { get; private set; }

        /// <summary>
        /// Method is used to set Clear and Lock Enabled
        /// </summary>
        /// <param name="strokesCount">Stroke Count</param>
        /// <param name="isSelectedTab">Is Tab selected</param>
        /// <param name="isEnabled">Is Enable</param>
        /// <param name="isStrokesChanged">Is Changed</param>
        private void SetClearLockEnabled(int strokesCount, bool isSelectedTab, bool isEnabled, ref bool isStrokesChanged)
        {
            // Clear and Lock are enabled only when there is at least one stroke, the tab is
            // selected and signing is enabled. For example, three strokes on a selected, enabled
            // tab enable both, while zero strokes disable both. The single & on bools evaluates
            // every operand but gives the same result as &&.
            if (strokesCount > 0 & isSelectedTab & isEnabled)
            {
                IsClearEnabled = true;
                IsLockEnabled = true;
            }
            else
            {
                IsClearEnabled = false;
                IsLockEnabled = false;
            }
            // This is set on every stroke change, including a removal that empties the collection,
            // so it means the signature was touched, not that strokes exist. It is written through
            // ref to the backing field, so no IsPdfSignatureChanged notification is raised.
            isStrokesChanged = true;
        }
    }
}
