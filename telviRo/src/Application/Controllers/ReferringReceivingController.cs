/*
 * Runs the referring and receiving location part of a chart. The controller stores its services in
 * the constructor and listens for outcome messages. AttachModel then binds it to a
 * ReferringReceivingViewModel: it wires the commands, caches the shared data tables and builds the
 * table rows and lookups. It then decides, for each side, whether the hospital, EMS or other panel
 * is shown. Tables, keyed by table name, holds the rows the view binds to, and most methods here
 * read it. AttachModel assigns model and Tables' contents, so UpdateOutComeAndMode and
 * SetREFRECButton depend on it having run first. UpdateSelfTablesData, also assigned there,
 * reloads selected rows from the service later, with the IsStopRaiseChange flag set on each row
 * while it is updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using System.Windows.Threading;
using System.Collections.ObjectModel;



namespace telviRo.Application.Controllers
{
    public partial class ReferringReceivingController : Controller
    {
        /// <summary>
        /// Supplies the PRID that keys every per-chart load here: PR_REFREC, PR_ADDRESS and the
        /// three descriptor tables.
        /// </summary>
        private ChartDetails chartDetails;
        private IReferringReceivingService referringReceivingService;
        private ILookupService lookupService;
        private IChartService chartService;
        /// <summary>
        /// These DataTables are copied from FenveVoContext.Current in AttachModel, so they are null
        /// until it runs.
        /// </summary>
        private DataTable allHospitals;
        private DataTable allEMS;
        private DataTable tb_Fips;
        private DataTable allTB_PrCity;
        private DataTable tb_praddress;
        private DataTable allCounty;
        private DataTable tb_GeoCode;
        private IView parentWindow;
        private IMessenger messenger;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// Factories that produce the hospital and EMS search controllers when called, instead of
        /// instances created up front.
        /// </summary>
        private Func<HospitalSearchController> lazyHospitalSearchController;
        private Func<EMSSearchController> lazyEMSSearchController;
        private LookupValue[] lookupAllstate;
        private LookupValue[] lookupCanadaAllstate;
        /// <summary>
        /// Full descriptor sources for the current PRID, loaded in AttachModel before the matching
        /// ID column of each editable descriptor row is filled.
        /// </summary>
        private DataTable allRefModeDescriptor;
        private DataTable allTransportMode;
        private DataTable allDestbasis;
        /// <summary>
        /// Assigned only in AttachModel; the messenger callback and SetREFRECButton dereference it.
        /// </summary>
        private ReferringReceivingViewModel model;
        private TableRow prMainTableRow;
        internal bool IsChangedLocation;
        private ChartViewModel chartModel;
        /// <summary>
        /// The tables dictionary handed in by the caller of AttachModel, kept alongside this
        /// controller's own Tables.
        /// </summary>
        private Dictionary<string, TableRow> dynamicChartControllerTables;
        /// <summary>
        /// Rows keyed by table name (PR_MAIN, SERVICES, TB_PROUTCOME, PR_ADDRESSREF and others).
        /// Writing a column through the indexer is how values reach the bound model.
        /// </summary>
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Lookup item lists keyed by lookup name; SetREFRECButton reads the "CITYWITHCOUNTY" and
        /// "CITYWITHCOUNTYOTHERREC" entries directly.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> Lookups = new Dictionary<string, ObservableCollection<object>>();
        private readonly object lock_pr_refrec = new object();
        private readonly object lock_pr_addressrec = new object();
        private readonly object lock_pr_addressref = new object();
        private readonly object lock_pr_refresponsemode = new object();
        private readonly object lock_pr_rectransportmode = new object();
        private readonly object lock_pr_destinationbasis = new object();

        /// <summary>
        /// The REF_TYPE / REC_TYPE codes of a referring or receiving location.
        /// </summary>
        private enum Type
        {
            OTHER = 0,
            EMS = 1,
            /// <summary>
            /// Hospital is also the fallback that SetREFRECButton writes back when REF_TYPE or
            /// REC_TYPE is null.
            /// </summary>
            Hospital = 2
        }

        /// <summary>
        /// Lookups required by the referring / receiving screen
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
        {
            { LookupStringDeclarations.PRMODES, LookupStringDeclarations.PRMODES },
            { LookupStringDeclarations.HOSPITALSREFERRING, LookupStringDeclarations.HOSPITALSREFERRING },
            { LookupStringDeclarations.REFMD, LookupStringDeclarations.REFMD },
            { LookupStringDeclarations.SCENEGRID, LookupStringDeclarations.SCENEGRID },
            { LookupStringDeclarations.HOSPITALUNIT, LookupStringDeclarations.HOSPITALUNIT },
            { LookupStringDeclarations.HOSPITALCOUNTY, LookupStringDeclarations.HOSPITALCOUNTY },
            { LookupStringDeclarations.HOSPITALSTATE, LookupStringDeclarations.HOSPITALSTATE },
            { LookupStringDeclarations.HOSPITALCITY, LookupStringDeclarations.HOSPITALCITY },
            { LookupStringDeclarations.HOSPITALSRECEIVING, LookupStringDeclarations.HOSPITALSRECEIVING },
            { LookupStringDeclarations.DESTBASIS, LookupStringDeclarations.DESTBASIS },
            { LookupStringDeclarations.EMSNAMEREF, LookupStringDeclarations.EMSNAMEREF },
            { LookupStringDeclarations.ALLSTATE, LookupStringDeclarations.ALLSTATE },
            { LookupStringDeclarations.RECALLSTATE, LookupStringDeclarations.RECALLSTATE },
            { LookupStringDeclarations.EMSNAMEREC, LookupStringDeclarations.EMSNAMEREC },
            { LookupStringDeclarations.OTHERREFERRINGNAME, LookupStringDeclarations.OTHERREFERRINGNAME },
            { LookupStringDeclarations.OTHERRECEIIVINGNAME, LookupStringDeclarations.OTHERRECEIIVINGNAME },
            { LookupStringDeclarations.OTHERLOCATION, LookupStringDeclarations.OTHERLOCATION },
            { LookupStringDeclarations.CITYWITHCOUNTY, LookupStringDeclarations.ALLCITYFROMTB_PRCITY },
            { LookupStringDeclarations.CITYWITHCOUNTYREC, LookupStringDeclarations.ALLCITYFROMTB_PRCITY },
            { LookupStringDeclarations.CITYWITHCOUNTYOTHERREC, LookupStringDeclarations.ALLCITYFROMTB_PRCITY },
            { LookupStringDeclarations.ALLCITYFROMTB_PRCITY, LookupStringDeclarations.ALLCITYFROMTB_PRCITY },
            { LookupStringDeclarations.REFMODEDESC, LookupStringDeclarations.REFMODEDESC },
            { LookupStringDeclarations.TRANSPORTMODEDESCR, LookupStringDeclarations.TRANSPORTMODEDESCR },
            { LookupStringDeclarations.DESIGNATION, LookupStringDeclarations.DESIGNATION },
            { LookupStringDeclarations.COUNTRYREC, LookupStringDeclarations.COUNTRYREC },
            { LookupStringDeclarations.COUNTRYREF, LookupStringDeclarations.COUNTRYREF },
            { LookupStringDeclarations.CANADAALLSTATE, LookupStringDeclarations.CANADAALLSTATE }
        };

        /// <summary>
        /// These hooks start as no-ops so they can be invoked before AttachModel; AttachModel
        /// replaces UpdateSelfTablesData with a reload routine.
        /// </summary>
        internal Action UpdateChartTitleLocation = () => { };
        internal Action<string> UpdateDispatchInformation = (value) => { };
        internal Action<string> UpdateSelfTablesData = (tableName) => { };
        private List<string> properties = new List<string>();

        /// <summary>
        ///  Initializes a new instance of the <see cref="ReferringReceivingController"/> class.
        /// </summary>
        /// <param name="lookupService"> The value of the lookup service</param>
        /// <param name="referringReceivingService"> The value of the referring receiving service</param>
        /// <param name="lazyHospitalSearchController"> The value of the lazy hospital search controller</param>
        /// <param name="lazyEMSSearchController"> The value of the lazy ems search controller</param>
        /// <param name="chartDetails"> The chart alert details</param>
        /// <param name="chartService"> The chart service</param>
        /// <param name="parentWindow"> The parent window</param>
        /// <param name="messenger"> Messenger instance</param>
        /// <param name="messageBoxService"> MessageBoxService instance</param>
        public ReferringReceivingController(IReferringReceivingService referringReceivingService, Func<HospitalSearchController> lazyHospitalSearchController, Func<EMSSearchController> lazyEMSSearchController, ILookupService lookupService, ChartDetails chartDetails, IChartService chartService, IView parentWindow, IMessenger messenger, IMessageBoxService messageBoxService)
        {
            // The constructor only stores dependencies; model, Tables' rows and the cached data
            // tables stay unset until AttachModel.
            this.lookupService = lookupService;
            this.referringReceivingService = referringReceivingService;
            this.chartDetails = chartDetails;
            this.chartService = chartService;
            this.parentWindow = parentWindow;
            this.lazyHospitalSearchController = lazyHospitalSearchController;
            this.lazyEMSSearchController = lazyEMSSearchController;
            this.messenger = messenger;
            this.messageBoxService = messageBoxService;

            // Every string message sent to this recipient is treated as an outcome ID and handled
            // by UpdateOutComeAndMode.
            this.messenger.Register<string>(this, this.UpdateOutComeAndMode);
        }

        /// <summary>
        /// Invoke dispose method
        /// </summary>
        /// <param name="disposing"> A value indicating whether to dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes this controller's messenger registrations so the outcome callback no
                // longer fires once it is disposed.
                this.messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
        #region UpdateUIFromOutComeWindow

        /// <summary>
        /// Update UI From OutCome Window
        /// </summary>
        /// <param name="outCome">outcome</param>
        private void UpdateOutComeAndMode(string outCome)
        {
            //Table data row for TB_PROUTCOME
            TableRow tr = this.referringReceivingService.GetTableRow(TableStringDeclarations.TB_PROUTCOME, new Dictionary<string, object> { { ColumnStringDeclarations.ID, outCome.GetDecimal() } });

            //Update property for TB_PROUTCOME
            if (tr != null)
            {
                // Copies each column of the fetched TB_PROUTCOME row into the row already held in
                // Tables, so existing bindings see the new outcome. If no row matches the ID, the
                // previous outcome values stay in place.
                tr.PropertyNames.ForEach(p =>
                {
                    this.Tables[TableStringDeclarations.TB_PROUTCOME][p] = tr[p];
                });
            }

            //Fetch unit_type data from datatable
            var dt = this.chartService.DataTableUnitType;
            // Defaults to hidden; it only becomes true when both conditions below hold.
            bool modeIsVisible = false;

            // Mode is visible only if the unit-type table has a row whose UNIT_ID matches
            // PR_MAIN's UNIT_ID and whose LIGHTS is "1", and TB_DATAPOINTS DP_MODES is 1. For
            // example, a matching unit with LIGHTS "1" but DP_MODES 0 yields false.
            modeIsVisible = dt.Select().Where(r =>
            r[ColumnStringDeclarations.UNIT_ID].ToSafeString() == this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID].ToSafeString()
            && r[ColumnStringDeclarations.LIGHTS].ToSafeString() == "1").Count() > 0
            && this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_MODES].GetDecimal() == 1;

            //Set value for PR_MAIN table for ModeVisibility
            if (this.model.Tables.Properties.Where(p => p.Name == TableStringDeclarations.PR_MAIN).Count() > 0)
            {
                // Guarded by the check above, because the model may not yet expose a PR_MAIN
                // entry.
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)
                .SetValue(ColumnStringDeclarations.ISMODEVISIBLE, modeIsVisible);

                // Receiving-hospital fields are enabled when the outcome's AT_REC_FIELDS is empty
                // or equals 1. For example, 0 disables them, while a missing value leaves them
                // enabled.
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN)
                .SetValue(ColumnStringDeclarations.ISHOSPITALRECENABLE, ((string.IsNullOrEmpty(this.Tables[TableStringDeclarations.TB_PROUTCOME][ColumnStringDeclarations.AT_REC_FIELDS].ToSafeString())) || this.Tables[TableStringDeclarations.TB_PROUTCOME][ColumnStringDeclarations.AT_REC_FIELDS].GetDecimal() == 1));

            }

        }
        #endregion
        /// <summary>
        /// Attach the model
        /// </summary>
        /// <param name="model">
        /// The dynamic view model which is passed for attach
        /// </param>
        /// <param name="prMainTableRow">
        /// Table row based on PR_MAIN data
        /// </param>
        /// <param name="chartModel"> The table row model</param>
        /// <param name="tables">The tables dictionary</param>
        public void AttachModel(ReferringReceivingViewModel model, TableRow prMainTableRow, ChartViewModel chartModel, Dictionary<string, TableRow> tables)
        {
            // The Tracer is disposed at the end of the using block, so it spans the whole attach
            // sequence.
            using (Tracer traceObj = new Tracer("ReferringReceivingController-AttachModel"))
            {
                // These fields are stored first because every helper called below reads them.
                this.prMainTableRow = prMainTableRow;
                this.model = model;
                this.chartModel = chartModel;
                this.dynamicChartControllerTables = tables;

                this.model.ChartModel = this.chartModel;
                //Relay command for model properties
                this.model.HospitalReferring = new RelayCommand<ReferringReceivingViewModel>(this.HospitalReferringCommand);
                this.model.EMSReferring = new RelayCommand<ReferringReceivingViewModel>(this.EMSReferringCommand);
                this.model.OtherReferring = new RelayCommand<ReferringReceivingViewModel>(this.OtherReferringCommand);
                this.model.HospitalReceiving = new RelayCommand<ReferringReceivingViewModel>(this.HospitalReceivingCommand);
                this.model.EMSReceiving = new RelayCommand<ReferringReceivingViewModel>(this.EMSReceivingCommand);
                this.model.OtherReceiving = new RelayCommand<ReferringReceivingViewModel>(this.OtherReceivingCommand);
                this.model.ReferringHospitalSearch = new RelayCommand<ReferringReceivingViewModel>(this.ReferringHospitalSearchCommand);
                this.model.ReceivingHospitalSearch = new RelayCommand<ReferringReceivingViewModel>(this.ReceivingHospitalSearchCommand);
                this.model.ReferringEMSSearch = new RelayCommand<ReferringReceivingViewModel>(this.ReferringEMSSearchCommand);
                this.model.ReceivingEMSSearch = new RelayCommand<ReferringReceivingViewModel>(this.ReceivingEMSSearchCommand);
                this.model.ToggleReferringCityCommand = new RelayCommand<ReferringReceivingViewModel>(this.ToggleReferringCityCommand);
                this.model.ToggleReceivingCityCommand = new RelayCommand<ReferringReceivingViewModel>(this.ToggleReceivingCityCommand);
                this.model.CensusTractCommandRef = new RelayCommand<ReferringReceivingViewModel>(this.GetCensusTractRef);
                this.model.CensusTractCommandRec = new RelayCommand<ReferringReceivingViewModel>(this.GetCensusTractRec);

                // Shared data tables are taken from the application context rather than loaded per
                // chart.
                this.allHospitals = FenveVoContext.Current.AllHospitalsDataTable;
                this.allEMS = FenveVoContext.Current.AllEMSDataTable;
                this.allTB_PrCity = FenveVoContext.Current.AllTBPrCityDataTable;
                this.allCounty = FenveVoContext.Current.AllCountyDataTable;
                this.tb_praddress = FenveVoContext.Current.AddressDataTable;
                this.tb_GeoCode = FenveVoContext.Current.TbGeoCode;
                this.tb_Fips = FenveVoContext.Current.TbfipsDataTable;

                // The order matters: SetREFRECButton reads Tables and the PR_REFREC model entry,
                // so it runs only after the table, lookup and property setup calls.
                this.CreateTable();
                this.CreateLookups();
                this.AddExtraProperty();
                /////Add properties according the requirements
                this.AddTableLookupToModel();
                this.CreateComboboxProperty();
                this.SetTableColumnValues();
                this.SetREFRECButton();
                //set the lookup combobox properties
                this.AddMultipleSelectionProperty();

                #region
                // Reloads the referring and receiving hospital rows from HOSPITAL on every call,
                // using PR_MAIN REF_ID and REC_ID. PR_REFREC is reloaded only when tableName
                // equals PR_REFREC, and the two address rows only when it equals PR_ADDRESS, both
                // compared without regard to case. IsStopRaiseChange is set before and cleared
                // after each UpdateTableRow.
                UpdateSelfTablesData = (tableName) =>
                {
                    //Update PR_HOSPITALREF AND HOSPITALREFERRING TABLE
                    Tables[TableStringDeclarations.HOSPITALREFERRING].IsStopRaiseChange = true;
                    TableRow HOSPITALREFERRING = this.referringReceivingService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<string, object> { { ColumnStringDeclarations.HOSP_ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ID].GetDecimal() } });
                    UpdateTableRow(HOSPITALREFERRING, Tables[TableStringDeclarations.HOSPITALREFERRING], new string[] { HOSPITALREFERRING.IdentityColumn }, null);
                    Tables[TableStringDeclarations.HOSPITALREFERRING].IsStopRaiseChange = false;

                    //Update PR_HOSPITALREC AND HOSPITALRECEIVING TABLE
                    Tables[TableStringDeclarations.HOSPITALRECEIVING].IsStopRaiseChange = true;
                    TableRow HOSPITALRECEIVING = this.referringReceivingService.GetTableRow(TableStringDeclarations.HOSPITAL, new Dictionary<string, object> { { ColumnStringDeclarations.HOSP_ID, Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() } });
                    UpdateTableRow(HOSPITALRECEIVING, Tables[TableStringDeclarations.HOSPITALRECEIVING], new string[] { HOSPITALRECEIVING.IdentityColumn }, null);
                    Tables[TableStringDeclarations.HOSPITALRECEIVING].IsStopRaiseChange = false;

                    if (tableName.Equals(TableStringDeclarations.PR_REFREC, StringComparison.InvariantCultureIgnoreCase))
					{
						Tables[TableStringDeclarations.PR_REFREC].IsStopRaiseChange = true;
						TableRow REFRECTable = this.referringReceivingService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, });
						// PR_REFREC is the only reload that passes "LOCATION_CODE" as the fourth
						// argument to UpdateTableRow.
						UpdateTableRow(REFRECTable, Tables[TableStringDeclarations.PR_REFREC], new string[] { REFRECTable.IdentityColumn }, new string[] { "LOCATION_CODE" });
						Tables[TableStringDeclarations.PR_REFREC].IsStopRaiseChange = false;
					}

                    //Update PR_ADDRESSREF and PR_ADDRESS TABLE
                    if (tableName.Equals(TableStringDeclarations.PR_ADDRESS, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = true;
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = true;

                        // PR_ADDRESS holds both sides per PRID: REFREC 1 is loaded into
                        // PR_ADDRESSREF and REFREC 2 into PR_ADDRESSREC.
                        TableRow prAddressRef = this.referringReceivingService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.REFREC, 1 } });
                        UpdateTableRow(prAddressRef, Tables[TableStringDeclarations.PR_ADDRESSREF], new string[] { prAddressRef.IdentityColumn }, null);
                        TableRow prAddressRec = this.referringReceivingService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, chartDetails.PRID }, { ColumnStringDeclarations.REFREC, 2 } });
                        UpdateTableRow(prAddressRec, Tables[TableStringDeclarations.PR_ADDRESSREC], new string[] { prAddressRec.IdentityColumn }, null);

                        Tables[TableStringDeclarations.PR_ADDRESSREF].IsStopRaiseChange = false;
                        Tables[TableStringDeclarations.PR_ADDRESSREC].IsStopRaiseChange = false;

                    }
                };
                #endregion

                #region ResponseMode of Descriptors, Transport Mode of Descriptors, Destination Basis
                //Response mode ResponseMode of Descriptors
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR] = this.referringReceivingService.GetEditableRefModeDescriptors(this.chartDetails.PRID);
                //add prid to [monpr_refmod]
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;

                // Called after PRID is stamped on the row, so that PRID is part of the accepted
                // state before the ID column is filled from the descriptor source.
                this.Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR].AcceptChanges();

                //Get all data source from [descript.txt]
                this.allRefModeDescriptor = this.referringReceivingService.GetRefModeDescriptors(this.chartDetails.PRID);

                // Assigned only after allRefModeDescriptor is loaded on the line above.
                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID] = this.GetAllReferringModeDescriptors();

                //Transport Mode of Descriptors
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR] = this.referringReceivingService.GetEditableTransportModeDescriptors(this.chartDetails.PRID);
                //add prid to [monpr_transp]
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;

                this.Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR].AcceptChanges();

                //Get all data source from [descript.txt]
                this.allTransportMode = this.referringReceivingService.GetTransportModeDescriptors(this.chartDetails.PRID);

                // Same pattern as the response-mode row: load editable row, stamp PRID, accept,
                // load the full source, then fill ID.
                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID] = this.GetAllTransportModeDescriptors();

                //For Descriptors event register
                this.AddEventListener();

                //////Destinatioan basis
                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS] = this.referringReceivingService.GetEditableDestinationBasis(this.chartDetails.PRID);
                //add prid to the destination basis table
                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;

                // Accepts the stamped PRID for the destination-basis row before allDestbasis is
                // loaded and ID is assigned.
                this.Tables[TableStringDeclarations.PR_DESTINATION_BASIS].AcceptChanges();

                //Get all data source from [descript.txt]
                this.allDestbasis = this.referringReceivingService.GetDestinationBasis(this.chartDetails.PRID);

                // Uses allDestbasis, which is loaded just above.
                Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = this.GetAllDestinationBasis();

                //For Descriptors event register
                this.AddEventListener();

                //added due to the [id] value is zero, so sets id value as usual
                Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID] = Tables[TableStringDeclarations.PR_DESTINATION_BASIS][ColumnStringDeclarations.ID];

                Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID] = Tables[TableStringDeclarations.PR_RESPONSEMODE_DESCR][ColumnStringDeclarations.ID];

                Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID] = Tables[TableStringDeclarations.PR_TRANSPORTMODE_DESCR][ColumnStringDeclarations.ID];

                #endregion

                #region code added due to the 45 field is hided and system fields
                //code added due to the 45 field is hided and system fields
                if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                {
                    // If the referring address has no country, it takes the SERVICES country, or 1
                    // when that is empty too. For example, empty address and empty SERVICES
                    // country gives 1; empty address and SERVICES country 2 gives 2.
                    this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY];
                }

                if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY].ToSafeString()))
                {
                    // Same default for the receiving address, so both sides have a country before
                    // the county, zip and state fields are enabled or disabled.
                    this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.COUNTRY] = string.IsNullOrEmpty(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY].ToSafeString()) ? 1 : this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.COUNTRY];
                }

                // Runs only after both country defaults are set, once with the first argument true
                // and once with false.
                EnableDisableCountyZipState(true, true);
                EnableDisableCountyZipState(false, true);
                #endregion

                // Any non-zero PR_MODE_DESCRIPTORS shows the mode descriptors. For example, 0
                // hides them and 1 or 2 shows them; a null value converts to 0 and hides them.
                int mode_descr = Convert.ToInt32(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_MODE_DESCRIPTORS]);
                this.model.IsModeDescriptorVisible = mode_descr == 0 ? false : true;
                int hospDesignation = Convert.ToInt32(Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_HOSP_DESIGNATION]);
                // Same rule for the hospital designation: any non-zero PR_HOSP_DESIGNATION makes
                // it visible.
                this.model.IsHospitalDesignationVisible = hospDesignation == 0 ? false : true;
            }
        }

        /// <summary>
        ///This method used for toggles the button in REF/REC kepad controll
        /// </summary>
        private void SetREFRECButton()
        {
            // Handles the referring side first, then the receiving side; each side shows exactly
            // one of its three panels when its type is 0, 1, 2 or null.
            using (new Tracer("ReferringReceivingController-SetREFRECButton"))
            {
                //ref_type
                decimal value = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE].GetDecimal();

                // When the PR_REFREC model's ISMCDVISIBLE flag is set, each referring branch also
                // fills the MCD lookup from its own state and county source.
                bool isMCDEnable = this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_REFREC).GetValue<bool>(ColumnStringDeclarations.ISMCDVISIBLE);

                #region for REF
				// A null REF_TYPE is treated as hospital and written back as 2. Because this test
				// runs first, null lands here rather than in the OTHER branch, even if GetDecimal
				// turns null into 0.
				if (value == (int)Type.Hospital || this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] == null)
                {
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_TYPE] = (int)Type.Hospital;

                    this.model.IsHospitalReferringVisible = true;
                    this.model.IsEMSReferringVisible = false;
                    this.model.IsOtherReferringVisible = false;

                    string referringState = string.Empty;
                    string referringCounty = string.Empty;
                    
                    // Hospital referring takes state and county through the ref arguments from the
                    // referring hospital identified by REF_ID, and those values feed the MCD
                    // lookup below.
                    this.SetHospitalStateCountyOnLoad(TableStringDeclarations.HOSPITALREFERRING, ColumnStringDeclarations.REF_ID, ref referringState, ref referringCounty);

                    if (isMCDEnable)
                    {
                        this.FillMCDLookup(referringState, referringCounty.GetDecimal());
                    }


                }
                else if (value == (int)Type.EMS)
                {
                     decimal refCountry = this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.COUNTRY].SafeConvert<int>();

                    // EMS referring shows only the EMS panel and enables the referring county
                    // field on the PR_MAIN model.
                    this.model.IsHospitalReferringVisible = false;
                    this.model.IsEMSReferringVisible = true;
                    this.model.IsOtherReferringVisible = false;

                    this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(ColumnStringDeclarations.ISREFCOUNTYENABLE, true);

                    // The EMS and other referring branches build the city lookup from PR_MAIN
                    // REF_ZIP and use PR_ADDRESSREF state for MCD, instead of hospital data.
                    this.FillLookupZip(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);
                    
                    if (isMCDEnable)
                    {
                        this.FillMCDLookup(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());
                    }
                }
                else if (value == (int)Type.OTHER)
                {
                    this.model.IsHospitalReferringVisible = false;
                    this.model.IsEMSReferringVisible = false;
                    this.model.IsOtherReferringVisible = true;
                    
                    this.FillLookupZip(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPS);

                    // The city combo is pre-selected only when the referring address has no stored
                    // city. The visibility of the other-city field comes from whether a selection
                    // was made.
                    if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY].ToSafeString()))
                    {
                       this.model.IsReferringOtherCityVisible = this.model.SetRefCityComboSelectedItemIfExist(this.Lookups["CITYWITHCOUNTY"]);
                    }

                    if (isMCDEnable)
                    {
                        this.FillMCDLookup(this.Tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.STATE].ToSafeString(), this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_COUNTY].GetDecimal());
                    }

                }
                #endregion REF
                #region REC
                // A REF_TYPE or REC_TYPE value outside 0, 1 and 2 matches no branch and leaves
                // that side's visibility flags as they were.
                decimal recValue = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE].GetDecimal();
                // The receiving side follows the same null-to-hospital fallback but never fills an
                // MCD lookup.
                if (recValue == (int)Type.Hospital || this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] == null)
                {
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_TYPE] = (int)Type.Hospital;

                    this.model.IsHospitalReceivingVisible = true;
                    this.model.IsEMSReceivingVisible = false;
                    this.model.IsOtherReceivingVisible = false;
                    string recState = string.Empty;
                    string recCounty = string.Empty;
                    this.SetHospitalStateCountyOnLoad(TableStringDeclarations.HOSPITALRECEIVING, ColumnStringDeclarations.REC_ID, ref recState, ref recCounty);
                }
                else if (recValue == (int)Type.EMS)
                {
                    // EMS receiving only switches panel visibility; no lookups are filled.
                    this.model.IsHospitalReceivingVisible = false;
                    this.model.IsEMSReceivingVisible = true;
                    this.model.IsOtherReceivingVisible = false;
                }
                else if (recValue == (int)Type.OTHER)
                {
                    this.model.IsHospitalReceivingVisible = false;
                    this.model.IsEMSReceivingVisible = false;
                    this.model.IsOtherReceivingVisible = true;
                    // Unlike the referring side, the receiving "other" branch reads ZIP from
                    // PR_ADDRESSREC and fills the REC variant of the city lookup.
                    this.FillLookupZip(this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.ZIP].ToSafeString(), LookupStringDeclarations.ALLMULTICITYFROMTB_FIPSREC);
                    if (string.IsNullOrEmpty(this.Tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY].ToSafeString()))
                    {
                        // The receiving city combo is pre-selected from the CITYWITHCOUNTYOTHERREC
                        // lookup only when the receiving address has no stored city.
                        this.model.IsReceivingOtherCityVisible = this.model.SetRecCityComboSelectedItemIfExist(this.Lookups["CITYWITHCOUNTYOTHERREC"]);
                    }
                }
                #endregion REC

            }
        }
    }
}
