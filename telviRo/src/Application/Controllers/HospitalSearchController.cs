namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// Search popup of the referring and receiving hospitals: the crew narrows the hospital list by
    /// state, county and name and picks one. EMSSearchController searches the EMS agencies with the
    /// same view.
    /// </summary>
    public class HospitalSearchController : Controller
    {
        #region Constants

        /// <summary>
        /// Key of the state list in the view model's lookups.
        /// </summary>
        public const string StatesLookup = "SEARCHSTATES";

        /// <summary>
        /// Key of the county list in the view model's lookups.
        /// </summary>
        public const string CountiesLookup = "SEARCHCOUNTIES";

        /// <summary>
        /// Key of the result list in the view model's lookups.
        /// </summary>
        public const string ResultsLookup = "SEARCHRESULTS";

        #endregion

        #region Variables

        private HospitalSearchViewModel model;
        private ILookupService lookupService;
        private IMessageBoxServiceView messageBoxService;
        private DataTable allRows;
        private ObservableCollection<object> allStates;
        private ObservableCollection<object> allCounties;
        private ObservableCollection<object> states = new ObservableCollection<object>();
        private ObservableCollection<object> counties = new ObservableCollection<object>();
        private ObservableCollection<object> results = new ObservableCollection<object>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the HospitalSearchController class.
        /// </summary>
        /// <param name="model">The search view model.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        public HospitalSearchController(HospitalSearchViewModel model, ILookupService lookupService, IMessageBoxServiceView messageBoxService)
        {
            this.model = model;
            this.lookupService = lookupService;
            this.messageBoxService = messageBoxService;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the id column of the searched table.
        /// </summary>
        protected virtual string IdColumn
        {
            get { return ColumnStringDeclarations.HOSP_ID; }
        }

        /// <summary>
        /// Gets the lookup of the states.
        /// </summary>
        protected virtual string StateLookupType
        {
            get { return LookupStringDeclarations.HOSPITALSTATE; }
        }

        /// <summary>
        /// Gets the lookup of the counties.
        /// </summary>
        protected virtual string CountyLookupType
        {
            get { return LookupStringDeclarations.HOSPITALCOUNTY; }
        }

        /// <summary>
        /// Gets the kind of entry searched, for the title and the messages.
        /// </summary>
        protected virtual string EntryName
        {
            get { return "Hospital"; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the search window.
        /// </summary>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="id">The id of the chosen entry, 0 when none was chosen.</param>
        /// <param name="allRows">The entries to search.</param>
        /// <returns>true when an entry was chosen.</returns>
        public bool? ShowDialog(IView parentWindow, out decimal id, DataTable allRows)
        {
            this.allRows = allRows;
            this.AttachModel();
            var result = this.model.ShowDialog(parentWindow);
            id = result == true && this.model.SelectedHospital != null ? this.model.SelectedHospital.Value.GetDecimal() : 0;
            return result;
        }

        /// <summary>
        /// Fills the lists and sets the commands.
        /// </summary>
        private void AttachModel()
        {
            this.model.DisplayTitle = this.EntryName + " Search";
            this.model.ListBoxHeader = this.EntryName + "s";
            this.allStates = new ObservableCollection<object>(this.lookupService.GetLookupFor(this.StateLookupType));
            this.allCounties = new ObservableCollection<object>(this.lookupService.GetLookupFor(this.CountyLookupType));

            // Only states and counties that hold an entry are offered.
            this.states.Clear();
            this.allStates.Cast<LookupValue>().Where(s => this.allRows.Select().Any(r => this.Matches(r[ColumnStringDeclarations.STATE], s))).ForEach(s => this.states.Add(s));
            this.model.Lookups.AddLookupsProperty(StatesLookup, this.states);
            this.model.Lookups.AddLookupsProperty(CountiesLookup, this.counties);
            this.model.Lookups.AddLookupsProperty(ResultsLookup, this.results);

            this.model.SearchCommand = new RelayCommand<HospitalSearchViewModel>(o => this.FillResults());
            this.model.ClearCommand = new RelayCommand<HospitalSearchViewModel>(o => this.ClearCommand());
            this.model.SelectCloseCommand = new RelayCommand<HospitalSearchViewModel>(o => this.SelectCloseCommand());

            RemoveWeakEventListener(this.model, this.OnModelChanged);
            AddWeakEventListener(this.model, this.OnModelChanged);
            this.ClearCommand();
        }

        /// <summary>
        /// A new state refills the counties; every change of the criteria refills the results.
        /// </summary>
        private void OnModelChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "SelectedState")
            {
                this.counties.Clear();
                this.allCounties.Cast<LookupValue>().Where(c => this.RowsOfState().Any(r => this.Matches(r[ColumnStringDeclarations.COUNTY], c))).ForEach(c => this.counties.Add(c));
                this.model.SelectedCounty = null;
            }

            if (args.PropertyName == "SelectedState" || args.PropertyName == "SelectedCounty" || args.PropertyName == "HospitalSearchedText")
            {
                this.FillResults();
            }
        }

        /// <summary>
        /// Lists the entries of the chosen state and county whose name holds the searched text.
        /// </summary>
        private void FillResults()
        {
            string searchedText = this.model.HospitalSearchedText.ToSafeString().Trim();
            this.results.Clear();
            this.RowsOfState()
                .Where(r => this.model.SelectedCounty == null || this.Matches(r[ColumnStringDeclarations.COUNTY], this.model.SelectedCounty))
                .Where(r => searchedText.Length == 0 || r[ColumnStringDeclarations.NAME].ToSafeString().IndexOf(searchedText, StringComparison.InvariantCultureIgnoreCase) >= 0)
                .OrderBy(r => r[ColumnStringDeclarations.NAME].ToSafeString())
                .ForEach(r => this.results.Add(new LookupValue { Display = r[ColumnStringDeclarations.NAME].ToSafeString(), Value = r[this.IdColumn] }));
        }

        /// <summary>
        /// Gets the entries of the chosen state, or all entries when no state is chosen.
        /// </summary>
        private DataRow[] RowsOfState()
        {
            return this.allRows.Select().Where(r => this.model.SelectedState == null || this.Matches(r[ColumnStringDeclarations.STATE], this.model.SelectedState)).ToArray();
        }

        /// <summary>
        /// Tells whether a stored state or county is the lookup value, ignoring case.
        /// </summary>
        private bool Matches(object storedValue, LookupValue lookup)
        {
            return storedValue.ToSafeString().Equals(lookup.Value.ToSafeString(), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Clears the criteria and lists every entry.
        /// </summary>
        private void ClearCommand()
        {
            this.model.SelectedHospital = null;
            this.model.HospitalSearchedText = string.Empty;
            this.model.SelectedState = null;
            this.FillResults();
        }

        /// <summary>
        /// Closes the window with the chosen entry.
        /// </summary>
        private void SelectCloseCommand()
        {
            if (this.model.SelectedHospital == null)
            {
                this.messageBoxService.ShowMessage(this.EntryName + " Search", CustomDialogButton.Ok, StringDeclarations.Ok, string.Empty, "Please select a " + this.EntryName.ToLower() + ".");
                return;
            }

            this.model.SetDialogResult(true);
        }

        #endregion
    }
}
