using System;
using telviRo.Framework;
using telviRo.Framework.Services;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Domain;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Used For
    /// MEDICALHISTORYDYSLABPMHAND
    /// HEENTPMHAND
    /// ENTPMH
    /// HEENT CC
    /// </summary>
    public class PMHXMedsAllergySearchViewModel : ViewModel<IPMHXMedsAllergySearchView>
    {        
        /// <summary>
        /// Collection of Lookups to Search
        /// </summary>
        private ObservableCollection<object> lookupForSearch;
       
        /// <summary>
        /// Collection of items to be used for Search
        /// </summary>
        private IEnumerable<object> selectedLookupItemsForSearch;

        /// <summary>
        /// Collection of items displayed after search
        /// </summary>
        private ObservableCollection<object> lookupToSave;  
        /// <summary>
        /// Collection of items to be used to save
        /// </summary>
        private IEnumerable<object> selectedLookupItemsToSave;

        /// <summary>
        /// Visibility Property for treeview control
        /// </summary>
        private bool isVisibleTreeView;

        /// <summary>
        /// Visibility Property for listview control
        /// </summary>
        private bool isVisibleListView;

        /// <summary>
        /// SearchCommand for the Search
        /// </summary>
        private ICommand searchCommand;

        /// <summary>
        /// ClearCommand for the Clear
        /// </summary>
        private ICommand clearCommand;

        /// <summary>
        /// SelectCommand for the Checkbox
        /// </summary>
        private ICommand selectCommand;

        /// <summary>
        /// DeSelectCommand for the Checkbox click removal.
        /// </summary>
        private ICommand deselectCommand;          

        /// <summary>
        /// SaveCommand for the Save
        /// </summary>
        private ICommand saveCommand;

        /// <summary>
        /// CancelCommand for the Cancel
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// Up Command for the Up
        /// </summary>
        private ICommand upCommand;

        /// <summary>
        /// Down Command for the Down
        /// </summary>
        private ICommand downCommand;

        /// <summary>
        /// Add Command for the Add
        /// </summary>
        private ICommand addCommand;

        /// <summary>
        /// Add Button is Enabled
        /// </summary>
        private bool isAddButtonEnabled;

        /// <summary>
        /// Add Button is Visible
        /// </summary>
        private bool isAddButtonVisible;

        /// <summary>
        /// Holds the Id for which search was made.
        /// </summary>
        private string filterLookupValue = string.Empty;        

        /// <summary>
        /// Collection of Lookups tree view for PMHX 
        /// </summary>
        private ObservableCollection<PmhxXmlNode> icd9PMHXNodeCollection;

        /// <summary>
        /// Content For the ICD Button either ICD-9 or ICD-10
        /// </summary>
        private string iCDContent;

        /// <summary>
        /// If ICD-9 is available then only button should be displayed.
        /// </summary>
        private bool isToggleICD9ButtonVisible;
        /// <summary>
        /// Constructor for PMHXMedsAllergySearchViewModel
        /// </summary>
        /// <param name="view"></param>
        public PMHXMedsAllergySearchViewModel(IPMHXMedsAllergySearchView view) : base(view)
        {
        }
        /// <summary>
        /// Gets or sets the Lookupvalues.
        /// </summary>
        public ObservableCollection<object> LookupForSearch
        {
            get
            {
                return lookupForSearch;
            }
            set
            {
                // LookupForSearch is the source list and LookupToSave the result list; they are
                // separate properties and replacing one does not change the other.
                lookupForSearch = value;
                this.RaisePropertyChanged("LookupForSearch");
            }
        }
       
        /// <summary>
        /// Gets or sets items to be used for search.
        /// </summary>
        public IEnumerable<object> SelectedLookupItemsForSearch
        {
            get
            {
                return selectedLookupItemsForSearch;
            }
            set
            {
                // The selected item sets are plain sequences; assign a new sequence to raise the
                // change, since changes to the underlying items raise nothing here.
                selectedLookupItemsForSearch = value;
                this.RaisePropertyChanged("SelectedLookupItemsForSearch");
            }
        }

        /// <summary>
        /// Collection of items after search.
        /// </summary>
        public ObservableCollection<object> LookupToSave
        {
            get
            {
                return lookupToSave;
            }
            set
            {
                lookupToSave = value;
                this.RaisePropertyChanged("LookupToSave");
            }
        }

        /// <summary>
        /// Gets or sets the items to be saved.
        /// </summary>
        public IEnumerable<object> SelectedLookupItemsToSave
        {
            get
            {
                return selectedLookupItemsToSave;
            }
            set
            {
                selectedLookupItemsToSave = value;
                this.RaisePropertyChanged("SelectedLookupItemsToSave");
            }
        }

        /// <summary>
        /// Gets or sets IsVisibleTreeView.
        /// </summary>
        public bool IsVisibleTreeView
        {
            get
            {
                return isVisibleTreeView;
            }
            set
            {
                isVisibleTreeView = value;
                this.RaisePropertyChanged("IsVisibleTreeView");
            }
        }

        /// <summary>
        /// Gets or sets IsVisibleListView.
        /// </summary>
        public bool IsVisibleListView
        {
            get
            {
                return isVisibleListView;
            }
            set
            {
                isVisibleListView = value;
                this.RaisePropertyChanged("IsVisibleListView");
            }
        }

        /// <summary>
        /// Gets or sets the filterlookupvalue.
        /// </summary>
        public string FilterLookupValue
        {
            // Starts as an empty string rather than null, so readers can use it without a null
            // check until null is assigned.
            get { return filterLookupValue; }
            set
            {
                filterLookupValue = value;
                RaisePropertyChanged("FilterLookupValue");
            }
        }

        /// <summary>
        /// Gets or sets the Search Command
        /// </summary>
        public ICommand SearchCommand
        {
            // The command properties raise no change notification, so they must be assigned before
            // the view binds to them.
            get
            {
                return searchCommand;
            }
            set
            {
                searchCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Clear Command
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return clearCommand;
            }
            set
            {
                clearCommand = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the select command
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return selectCommand;
            }
            set
            {
                selectCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the deselectcommand.
        /// </summary>
        public ICommand DeselectCommand
        {
            get
            {
                return deselectCommand;
            }
            set
            {
                deselectCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Save Command
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return saveCommand;
            }
            set
            {
                saveCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Cancel Command
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand;
            }
            set
            {
                cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Up Command
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return upCommand;
            }
            set
            {
                upCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Down Command
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return downCommand;
            }
            set
            {
                downCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Command to Toggle ICD-9 button
        /// </summary>
        public ICommand ToggleICD9ButtonCommand { get; set; }

        /// <summary>
        /// Gets or sets Icd9PMHXNodeCollection
        /// </summary>
        public ObservableCollection<PmhxXmlNode> Icd9PMHXNodeCollection
        {
            get
            {
                return icd9PMHXNodeCollection;
            }
            // Replacing the node collection raises the change so the tree rebinds to the new
            // instance.
            set
            {
                icd9PMHXNodeCollection = value;
                RaisePropertyChanged("Icd9PMHXNodeCollection");
            }
        }

        /// <summary>
        /// Gets or sets the Add Command
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return addCommand;
            }
            set
            {
                addCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the IsAddButtonEnabled
        /// </summary>
        public bool IsAddButtonEnabled
        {
            get
            {
                return isAddButtonEnabled;
            }
            set
            {
                isAddButtonEnabled = value;
                RaisePropertyChanged("IsAddButtonEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the IsAddButtonVisible
        /// </summary>
        public bool IsAddButtonVisible {
            get
            {
                return isAddButtonVisible;
            }
            set
            {
                isAddButtonVisible = value;
                this.RaisePropertyChanged("IsAddButtonVisible");
            }
        }

        /// <summary>
        /// Gets or sets the Content for the ICD Button either ICD-9 or ICD-10
        /// </summary>
        public string ICDContent
        {
            // IsIcd9 and IsIcd10 below are auto-properties with no change notification; bindings
            // see only the value present when they first read it.
            get { return iCDContent; }
            set
            {
                iCDContent = value;
                this.RaisePropertyChanged("ICDContent");
            }
        }

        /// <summary>
        /// Gets or sets if ICD 9 is available or Not.
        /// </summary>
        public bool IsIcd9 { get; set; }

        /// <summary>
        /// Gets or sets if ICD 10 is available or Not.
        /// </summary>
        public bool IsIcd10 { get; set; }

        /// <summary>
        /// Gets or sets if ICD 9 button should be visible or not.
        /// </summary>
        public bool IsToggleICD9ButtonVisible
        {
            get
            {
                return isToggleICD9ButtonVisible;
            }
            set
            {
                isToggleICD9ButtonVisible = value;
                RaisePropertyChanged("IsToggleICD9ButtonVisible");
            }
        }

        /// <summary>
        /// To get whether the search option is StartsWith,EndsWith or Contains
        /// </summary>
        /// <param name="nodeText">node Text to be matched.</param>
        /// <param name="criteria">Search Criteria</param>
        /// <param name="searchText">Search Value to be matched.</param>
        /// <returns></returns>
        public static bool MatchFound(string nodeText, SearchCriteria criteria, string searchText)
        {
            // Both sides are trimmed before comparing, and a null nodeText throws. A criteria
            // value outside the three cases leaves the result false.
            bool found = false;
            switch (criteria)
            {
                case SearchCriteria.StartsWith:
                    // An empty search text matches every node, since any string starts or ends
                    // with the empty string; for example "" matches "ASTHMA" under StartsWith.
                    found = nodeText.Trim().StartsWith(searchText.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase);
                    break;
                case SearchCriteria.EndsWith:
                    found = nodeText.Trim().EndsWith(searchText.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase);
                    break;
                case SearchCriteria.Contains:
                    found = nodeText.Trim().IndexOf(searchText.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0;
                    break;
            }
            return found;
        }

        /// <summary>
        /// To get whether the search option is StartsWith,EndsWith or Contains
        /// </summary>
        /// <param name="searchText">Value to be searched.</param>
        /// <returns></returns>
        public static SearchCriteria SelectedSearchCriteria(string searchText)
        {
            // A null searchText throws here. Upper-casing leaves the '%' marks unchanged, so it
            // does not affect which criteria is chosen.
            searchText = searchText.ToUpper();
            // Text with no '%' at either end falls back to StartsWith: "ASP" and "ASP%" both give
            // StartsWith, "%ASP" gives EndsWith and "%ASP%" gives Contains.
            var searchCriteria = SearchCriteria.StartsWith;
            if (searchText.StartsWith("%"))
            {
                // TrimStart removes every leading '%', so "%%ASP" is treated like "%ASP", and a
                // lone "%" or "%%" leaves empty text that does not end with '%' and so gives
                // EndsWith.
                searchText = searchText.TrimStart('%');
                if (searchText.EndsWith("%"))
                {
                    searchText = searchText.TrimEnd('%');
                    searchCriteria = SearchCriteria.Contains;
                }
                else
                {
                    searchCriteria = SearchCriteria.EndsWith;
                }
            }
            else if (searchText.EndsWith("%"))
            {
                searchText = searchText.TrimEnd('%');
                searchCriteria = SearchCriteria.StartsWith;
            }
            return searchCriteria;
        }

        /// <summary>
        /// operator whether to use in clause or like
        /// </summary>
        public enum SearchCriteria
        {
            /// <summary>
            /// Defines if Search "String%"
            /// </summary>
            StartsWith,
            /// <summary>
            /// Defines if Search "%String"
            /// </summary>
            EndsWith,
            /// <summary>
            /// Defines if Search "%String%"
            /// </summary>
            Contains
        }
    }

}
