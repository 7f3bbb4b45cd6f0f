namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// Search popup over a lookup list: the user filters the list by text and moves entries into
    /// the list to save. The caller's lookupToSave is edited in place and kept when the dialog
    /// returns true.
    /// </summary>
    public class SearchController : Controller
    {
        #region Variables

        private SearchViewModel model;
        private ObservableCollection<object> lookupForSearch;
        private ObservableCollection<object> lookupToSave;
        private IMessageBoxService messageBoxService;
        private ICollectionView filterLookupValueForSearch;
        private bool isRecordModified;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SearchController class.
        /// </summary>
        /// <param name="model">The search view model.</param>
        /// <param name="lookupForSearch">The lookup values to search.</param>
        /// <param name="lookupToSave">The chosen values.</param>
        /// <param name="messageBoxService">The message box service.</param>
        public SearchController(SearchViewModel model, ObservableCollection<object> lookupForSearch, ObservableCollection<object> lookupToSave, IMessageBoxService messageBoxService)
        {
            this.model = model;
            this.lookupForSearch = lookupForSearch;
            this.lookupToSave = lookupToSave;
            this.messageBoxService = messageBoxService;
            this.AttachModel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the search window.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="displayTitle">The window title.</param>
        /// <returns>true when the chosen values are to be saved.</returns>
        public bool? ShowWindow(IView parentWindow, string displayTitle)
        {
            this.model.DisplayTitle = displayTitle;
            this.model.LookupForSearch = this.lookupForSearch;
            this.model.LookupToSave = this.lookupToSave;
            return this.model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Sets the commands and the filter of the search list.
        /// </summary>
        private void AttachModel()
        {
            this.model.FilterLookupValue = string.Empty;
            this.model.SearchCommand = new RelayCommand<SearchViewModel>(o => this.filterLookupValueForSearch.Refresh());
            this.model.ClearCommand = new RelayCommand<SearchViewModel>(o => this.ClearCommand());
            this.model.SelectCommand = new RelayCommand<SearchViewModel>(o => this.SelectCommand(), o => this.model.SelectedLookupItemsForSearch != null && this.model.SelectedLookupItemsForSearch.Count() > 0);
            this.model.DeselectCommand = new RelayCommand<SearchViewModel>(o => this.DeselectCommand(), o => this.model.SelectedLookupItemsToSave != null && this.model.SelectedLookupItemsToSave.Count() > 0);
            this.model.SaveCommand = new RelayCommand<SearchViewModel>(o => this.model.SetDialogResult(true));
            this.model.CancelCommand = new RelayCommand<SearchViewModel>(o => this.CancelCommand());
            AddWeakEventListener(this.model, (s, e) => this.filterLookupValueForSearch.Refresh(), "FilterLookupValue");

            // An entry is listed when it is not chosen yet and its display holds the search text,
            // in any case.
            this.filterLookupValueForSearch = CollectionViewSource.GetDefaultView(this.lookupForSearch);
            this.filterLookupValueForSearch.Filter = o =>
            {
                var lookup = o as LookupValue;
                bool isChosen = this.lookupToSave.Cast<LookupValue>().Any(s => s.Value.ToSafeString() == lookup.Value.ToSafeString() && s.Display == lookup.Display);
                string searchText = this.model.FilterLookupValue.ToSafeString().Trim();
                return !isChosen && (searchText.Length == 0 || lookup.Display.ToSafeString().IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0);
            };
        }

        /// <summary>
        /// Clears the search text.
        /// </summary>
        private void ClearCommand()
        {
            this.model.FilterLookupValue = string.Empty;
            this.filterLookupValueForSearch.Refresh();
        }

        /// <summary>
        /// Moves the selected search entries to the chosen list.
        /// </summary>
        private void SelectCommand()
        {
            this.isRecordModified = true;
            this.model.SelectedLookupItemsForSearch.ToList().ForEach(s => this.lookupToSave.Add(s));
            this.model.SelectedLookupItemsForSearch = null;
            this.filterLookupValueForSearch.Refresh();
        }

        /// <summary>
        /// Moves the selected chosen entries back to the search list.
        /// </summary>
        private void DeselectCommand()
        {
            this.isRecordModified = true;
            this.model.SelectedLookupItemsToSave.ToList().ForEach(s => this.lookupToSave.Remove(s));
            this.model.SelectedLookupItemsToSave = null;
            this.filterLookupValueForSearch.Refresh();
        }

        /// <summary>
        /// Closes without saving, asking first when the chosen list was changed.
        /// </summary>
        private void CancelCommand()
        {
            if (!this.isRecordModified || this.messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                this.model.SetDialogResult(false);
            }
        }

        #endregion
    }
}
