using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the search window that picks values from a lookup (vehicle manufacturers, makes and models, for example): the values found for the text searched, and the values chosen, which the caller saves.
    /// </summary>
    public class SearchViewModel : ViewModel<ISearchView>
    {
        #region Instance Variables
        private ObservableCollection<object> lookupForSearch;
        private IEnumerable<object> selectedLookupItemsForSearch;
        private ObservableCollection<object> lookupToSave;
        private IEnumerable<object> selectedLookupItemsToSave;
        private string filterLookupValue = string.Empty;
        private ICommand searchCommand;
        private ICommand clearCommand;
        private ICommand selectCommand;
        private ICommand deselectCommand;
        private ICommand saveCommand;
        private ICommand cancelCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SearchViewModel class.
        /// </summary>
        /// <param name="view">ISearchView</param>
        public SearchViewModel(ISearchView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the values that can be chosen.
        /// </summary>
        public ObservableCollection<object> LookupForSearch
        {
            get { return this.lookupForSearch; }
            set
            {
                this.lookupForSearch = value;
                this.RaisePropertyChanged("LookupForSearch");
            }
        }

        /// <summary>
        /// Gets or sets the values marked in the search list.
        /// </summary>
        public IEnumerable<object> SelectedLookupItemsForSearch
        {
            get { return this.selectedLookupItemsForSearch; }
            set
            {
                this.selectedLookupItemsForSearch = value;
                this.RaisePropertyChanged("SelectedLookupItemsForSearch");
            }
        }

        /// <summary>
        /// Gets or sets the values chosen.
        /// </summary>
        public ObservableCollection<object> LookupToSave
        {
            get { return this.lookupToSave; }
            set
            {
                this.lookupToSave = value;
                this.RaisePropertyChanged("LookupToSave");
            }
        }

        /// <summary>
        /// Gets or sets the values marked in the chosen list.
        /// </summary>
        public IEnumerable<object> SelectedLookupItemsToSave
        {
            get { return this.selectedLookupItemsToSave; }
            set
            {
                this.selectedLookupItemsToSave = value;
                this.RaisePropertyChanged("SelectedLookupItemsToSave");
            }
        }

        /// <summary>
        /// Gets or sets the text searched.
        /// </summary>
        public string FilterLookupValue
        {
            get { return this.filterLookupValue; }
            set
            {
                this.filterLookupValue = value;
                this.RaisePropertyChanged("FilterLookupValue");
            }
        }

        /// <summary>
        /// Gets or sets the search command.
        /// </summary>
        public ICommand SearchCommand
        {
            get { return this.searchCommand; }
            set { this.searchCommand = value; }
        }

        /// <summary>
        /// Gets or sets the clear command.
        /// </summary>
        public ICommand ClearCommand
        {
            get { return this.clearCommand; }
            set { this.clearCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that chooses the marked values.
        /// </summary>
        public ICommand SelectCommand
        {
            get { return this.selectCommand; }
            set { this.selectCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that takes back the marked chosen values.
        /// </summary>
        public ICommand DeselectCommand
        {
            get { return this.deselectCommand; }
            set { this.deselectCommand = value; }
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
        /// Gets or sets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
            set { this.cancelCommand = value; }
        }
        #endregion
    }
}
