using telviRo.Domain;
using telviRo.Framework;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// This Class will be Default ViewModel for Normal Signature Tabs
    /// </summary>
    public class NonPdfSignatureViewModel : ViewModel
    {
        private ICommand saveFormCommand;
        private ICommand lockFormCommand;
        private ICommand clearFormCommand;
        private ICommand deleteFormCommand;
        /// <summary>
        /// Save form is the only button flag that starts enabled. Clear, delete, lock and save
        /// start false.
        /// </summary>
        private bool isSaveFormEnabled = true;
        /// <summary>
        /// This starts empty rather than null, so the bound text needs no null handling.
        /// </summary>
        private string formText = String.Empty;
        private bool isClearEnabled;
        private bool isDeleteEnabled;
        private bool isLockEnabled;
        private bool isSaveEnabled;
        /// <summary>
        /// This takes the tab whose image is wanted. It is null until assigned, so callers check it
        /// before invoking.
        /// </summary>
        private Func<SignatureTabItem, Byte[]> getImageData;

        /// <summary>
        /// Contructor for the View
        /// </summary>
        public NonPdfSignatureViewModel()
        {
            // Lookups and Tables are created only here and have private setters, so they are never
            // null after construction.
            Lookups = new LookupDynamicList();
            Tables = new TableDynamicList();
            // Bindings hold this instance, and the property raises no notification. Add tabs to
            // this collection rather than replacing it.
            SignatureTab = new ObservableCollection<SignatureTabItem>();
        }

        /// <summary>
        /// Property to store Is Clear Enabled flag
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
        /// Property to store Is Save Enabled flag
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
        /// Property to store Is Delete Enabled flag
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
        /// Property to store Is Lock Enabled flag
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
        /// Property to store IsSaveForm Enabled flag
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
        /// Command for saving
        /// </summary>
        public ICommand SaveFormCommand
        {
            get { return saveFormCommand; }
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
            get { return lockFormCommand; }
            set
            {
                lockFormCommand = value;
                RaisePropertyChanged("LockFormCommand");
            }
        }

        /// <summary>
        /// Command for clear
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
        /// Command for delete
        /// </summary>
        public ICommand DeleteFormCommand
        {
            get { return deleteFormCommand; }
            set
            {
                deleteFormCommand = value;
                RaisePropertyChanged("DeleteFormCommand");
            }
        }

        /// <summary>
        ///  Form Text to be displayed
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
        /// property to hold lookup values
        /// </summary>
        public LookupDynamicList Lookups { get; private set; }

        /// <summary>
        /// property to hold table items
        /// </summary>
        public TableDynamicList Tables { get; private set; }

        /// <summary>
        /// List to store all the added Tabs
        /// </summary>
        public ObservableCollection<SignatureTabItem> SignatureTab { get; set; }

        /// <summary>
        /// To Accessing the DataExtrator method to get image
        /// </summary>
        public Func<SignatureTabItem, Byte[]> GetImageData { get => getImageData; set => getImageData = value; }

        /// <summary>
        /// Method to add SignatureTabItem
        /// </summary>
        /// <param name="signatureTabItem"></param>
        public void AddSignatureTab(SignatureTabItem signatureTabItem)
        {
            // The tab is appended at the end with no duplicate check, so the same item added twice
            // appears twice. Adding through the ObservableCollection notifies the bound tab
            // controls.
            SignatureTab.Add(signatureTabItem);
        }
    }
}
