/*
 * Connects the CAD dispatch feed to DispatchViewModel and turns a selected dispatch call into a
 * locally saved chart. The constructor subscribes to the communication object's open, lost and
 * data events. AttachModel then sets the view models, wires the Refresh and Create Chart commands,
 * fills the unit and base lookups, installs a filter on DispatchCalls and requests a CAD refresh.
 * Each data event rebuilds DispatchCalls on the UI thread by mapping rows through
 * GetDispatchDetails, and selection and tab changes write audit entries. Create Chart checks crew
 * membership and dispatch uniqueness, SaveChart fills the PR_MAIN, address, hospital and patient
 * rows from the call, and OpenChart reads the same prMain row to show or reactivate the chart
 * window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Data;
using telviRo.Wrappers;
using telviRo.Data.Repositories;
using Base = telviRo.Domain.Base;
using Communications = telviRo.Wrappers.Communications;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// DispatchController is having the logic to interact with the service layer and the ViewModel
    /// </summary>
    public class DispatchController : Controller
    {
        #region Fields

        /// <summary>
        /// DispatchViewModel Object
        /// </summary>
        private DispatchViewModel dispatchViewModel;

        /// <summary>
        /// ChartService Object,it is a LIVE Object created by IOC
        ///  Controller should never know about Services wich actually attach implementation like HTTPService
        /// InMemory Service,Db connection etc...
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// Helper Object which we pass to contructor because not sure hoe it is initialized with IOC.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// DispatchServiceObject,it is a LIVE Object created by IOC
        ///  Controller should never know about Services wich actually attach implementation like HTTPService
        ///  InMemory Service,Db connection etc...
        /// </summary>
        private IDispatchService dispatchService;

        /// <summary>
        /// Object of PRMainTable
        /// </summary>
        private TableRow prMain;

        /// <summary>
        /// Object of ADDRESSREFTable
        /// </summary>
        private TableRow prAddressRef;

        /// <summary>
        /// Object of ADDRESSRECTable
        /// </summary>
        private TableRow prAddressRec;

        /// <summary>
        /// Object of PTMAINTable
        /// </summary>
        private TableRow ptMain;

        /// <summary>
        /// Object of CMDFAC table
        /// </summary>
        private TableRow cmdfac;

        /// <summary>
        /// Object of REGION Table
        /// </summary>
        private TableRow region;

        /// <summary>
        /// Object of HOSPITAL Table 
        /// </summary>
        private TableRow hospital;

        /// <summary>
        /// Object of PR_RECOMMENDED_FACILITY Table 
        /// </summary>
        private TableRow prRecommendedFacility;

        /// <summary>
        /// Object of SERVICE Table 
        /// </summary>
        private TableRow service;

        /// <summary>
        /// Lazy load the Chart Controller
        /// </summary>
        private Func<ChartDetails, ChartController> lazyLoadChartControllerUsingChartDetails;

        /// <summary>
        /// this object used to get access to the global
        /// communication object.
        /// </summary>
        private Communications communication = null;

        /// <summary>
        /// this field stores access to Unit Setting Controller
        /// from Unit Setting services.
        /// </summary>
        IUnitSettingService unitSettingService;

        /// <summary>
        /// Source of the "UnitId" and "BaseId" settings. AttachModel uses them to pick the initial
        /// unit and base filter, and SaveChart uses them for BASE_ID and UNIT_ID when the selected
        /// call carries no positive id.
        /// </summary>
        IConfigurationService configurationService;

        /// <summary>
        /// Set in AttachModel. Until then communication_UpdatedCADData returns at once; once it is
        /// set, its View is cast to Window to reach the UI Dispatcher.
        /// </summary>
        HomeViewModel homeViewModel;

        /// <summary>
        /// Default collection view over dispatchViewModel.DispatchCalls. AttachModel installs the
        /// unit/base filter on it and OnUnitChanged refreshes it; it stays null until AttachModel
        /// runs.
        /// </summary>
        ICollectionView filterLookupValueForSearch = null;

        /// <summary>
        /// Used by CreateChart to send the "ClosedNotCrewUser" message to HomeController when the
        /// current user is not a crew member.
        /// </summary>
        IMessenger messenger;
        /// <summary>
        /// Supplies the crew member ids that CreateChart checks the current user's id against
        /// before any chart is saved.
        /// </summary>
        UnitSettingsController unitSettingController;

        #endregion

        #region constructor

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="dispatchService"></param>
        /// <param name="messageBoxService"></param>
        /// <param name="chartService"></param>
        /// <param name="lazyLoadChartControllerUsingChartDetails"></param>
        public DispatchController(IDispatchService dispatchService,
                                       IMessageBoxService messageBoxService,
                                       IChartService chartService,
                                       Func<ChartDetails, ChartController> lazyLoadChartControllerUsingChartDetails,
                                       IUnitSettingService unitSettingService, IConfigurationService configurationService,
            UnitSettingsController unitSettingController, IMessenger messenger)
        {
            // Stores the injected services and then subscribes to the communication object's CAD
            // events. Those handlers can run before AttachModel, so each one checks that the view
            // model it touches has been set.
            this.messenger = messenger;
            this.unitSettingController = unitSettingController;
            this.dispatchService = dispatchService;
            this.messageBoxService = messageBoxService;
            this.chartService = chartService;
            this.unitSettingService = unitSettingService;
            this.configurationService = configurationService;
            this.lazyLoadChartControllerUsingChartDetails = lazyLoadChartControllerUsingChartDetails;
            // The communication object comes from a static property rather than from the injected
            // parameters, and all three event handlers below are attached to it.
            communication = Communications.GetInstanceOfEmsCommunication;
            communication.CommunicationCADOpen += new EventHandler(communication_CommunicationCADOpen);
            communication.CommunicationCADLost += new Communications.CADLostEventHandler(communication_CommunicationCADLost);
            communication.UpdatedCadData += new Communications.UpdatedCADDataEventHandler(communication_UpdatedCADData);
        }

        /// <summary>
        /// Sets the view model's CADStatus to "Offline" and does nothing before AttachModel has
        /// supplied dispatchViewModel. When the args are a meldaRel.CADEventArgs, its message is
        /// written to the communication error log with a prefix naming this event.
        /// </summary>
        void communication_CommunicationCADLost(EventArgs e)
        {

            if (dispatchViewModel != null)
            {
                dispatchViewModel.CADStatus = "Offline";
                var result = e as meldaRel.CADEventArgs;
                if (result != null)
                {
                    var fileLogger = new FileLogger();
                    fileLogger.LogCommunicationError(new Exception("communication_CommunicationCADLost event message : " + result.message.ToSafeString()));
                }

            }
        }

        /// <summary>
        /// this event occurs when communication open to get cad.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void communication_CommunicationCADOpen(object sender, EventArgs e)
        {

            // Follows the same pattern as the lost handler: it sets "Online" only after
            // AttachModel and logs the event's message through the communication error log,
            // without a prefix, when the args carry one.
            if (dispatchViewModel != null)
            {
                dispatchViewModel.CADStatus = "Online";
                var result = e as meldaRel.CADEventArgs;
                if (result != null)
                {
                    var fileLogger = new FileLogger();
                    fileLogger.LogCommunicationError(new Exception(result.message.ToSafeString()));
                }

            }

        }

        /// <summary>
        /// Updates the cads data.
        /// </summary>
        /// <param name="CADData">The cad data.</param>
        void communication_UpdatedCADData(DataTable CADData)
        {
            
                // There is nothing to display into before AttachModel has set homeViewModel. The
                // rebuild is queued on the window's Dispatcher at Render priority so that
                // DispatchCalls, which the view binds to, changes on the UI thread whichever
                // thread raised the event. BeginInvoke returns at once, so the rows are added
                // later.
                if (homeViewModel == null) return;
                (homeViewModel.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate
                {

                    // Captured before Clear because clearing a bound collection can reset the
                    // selection. The same object is written back at the end, after the new rows
                    // have been added.
                    var selDispatchCallDetail = dispatchViewModel.SelectedDispatchCallDetail;
                    // The collection is cleared, not replaced, so the filter that AttachModel set
                    // on its default view keeps applying to the new rows. A null or empty table
                    // leaves the list empty.
                    dispatchViewModel.DispatchCalls.Clear();
                    if (CADData != null && CADData.Rows.Count > 0)
                    {
                        {
                            // Each CAD row becomes one DispatchCallDetails. The try/catch is per
                            // row, so a row that throws while mapping is logged and skipped, and
                            // the remaining rows still load.
                            for (int i = 0; i < CADData.Rows.Count; i++)
                            {
                                var dr = CADData.Rows[i];
                                try
                                {
                                    ///==== Add dispatch call one by one in dispatch
                                        DispatchCallDetails dispatchDetail = GetDispatchDetails(dr);
                                        if (dispatchDetail != null)
                                        {
                                            dispatchViewModel.DispatchCalls.Add(dispatchDetail);
                                        }
                                }
                                catch (Exception ex)
                                {
                                    var fileLogger = new FileLogger();
                                    fileLogger.LogApplicationError(ex);
                                }
                            }

                        }


                    }
                    dispatchViewModel.SelectedDispatchCallDetail = selDispatchCallDetail;
                }));
        }

        /// <summary>
        /// populate dispatch record.
        /// </summary>
        /// <param name="dr">table row received from cad.</param>
        /// <returns></returns>
        public static DispatchCallDetails GetDispatchDetails(DataRow dr)
        {
            // Maps one CAD row to a DispatchCallDetails by column name. Every read goes through
            // GetColumnValue or GetColumnValueAsObject, so a missing column yields string.Empty
            // (or null for the object reads) instead of an indexer exception, and rows that carry
            // only some columns still map. Returns null only for a null row.
            if (dr == null)
            {
                return null;
            }
            ///==== Encapsuleted the dispatch detail from Data row 
            DispatchCallDetails dispatchDetail = new DispatchCallDetails();
            dispatchDetail.DispatchId = GetColumnValue(dr, "DISP_ID");
            // The base and unit ids are stored twice: once inside the nested Base and Unit objects
            // and once flat. The filter in AttachModel and the id checks in SaveChart read the
            // nested objects.
            dispatchDetail.BaseDetail = new Base() { BaseId = GetColumnValue(dr, "BASE_ID").GetDecimal(), BaseName = GetColumnValue(dr, "BASE_NAME") };
            dispatchDetail.BaseId = GetColumnValue(dr, "BASE_ID").GetDecimal();
            dispatchDetail.BaseName = GetColumnValue(dr, "BASE_NAME");
            dispatchDetail.UnitDetail = new Unit() { UnitId = GetColumnValue(dr, "UNIT_ID").GetDecimal(), UnitName = GetColumnValue(dr, "UNIT_NAME") };
            dispatchDetail.UnitName = GetColumnValue(dr, "UNIT_NAME");
            dispatchDetail.UnitId = GetColumnValue(dr, "UNIT_ID").GetDecimal();
            dispatchDetail.ResponseCodename = GetColumnValue(dr, "RESPONSE_CODE_NAME");
            dispatchDetail.ResponseCodeId = GetColumnValue(dr, "RESPONSE_CODE_ID").GetDecimal();
            dispatchDetail.CategoryName = GetColumnValue(dr, "MEDICAL_CATEGORY_NAME");
            dispatchDetail.CategoryId = GetColumnValue(dr, "MEDICAL_CATEGORY_ID").GetDecimal();
            dispatchDetail.OutcomeName = GetColumnValue(dr, "OUTCOME_NAME");
            dispatchDetail.OutcomeId = GetColumnValue(dr, "OUTCOME_ID").GetDecimal();
            // Every timestamp goes through ValidateDataTime, so an empty or unparsable value
            // becomes null rather than an error.
            dispatchDetail.AtReceiving = ValidateDataTime(GetColumnValue(dr, "DT_ATREC"));
            dispatchDetail.AtReferring = ValidateDataTime(GetColumnValue(dr, "DT_ATREF"));
            dispatchDetail.Available = ValidateDataTime(GetColumnValue(dr, "DT_AVAILABLE"));
            dispatchDetail.Canceled = ValidateDataTime(GetColumnValue(dr, "DT_CANCELLED"));
            dispatchDetail.Dispatched = ValidateDataTime(GetColumnValue(dr, "DT_DISPATCH"));
            dispatchDetail.Enroute = ValidateDataTime(GetColumnValue(dr, "DT_ENROUTE"));
            dispatchDetail.LeaveReferring = ValidateDataTime(GetColumnValue(dr, "DT_LVREF"));
            dispatchDetail.Received = ValidateDataTime(GetColumnValue(dr, "DT_RECEIVED"));
            dispatchDetail.ReferringName = GetColumnValue(dr, "REF_NAME");
            dispatchDetail.ReferringAddress = GetColumnValue(dr, "REF_ADDR");
            dispatchDetail.ReferringCity = GetColumnValue(dr, "REF_CITY");
            dispatchDetail.ReferringState = GetColumnValue(dr, "REF_STATE");
            // Display string built from three reads. For example, "A", "B" and "C" give "A, B, C",
            // and if all three columns are missing the result is ", , ".
            dispatchDetail.Location = GetColumnValue(dr, "REF_ADDR") + ", " + GetColumnValue(dr, "REF_CITY") + ", " + GetColumnValue(dr, "REF_STATE") ;
            dispatchDetail.ReferringZip = GetColumnValue(dr, "REF_ZIP");
            dispatchDetail.ReferringLatitude = GetColumnValue(dr, "REF_LAT");
            dispatchDetail.ReferringLongitude = GetColumnValue(dr, "REF_LON");
            // Joined with a slash for display, so "30" and "40" give "30/40". SaveChart builds its
            // own comma-joined SCENEGPS from the separate latitude and longitude properties
            // instead.
            dispatchDetail.ReferringLatitudeLongitude = GetColumnValue(dr, "REF_LAT") + "/" + GetColumnValue(dr, "REF_LON");
            dispatchDetail.ReferenceType = GetColumnValue(dr, "REF_TYPE").GetDecimal();
            dispatchDetail.ReferenceId = GetColumnValue(dr, "REF_ID").GetDecimal();
            dispatchDetail.ReferenceMode = GetColumnValue(dr, "REF_MODE").GetDecimal();
            dispatchDetail.ReceivedId = GetColumnValue(dr, "REC_ID").GetDecimal();
            dispatchDetail.ReceivingName = GetColumnValue(dr, "REC_NAME");
            dispatchDetail.ReceivingAddress = GetColumnValue(dr, "REC_ADDR");
            dispatchDetail.ReceivingCity = GetColumnValue(dr, "REC_CITY");
            dispatchDetail.ReceivingState = GetColumnValue(dr, "REC_STATE");
            dispatchDetail.ReceivingZip = GetColumnValue(dr, "REC_ZIP");
            dispatchDetail.ReceivingLatitude = GetColumnValue(dr, "REC_LAT");
            dispatchDetail.ReceivingLongitude = GetColumnValue(dr, "REC_LON");
            dispatchDetail.ReceivingLatitudeLongitude = GetColumnValue(dr, "REC_LAT") + "/" + GetColumnValue(dr, "REC_LON");
            dispatchDetail.ReceivedMode = GetColumnValue(dr, "REC_MODE").GetDecimal();
            dispatchDetail.ReferringGrid = GetColumnValue(dr, "REF_GRID");
            dispatchDetail.ReceivedType = GetColumnValue(dr, "REC_TYPE").GetDecimal();
            // Patient fields are read as raw objects, so DBNull or typed cell values reach PT_MAIN
            // in SaveChart as they are. A missing column gives null.
            dispatchDetail.PatientFirstName = GetColumnValueAsObject(dr, "PT_FNAME");
            dispatchDetail.PatientLastName = GetColumnValueAsObject(dr, "PT_LNAME");
            dispatchDetail.PatientAddress = GetColumnValueAsObject(dr, "PT_ADDR");
            dispatchDetail.PatientCity = GetColumnValueAsObject(dr, "PT_CITY");
            dispatchDetail.PatientState = GetColumnValueAsObject(dr, "PT_STATE");
            dispatchDetail.PatientZip = GetColumnValueAsObject(dr, "PT_ZIP");
            dispatchDetail.PatientAge = GetColumnValueAsObject(dr, "PT_AGE");
            // ToLower is called directly on the result, which for a missing column is string.Empty
            // from GetColumnValue.
            dispatchDetail.PatientAgeType = GetColumnValue(dr, "PT_AGE_TYPE").ToLower();
            // For example, PT_AGE "10" with PT_AGE_TYPE "Y" gives "10 y".
            dispatchDetail.PatientAgeWithType = GetColumnValue(dr, "PT_AGE") + " " + GetColumnValue(dr, "PT_AGE_TYPE").ToLower();
            // Boxed to object. A date of birth that ValidateDataTime cannot parse is stored as
            // null.
            dispatchDetail.PatientDob = (object)ValidateDataTime(GetColumnValue(dr, "PT_DOB"));
            dispatchDetail.PatientSSN = GetColumnValue(dr, "PT_SSN");
            dispatchDetail.Comments = GetColumnValue(dr, "COMMENTS");
            dispatchDetail.DtCustom1 = ValidateDataTime(GetColumnValue(dr, "DT_CUSTOM1"));
            dispatchDetail.DtCustom2 = ValidateDataTime(GetColumnValue(dr, "DT_CUSTOM2"));
            dispatchDetail.DtCustom3 = ValidateDataTime(GetColumnValue(dr, "DT_CUSTOM3"));
            dispatchDetail.DtCustom4 = ValidateDataTime(GetColumnValue(dr, "DT_CUSTOM4"));
            dispatchDetail.DtFirstResp = ValidateDataTime(GetColumnValue(dr, "DT_FIRSTRESP"));
            dispatchDetail.DtInjury =  ValidateDataTime(GetColumnValue(dr, "DT_INJURY"));
            dispatchDetail.DtInquarters = ValidateDataTime(GetColumnValue(dr, "DT_INQUARTERS"));
            dispatchDetail.DtLvbed = ValidateDataTime(GetColumnValue(dr, "DT_LVBED"));
            dispatchDetail.DtNotified = ValidateDataTime(GetColumnValue(dr, "DT_NOTIFIED"));
            dispatchDetail.DtStandby = ValidateDataTime(GetColumnValue(dr, "DT_STANDBY"));
            dispatchDetail.DtTxCare = ValidateDataTime(GetColumnValue(dr, "DT_TXCARE"));
            dispatchDetail.EmdCard = GetColumnValue(dr, "EMD_CODE");
            dispatchDetail.Ifr = GetColumnValue(dr, "IFR").GetDecimal();
            dispatchDetail.Gps_lat = GetColumnValue(dr, "GPS_LAT");
            dispatchDetail.Gps_lon = GetColumnValue(dr, "GPS_LON");
            // Mileage values use GetNullableDecimal, unlike the ids above. Lpm_atrec, Lpm_atref,
            // Lpm_end, Lpm_start and Lpm_tot come from the MILES_* and TOT_MILES columns, and
            // SaveChart copies them into the LPM_* columns.
            dispatchDetail.Lpm = GetColumnValue(dr, "LPM").GetNullableDecimal();
            dispatchDetail.Lpm_atrec = GetColumnValue(dr, "MILES_REC").GetNullableDecimal();
            dispatchDetail.Lpm_atref = GetColumnValue(dr, "MILES_REF").GetNullableDecimal();
            dispatchDetail.Lpm_end = GetColumnValue(dr, "MILES_END").GetNullableDecimal();
            dispatchDetail.Lpm_start = GetColumnValue(dr, "MILES_START").GetNullableDecimal();
            dispatchDetail.Lpm_tot = GetColumnValue(dr, "TOT_MILES").GetNullableDecimal();
            dispatchDetail.Refmd_name = GetColumnValue(dr, "REQUESTOR_NAME");
            dispatchDetail.Local_id = GetColumnValue(dr, "SECONDARY_RECORD_ID");
            // These column names contain a dot and are looked up as literal names in the row's
            // table.
            dispatchDetail.Ih = GetColumnValue(dr, "IH.EVTEZA_ID").GetDecimal();
            dispatchDetail.Sched = GetColumnValue(dr, "SCHEDULED.EVTEZA_ID").GetDecimal();
            // REQUESTOR_NAME fills both Refmd_name and RefMD. SaveChart writes RefMD to REF_MD
            // only when REF_TYPE is 0.
            dispatchDetail.RefMD = GetColumnValue(dr, "REQUESTOR_NAME");
            dispatchDetail.Tail_number = GetColumnValue(dr, "UNIT_REGISTRATION");
            return dispatchDetail;
        }

        /// <summary>
        /// Gets the column value.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns></returns>
        private static string GetColumnValue(DataRow dr, string columnName)
        {
            // Checks that the column exists before indexing, because DataRow's string indexer
            // throws for an unknown column. It returns string.Empty in that case so callers can
            // concatenate and parse the result without null checks.
            if (dr.Table.Columns.Contains(columnName))
            {
                return dr[columnName].ToSafeString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the column value.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns></returns>
        private static object GetColumnValueAsObject(DataRow dr, string columnName)
        {
            // Returns the cell as stored (which may be DBNull.Value), or null when the column is
            // missing. Only for the "PT_DOB" column, matched case-insensitively, is the text
            // parsed to a DateTime; if that parse fails, the raw cell is returned unchanged.
            if (dr.Table.Columns.Contains(columnName))
            {
                if (columnName.Equals("PT_DOB", StringComparison.InvariantCultureIgnoreCase))
                {
                    DateTime dob;
                    if (DateTime.TryParse(dr[columnName].ToSafeString(), out dob))
                    {
                        return dob;
                    }
                    else
                    {
                        return dr[columnName];
                    }
                }
                else
                {
                    return dr[columnName];
                }
            }
            return null;
        }

        /// <summary>
        /// Turns CAD timestamp text into a DateTime? and returns null for null, empty or unparsable
        /// input. Parsing uses DateTime.TryParse with the current culture, so a time-only string
        /// such as "14:05:00" parses to that time on today's date.
        /// </summary>
        private static DateTime? ValidateDataTime(string inputDateTime)
        {
            ///==== if length of date time is more than 18 then, need to remove time zone information.
            if (!string.IsNullOrEmpty(inputDateTime) && inputDateTime.Length > 18
                && (inputDateTime[inputDateTime.Length - 6] == '+' || inputDateTime[inputDateTime.Length - 6] == '-')
                && inputDateTime[inputDateTime.Length - 3] == ':')
            {

                // Strips a trailing six-character "+hh:mm" or "-hh:mm" offset. For example,
                // "2014-03-05T10:20:30-07:00" becomes "2014-03-05T10:20:30" and is then parsed as
                // local wall-clock time, not shifted into the machine's time zone. Any other value
                // is parsed as it stands.
                inputDateTime = inputDateTime.Remove(inputDateTime.Length - 6);
            }
            
            ///=== convert input date to output.
            DateTime outputDateTime;
            // TryParse is used rather than Parse, so bad input ends in null instead of an
            // exception inside the per-row mapping loop.
            if (DateTime.TryParse(inputDateTime, out outputDateTime))
            {
                return outputDateTime;
            }
            return null;
        }

        #endregion
       
        #region IControllerBase Members
        /// <summary>
        /// Attaches the model.
        /// </summary>
        /// <param name="dispatchViewModel">The dispatch view model.</param>
        /// <param name="homeViewModel">The home view model.</param>
        public void AttachModel(DispatchViewModel dispatchViewModel, HomeViewModel homeViewModel)
        {
            // Must run before any CAD data can appear. It sets the view models that the
            // communication handlers check for, wires the commands, loads template rows, fills the
            // Units and Bases lookups, installs the call filter and finally selects the configured
            // unit and base. The Tracer is disposed when the using block ends.
            using (new Tracer("DispatchChartController-AttachModel"))
            {
                this.dispatchViewModel = dispatchViewModel;
                // CreateChart is guarded by CanCreateChart, so the command stays disabled until a
                // call is selected.
                this.dispatchViewModel.RefreshCommand = new RelayCommand<DispatchViewModel>(this.RefreshDispatchDetails);
                this.dispatchViewModel.CreateChartCommand = new RelayCommand<DispatchViewModel>(this.CreateChart, this.CanCreateChart);
                this.homeViewModel = homeViewModel;
                // These rows are fetched here and fetched again in SaveChart. cmdfac and region
                // are fetched only here, so SaveChart depends on AttachModel having run first.
                this.prMain = this.dispatchService.PRMainDetails;
                this.prAddressRef = this.dispatchService.GetTableRow("PR_ADDRESS");
                this.prAddressRec = this.dispatchService.GetTableRow("PR_ADDRESS");
                this.ptMain = this.dispatchService.GetTableRow("PT_MAIN");
                this.cmdfac = this.chartService.GetTableRow("CMDFAC", new Dictionary<string, object>());
                this.region = this.chartService.GetTableRow("REGION", new Dictionary<string, object>());
                // SaveChart reads SERVICE_ID, PR_LPM and PR_ODOM from this row when it is
                // present, and CreateChart checks it too.
                this.service = this.dispatchService.Services;
                // Asks for a CAD refresh. The data comes back through UpdatedCadData once
                // homeViewModel is set just above.
                this.communication.RefreshCAD();
                /// <summary>
                /// fill the Units
                /// </summary>
                this.dispatchViewModel.Units = new ObservableCollection<LookupValue>(unitSettingService.GetAllUnits());
                // A blank entry with a null Value heads each list. Choosing it removes that part
                // of the filter, because the filter ignores a selection whose Value is null.
                this.dispatchViewModel.Units.Insert(0, new LookupValue() { Display = string.Empty, Value = null });
                /// <summary>
                /// fill the bases
                /// </summary>
                this.dispatchViewModel.Bases = new ObservableCollection<LookupValue>(unitSettingService.GetAllBases());
                this.dispatchViewModel.Bases.Insert(0, new LookupValue() { Display = string.Empty, Value = null });
                /// <summary>
                /// attach the selected unit and base saving events
                /// </summary>
                this.AddWeakEventListener(this.dispatchViewModel, this.OnUnitChanged, "SelectedUnit");
                this.AddWeakEventListener(this.dispatchViewModel, this.OnUnitChanged, "SelectedBase");
                // Selecting a call writes an audit entry and hooks that call's tab changes.
                this.AddWeakEventListener(this.dispatchViewModel, this.OnSelectedDispatchCallDetailChanged, "SelectedDispatchCallDetail");
                // The default view is shared by every binding to DispatchCalls that uses it, so
                // this filter applies wherever the collection is shown through its default view.
                this.filterLookupValueForSearch = CollectionViewSource.GetDefaultView(dispatchViewModel.DispatchCalls);
                // A call passes when its unit and its base are each either unselected or equal to
                // the selection by string form. For example, a SelectedUnit.Value of 1758 with no
                // base selected keeps only calls whose UnitDetail.UnitId prints as "1758". Both
                // sides go through ToSafeString, so the two values must format identically to
                // match.
                this.filterLookupValueForSearch.Filter = (object o) =>
                {
                    string unitSearchText = string.Empty;
                    string baseSearchText = string.Empty;

                    var dispCall = o as DispatchCallDetails;
                    if (this.dispatchViewModel.SelectedUnit != null && this.dispatchViewModel.SelectedUnit.Value != null)
                    {
                        unitSearchText = this.dispatchViewModel.SelectedUnit.Value.ToSafeString();
                    }
                    if (this.dispatchViewModel.SelectedBase != null && this.dispatchViewModel.SelectedBase.Value != null)
                    {
                        baseSearchText = this.dispatchViewModel.SelectedBase.Value.ToSafeString();
                    }

                    return ((string.IsNullOrEmpty(unitSearchText) || dispCall.UnitDetail.UnitId.ToSafeString().Equals(unitSearchText)) &&
                    (string.IsNullOrEmpty(baseSearchText) || dispCall.BaseDetail.BaseId.ToSafeString().Equals(baseSearchText)));

                };

                /// <summary>
                /// mark the selected base and Unit.
                /// </summary>
                this.dispatchViewModel.SelectedUnit = this.dispatchViewModel.Units.FirstOrDefault(u => u.Value.ToSafeString().Equals(configurationService.GetSetting("UnitId")));
                this.dispatchViewModel.SelectedBase = this.dispatchViewModel.Bases.FirstOrDefault(u => u.Value.ToSafeString().Equals(configurationService.GetSetting("BaseId")));

            }
        }

        /// <summary>
        /// Ons the unit changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void OnUnitChanged(object source, PropertyChangedEventArgs args)
        {
            // Re-runs the filter predicate over DispatchCalls. The predicate reads SelectedUnit
            // and SelectedBase at that moment, so nothing else needs updating.
            this.filterLookupValueForSearch.Refresh();
        }

        /// <summary>
        /// Ons the selected dispatch call detail changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void OnSelectedDispatchCallDetailChanged(object source, PropertyChangedEventArgs args)
        {
            // Writes an audit entry such as "Dispatch #123" for the newly selected call. Clearing
            // the selection writes nothing and leaves the listeners on earlier calls in place.
            if (dispatchViewModel.SelectedDispatchCallDetail != null)
            {
                // Removing the listener first keeps a single tab-change listener per call, however
                // often that call is reselected.
                SaveAuditCADDescription("Dispatch #" + dispatchViewModel.SelectedDispatchCallDetail.DispatchId);
                // Each selected call keeps one weak listener, however often it is selected
                // again, so each tab change is audited once.
                RemoveWeakEventListener(dispatchViewModel.SelectedDispatchCallDetail, OnTabChanged);
                AddWeakEventListener(dispatchViewModel.SelectedDispatchCallDetail, OnTabChanged);
            }
        }

        /// <summary>
        /// Ons the tab changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void OnTabChanged(object source, PropertyChangedEventArgs args)
        {
            // Runs when a hooked call raises a property change, but it reads the currently
            // selected call rather than the source. It logs only when that call has a non-empty
            // SelectedTab; for example, id 123 and tab "Details" give "Dispatch #123 Details".
            if (dispatchViewModel.SelectedDispatchCallDetail != null)
            {
                string selectedTab = dispatchViewModel.SelectedDispatchCallDetail.SelectedTab;
                if (!string.IsNullOrEmpty(selectedTab))
                {
                    SaveAuditCADDescription("Dispatch #" + dispatchViewModel.SelectedDispatchCallDetail.DispatchId + " " + selectedTab);
                }
            }
        }

        /// <summary>
        /// Saves the audit CAD description.
        /// </summary>
        /// <param name="description">The description.</param>
        private void SaveAuditCADDescription(string description)
        {
            // Single path for CAD audit entries from selection, tab and chart-creation events. The
            // text is passed unchanged to dispatchService.SaveAuditCAD.
            dispatchService.SaveAuditCAD(description);
        }


        /// <summary>
        /// Used to compare the text
        /// </summary>
        /// <param name="nodeText"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public static bool MatchFound(string nodeText, string searchText)
        {
            // Only nodeText is trimmed; searchText is used as given. string.Contains is ordinal
            // and case-sensitive, so " abc " matches "abc", but "ABC" does not match "abc".
            return (nodeText.Trim().Contains(searchText));
        }
        /// <summary>
        /// Refreshs the cad.
        /// </summary>
        public void RefreshCAD()
        {
            // Only requests new data. The rows arrive later through the UpdatedCadData event and
            // replace DispatchCalls in communication_UpdatedCADData.
            communication.RefreshCAD();
        }

        /// <summary>
        /// Refresh the CAD details.
        /// </summary>
        /// <param name="model"></param>
        private void RefreshDispatchDetails(DispatchViewModel model)
        {
            // Target of RefreshCommand. The command parameter is ignored because the refresh goes
            // through the communication object.
            communication.RefreshCAD();

        }

        /// <summary>
        ///  Create the chart and navigate to chart control, if chart already created navigate to chart.
        /// </summary>
        /// <param name="model"></param>
        private void CreateChart(DispatchViewModel model)
        {
            /// check if current user is assigned to crew member.
            if (!unitSettingController.GetAllCrewMembers().Contains(FenveVoContext.Current.CurrentUser.UserId))
            {
                // A user who is not in the crew list gets no chart: HomeController is messaged
                // instead, and nothing is saved.
                messenger.Send<object, HomeController>("ClosedNotCrewUser");
                return;
            }

            // Continues only with a selected call and a PR_MAIN row loaded by AttachModel. When
            // the SERVICE row's PR_DISPATCH_ID_UNIQUE reads "1", a dispatch id that already has a
            // PR_MAIN record shows an information box and stops. Otherwise, or when that flag is
            // not "1" or there is no SERVICE row, the chart is saved, and it is opened only if the
            // save reports success.
            if (model != null && model.SelectedDispatchCallDetail != null && this.prMain != null)
            {
                if (this.service != null && this.service[ColumnStringDeclarations.PR_DISPATCH_ID_UNIQUE].ToString() == "1")
                {
                    if (this.dispatchService.GetDispatchDetailsFromPRMain(model.SelectedDispatchCallDetail.DispatchId))
                    {
                        messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.CreateChart, CustomDialogIcon.Information);
                        return;
                    }
                    if (this.SaveChart(model))
                    {
                        this.OpenChart();
                    }
                }
                else
                {
                    if (this.SaveChart(model))
                    {
                        this.OpenChart();
                    }
                }
            }
        }

        /// <summary>
        /// fetches recommended facilities for input grid string
        /// </summary>
        /// <param name="sceneGrid">"PR_GRIDREF+" and <![CDATA[<]]>= [SCENEGRID] and + [SCENEGRID]+ <="+"""+"
        /// Applicable only for new chart created.</param>
        /// <returns></returns>
        System.Data.DataTable GetRecommendedFacilities(string sceneGrid)
        {
            // Queries TB_RECOMMENDED_FACILITY for rows whose SCENEGRID equals the grid text from
            // index 10 onward. Substring(10) throws for strings shorter than 10 characters, which
            // is why SaveChart checks Length >= 10 first. A 10-character grid yields an empty
            // search value, and a 14-character grid yields its last four characters.
            return DataContext.Current.Query(TableStringDeclarations.TB_RECOMMENDED_FACILITY).
                                                  SelectAllColumns().
                                                  Where(new { SCENEGRID = sceneGrid.Substring(10) }).AsTable();
        }

        /// <summary>
        /// Save the chart in the Local DB
        /// </summary>
        /// <param name="model">Model containing dispatch information.</param>
        /// <returns>Whether the chart was saved.</returns>
        private bool SaveChart(DispatchViewModel model)
        {

            // Reference or receiving type value whose side is written into a HOSPITAL row and
            // saved with SaveHospital, instead of into a PR_ADDRESS row.
            const int TYPE_FACILITY = 2;

            System.Data.DataTable dtRecommendedFacility;
            bool isChartSaved = true;
            // These six template rows are fetched again on every save rather than reusing the ones
            // loaded earlier. cmdfac, region and service are still the rows from AttachModel.
            this.prMain = this.dispatchService.PRMainDetails;
            this.prAddressRef = this.dispatchService.GetTableRow("PR_ADDRESS");
            this.prAddressRec = this.dispatchService.GetTableRow("PR_ADDRESS");
            this.prRecommendedFacility = this.dispatchService.GetTableRow("PR_RECOMMENDED_FACILITY");
            this.ptMain = this.dispatchService.GetTableRow("PT_MAIN");
            this.hospital = this.dispatchService.GetTableRow("HOSPITAL");
            this.prMain[ColumnStringDeclarations.DISPID] = model.SelectedDispatchCallDetail.DispatchId;
            // For base and unit, a positive id from the call is used first. Otherwise the
            // configured setting is used, and a setting of "0" becomes null. For example, a call
            // with UNIT_ID "0" and a UnitId setting of "42" stores the setting string "42".
            if (model.SelectedDispatchCallDetail.BaseDetail != null && model.SelectedDispatchCallDetail.BaseDetail.BaseId > 0)
            {
                this.prMain[ColumnStringDeclarations.BASE_ID] = model.SelectedDispatchCallDetail.BaseDetail.BaseId;
            }
            else
            {
                this.prMain[ColumnStringDeclarations.BASE_ID] = configurationService.GetSetting("BaseId").Equals("0") ? null : configurationService.GetSetting("BaseId");
            }
            if (model.SelectedDispatchCallDetail.UnitDetail != null && model.SelectedDispatchCallDetail.UnitDetail.UnitId > 0)
            {
                this.prMain[ColumnStringDeclarations.UNIT_ID] = model.SelectedDispatchCallDetail.UnitDetail.UnitId;
            }
            else
            {
                this.prMain[ColumnStringDeclarations.UNIT_ID] = configurationService.GetSetting("UnitId").Equals("0") ? null : configurationService.GetSetting("UnitId");
            }
            this.prMain[ColumnStringDeclarations.RESPONSE_CODE] = model.SelectedDispatchCallDetail.ResponseCodeId;
            this.prMain[ColumnStringDeclarations.DISPCOMP] = model.SelectedDispatchCallDetail.CategoryId;
            // Only when the SERVICE row has a PR_PTCAT_DISP_MAP property with a value above 0 does
            // CATEGORY also receive the call's CategoryId; otherwise only DISPCOMP gets it.
            if (this.service != null && this.service.PropertyNames.Contains("PR_PTCAT_DISP_MAP") && this.service["PR_PTCAT_DISP_MAP"].GetDecimal() > 0) {
                //If it is independent map;we need to set both dispatch complaint and category
                this.prMain[ColumnStringDeclarations.CATEGORY] = model.SelectedDispatchCallDetail.CategoryId;
            }
            this.prMain[ColumnStringDeclarations.OUTCOME] = model.SelectedDispatchCallDetail.OutcomeId;
            // SetValuePrMain skips null values and years up to 1900, so a timestamp the CAD did
            // not send leaves the column as the template row had it.
            SetValuePrMain(ColumnStringDeclarations.DT_ARVREC, model.SelectedDispatchCallDetail.AtReceiving);
            SetValuePrMain(ColumnStringDeclarations.DT_ARRIVE, model.SelectedDispatchCallDetail.AtReferring);
            SetValuePrMain(ColumnStringDeclarations.DT_AVAILABLE, model.SelectedDispatchCallDetail.Available);
            SetValuePrMain(ColumnStringDeclarations.DT_CANCEL, model.SelectedDispatchCallDetail.Canceled);
            SetValuePrMain(ColumnStringDeclarations.DT_DISP, model.SelectedDispatchCallDetail.Dispatched);
            SetValuePrMain(ColumnStringDeclarations.DT_ENROUTE, model.SelectedDispatchCallDetail.Enroute);
            SetValuePrMain(ColumnStringDeclarations.DT_LVREF, model.SelectedDispatchCallDetail.LeaveReferring);
            SetValuePrMain(ColumnStringDeclarations.DT_REC, model.SelectedDispatchCallDetail.Received);
            SetValuePrMain(ColumnStringDeclarations.DT_CUSTOM_TIME1, model.SelectedDispatchCallDetail.DtCustom1);
            SetValuePrMain(ColumnStringDeclarations.DT_CUSTOM_TIME2, model.SelectedDispatchCallDetail.DtCustom2);
            SetValuePrMain(ColumnStringDeclarations.DT_CUSTOM_TIME3, model.SelectedDispatchCallDetail.DtCustom3);
            SetValuePrMain(ColumnStringDeclarations.DT_CUSTOM_TIME4, model.SelectedDispatchCallDetail.DtCustom4);
            SetValuePrMain(ColumnStringDeclarations.DT_FRESP, model.SelectedDispatchCallDetail.DtFirstResp);
            SetValuePrMain(ColumnStringDeclarations.DT_INJURY, model.SelectedDispatchCallDetail.DtInjury);
            SetValuePrMain(ColumnStringDeclarations.DT_INQTRS, model.SelectedDispatchCallDetail.DtInquarters);
            SetValuePrMain(ColumnStringDeclarations.DT_LVPT, model.SelectedDispatchCallDetail.DtLvbed);
            SetValuePrMain(ColumnStringDeclarations.DT_NOTIFY, model.SelectedDispatchCallDetail.DtNotified);
            SetValuePrMain(ColumnStringDeclarations.DT_STANDBY, model.SelectedDispatchCallDetail.DtStandby);
            SetValuePrMain(ColumnStringDeclarations.DT_TXCARE, model.SelectedDispatchCallDetail.DtTxCare);
            this.prMain[ColumnStringDeclarations.IH] = model.SelectedDispatchCallDetail.Ih;
            this.prMain[ColumnStringDeclarations.SCHED] = model.SelectedDispatchCallDetail.Sched;
            this.prMain[ColumnStringDeclarations.EMD_CARD] = model.SelectedDispatchCallDetail.EmdCard;
            this.prMain[ColumnStringDeclarations.IFR] = model.SelectedDispatchCallDetail.Ifr;
            this.prMain[ColumnStringDeclarations.LPM_PT] = model.SelectedDispatchCallDetail.Lpm;
            this.prMain[ColumnStringDeclarations.LPM_END] = model.SelectedDispatchCallDetail.Lpm_end;
            this.prMain[ColumnStringDeclarations.LPM_ATREC] = model.SelectedDispatchCallDetail.Lpm_atrec;
            this.prMain[ColumnStringDeclarations.LPM_ATREF] = model.SelectedDispatchCallDetail.Lpm_atref;
            this.prMain[ColumnStringDeclarations.LPM_START] = model.SelectedDispatchCallDetail.Lpm_start;
            this.prMain[ColumnStringDeclarations.LPM_TOT] = model.SelectedDispatchCallDetail.Lpm_tot;
            this.prMain[ColumnStringDeclarations.TRIAGE_COLOR] = model.SelectedDispatchCallDetail.Triage;
            this.prMain[ColumnStringDeclarations.LOCALID] = model.SelectedDispatchCallDetail.Local_id;
            this.prMain[ColumnStringDeclarations.REC_ID] = model.SelectedDispatchCallDetail.ReceivedId;
            this.prMain[ColumnStringDeclarations.REF_ID] = model.SelectedDispatchCallDetail.ReferenceId;
            this.prMain[ColumnStringDeclarations.REC_TYPE] = model.SelectedDispatchCallDetail.ReceivedType;
            this.prMain[ColumnStringDeclarations.REF_TYPE] = model.SelectedDispatchCallDetail.ReferenceType;
            this.prMain[ColumnStringDeclarations.TAIL_NUMBER] = model.SelectedDispatchCallDetail.Tail_number;
            // Checks the REF_TYPE value just written to prMain; REF_MD is filled only when it is
            // 0.
            if (this.prMain[ColumnStringDeclarations.REF_TYPE].GetDecimal() == 0)
            {
                this.prMain[ColumnStringDeclarations.REF_MD] = model.SelectedDispatchCallDetail.RefMD;
            }
            this.prMain[ColumnStringDeclarations.REC_MODE] = model.SelectedDispatchCallDetail.ReceivedMode;
            this.prMain[ColumnStringDeclarations.SCENEGRID] = model.SelectedDispatchCallDetail.ReferringGrid;
            this.prMain[ColumnStringDeclarations.REF_MODE] = model.SelectedDispatchCallDetail.ReferenceMode;
            this.prMain[ColumnStringDeclarations.HPI] = model.SelectedDispatchCallDetail.Comments;
            // Audit columns: the creation time comes from the local clock and the creating user is
            // the current context's user id.
            this.prMain["CREATED_WHEN"] = DateTime.Now;
            this.prMain["CREATED_BY"] = FenveVoContext.Current.CurrentUser.UserId;
            // SERVICE_ID, LPM_LPM and LPM_ODOM fall back to null when there is no SERVICE row.
            // cmdfac and region have no such check and are read from the rows AttachModel loaded.
            this.prMain["SERVICE_ID"] = this.service != null ? this.service["SERVICE_ID"] : null;
            this.prMain["CMDFAC_ID"] = this.cmdfac["CMDFAC_ID"];
            this.prMain["REGION_ID"] = this.region["REGION_ID"];
            this.prMain["LPM_LPM"] = this.service != null ? this.service["PR_LPM"] : null;
            this.prMain["LPM_ODOM"] = this.service != null ? this.service["PR_ODOM"] : null;
            // The referring side is chosen by type. Type 0 fills the PR_ADDRESS row with REFREC 1;
            // TYPE_FACILITY writes the details into a HOSPITAL row keyed by ReferenceId and saves
            // it at once; any other type stores only the zip on PR_MAIN. For example, REF_TYPE "1"
            // takes the last branch.
            if (model.SelectedDispatchCallDetail.ReferenceType == 0)
            {
                this.prAddressRef[ColumnStringDeclarations.NAME] = model.SelectedDispatchCallDetail.ReferringName;
                this.prAddressRef[ColumnStringDeclarations.REFREC] = 1;
                this.prAddressRef[ColumnStringDeclarations.ADDR1] = model.SelectedDispatchCallDetail.ReferringAddress;
                this.prAddressRef[ColumnStringDeclarations.CITY] = model.SelectedDispatchCallDetail.ReferringCity;
                this.prAddressRef[ColumnStringDeclarations.STATE] = model.SelectedDispatchCallDetail.ReferringState;
                this.prAddressRef[ColumnStringDeclarations.ZIP] = model.SelectedDispatchCallDetail.ReferringZip;
            }
            else if (model.SelectedDispatchCallDetail.ReferenceType == TYPE_FACILITY)
            {
                this.hospital[ColumnStringDeclarations.HOSP_ID] = model.SelectedDispatchCallDetail.ReferenceId;
                this.hospital[ColumnStringDeclarations.NAME] = model.SelectedDispatchCallDetail.ReferringName;
                this.hospital[ColumnStringDeclarations.ADDR1] = model.SelectedDispatchCallDetail.ReferringAddress;
                this.hospital[ColumnStringDeclarations.CITY] = model.SelectedDispatchCallDetail.ReferringCity;
                this.hospital[ColumnStringDeclarations.STATE] = model.SelectedDispatchCallDetail.ReferringState;
                this.hospital[ColumnStringDeclarations.ZIP] = model.SelectedDispatchCallDetail.ReferringZip;
                this.dispatchService.SaveHospital(this.hospital);
            }
            else
            {
                this.prMain[ColumnStringDeclarations.REF_ZIP] = model.SelectedDispatchCallDetail.ReferringZip;
            }

            // Stored as "lat,lon", only when both parts are present.
            if (!string.IsNullOrEmpty(model.SelectedDispatchCallDetail.Gps_lat) && !string.IsNullOrEmpty(model.SelectedDispatchCallDetail.Gps_lon))
            {
                this.prMain[ColumnStringDeclarations.VEHCGPS] = model.SelectedDispatchCallDetail.Gps_lat + "," + model.SelectedDispatchCallDetail.Gps_lon;
            }
            // Scene GPS uses the referring coordinates, with the same rule as the vehicle GPS
            // above that both parts must be present.
            if (!string.IsNullOrEmpty(model.SelectedDispatchCallDetail.ReferringLatitude) && !string.IsNullOrEmpty(model.SelectedDispatchCallDetail.ReferringLongitude))
            {
                this.prMain[ColumnStringDeclarations.SCENEGPS] = model.SelectedDispatchCallDetail.ReferringLatitude + "," + model.SelectedDispatchCallDetail.ReferringLongitude;
            }
            // The receiving side mirrors the referring one with REFREC 2, except that types other
            // than 0 and TYPE_FACILITY write nothing for this side, not even a zip.
            if (model.SelectedDispatchCallDetail.ReceivedType == 0)
            {
                this.prAddressRec[ColumnStringDeclarations.NAME] = model.SelectedDispatchCallDetail.ReceivingName;
                this.prAddressRec[ColumnStringDeclarations.REFREC] = 2;
                this.prAddressRec[ColumnStringDeclarations.ADDR1] = model.SelectedDispatchCallDetail.ReceivingAddress;
                this.prAddressRec[ColumnStringDeclarations.CITY] = model.SelectedDispatchCallDetail.ReceivingCity;
                this.prAddressRec[ColumnStringDeclarations.STATE] = model.SelectedDispatchCallDetail.ReceivingState;
                this.prAddressRec[ColumnStringDeclarations.ZIP] = model.SelectedDispatchCallDetail.ReceivingZip;
            }
            else if (model.SelectedDispatchCallDetail.ReceivedType == TYPE_FACILITY)
            {
                // A new HOSPITAL row is fetched so that the receiving facility is saved from its
                // own row, separate from any row the referring branch already filled and saved.
                this.hospital = this.dispatchService.GetTableRow("HOSPITAL");
                this.hospital[ColumnStringDeclarations.HOSP_ID] = model.SelectedDispatchCallDetail.ReceivedId;
                this.hospital[ColumnStringDeclarations.NAME] = model.SelectedDispatchCallDetail.ReceivingName;
                this.hospital[ColumnStringDeclarations.ADDR1] = model.SelectedDispatchCallDetail.ReceivingAddress;
                this.hospital[ColumnStringDeclarations.CITY] = model.SelectedDispatchCallDetail.ReceivingCity;
                this.hospital[ColumnStringDeclarations.STATE] = model.SelectedDispatchCallDetail.ReceivingState;
                this.hospital[ColumnStringDeclarations.ZIP] = model.SelectedDispatchCallDetail.ReceivingZip;
                this.dispatchService.SaveHospital(this.hospital);
            }

            if (!string.IsNullOrEmpty(model.SelectedDispatchCallDetail.ReceivingLatitude) && !string.IsNullOrEmpty(model.SelectedDispatchCallDetail.ReceivingLongitude))
            {
                this.prMain[ColumnStringDeclarations.DESTGPS] = model.SelectedDispatchCallDetail.ReceivingLatitude + "," + model.SelectedDispatchCallDetail.ReceivingLongitude;
            }
            this.ptMain[ColumnStringDeclarations.FNAME] = model.SelectedDispatchCallDetail.PatientFirstName;
            this.ptMain[ColumnStringDeclarations.LNAME] = model.SelectedDispatchCallDetail.PatientLastName;
            this.ptMain[ColumnStringDeclarations.ADDR1] = model.SelectedDispatchCallDetail.PatientAddress;
            this.ptMain[ColumnStringDeclarations.CITY] = model.SelectedDispatchCallDetail.PatientCity;
            this.ptMain[ColumnStringDeclarations.STATE] = model.SelectedDispatchCallDetail.PatientState;
            this.ptMain[ColumnStringDeclarations.ZIP] = model.SelectedDispatchCallDetail.PatientZip;
            this.ptMain[ColumnStringDeclarations.AGE] = model.SelectedDispatchCallDetail.PatientAge;
            // AGE_TYPE is lower-cased again here, and a null value stays null.
            this.ptMain[ColumnStringDeclarations.AGE_TYPE] = model.SelectedDispatchCallDetail.PatientAgeType != null ? model.SelectedDispatchCallDetail.PatientAgeType.ToSafeString().ToLower() : null;
            this.ptMain[ColumnStringDeclarations.DOB] = model.SelectedDispatchCallDetail.PatientDob;
            // The SSN is trimmed and passed through GetValidSsn before it is stored.
            this.ptMain[ColumnStringDeclarations.SSN] = this.GetValidSsn(model.SelectedDispatchCallDetail.PatientSSN.ToSafeString().Trim());
            // One call saves PR_MAIN, both address rows and PT_MAIN. Its result is what this
            // method returns, whether or not facilities are saved afterward.
            isChartSaved = this.dispatchService.SaveChart(this.prMain, this.prAddressRef, this.prAddressRec, this.ptMain);
            /// save recommended facilities
            if (!string.IsNullOrEmpty(model.SelectedDispatchCallDetail.ReferringGrid) && 
                                        model.SelectedDispatchCallDetail.ReferringGrid.Length >= 10)
            {
                // Recommended facilities are looked up only for a grid of at least 10 characters.
                // They are stored only when the chart saved and at least one facility matched, and
                // they are linked through the prMain row just saved.
                dtRecommendedFacility = this.GetRecommendedFacilities(model.SelectedDispatchCallDetail.ReferringGrid);
                //If facilities are found and chart was successfully save.
                if (isChartSaved && dtRecommendedFacility.Rows.Count>0)
                {
                    dispatchService.SaveRecommendedFacilities(prMain, dtRecommendedFacility);
                }
            }

            return isChartSaved;
        }

        /// <summary>
        /// get the ssn in valid format if not null and does not contain '-'.
        /// </summary>
        /// <param name="ssn">ssn value of patient</param>
        /// <returns>returns the corrected ssn.</returns>
        private string GetValidSsn(string ssn)
        {
            // Inserts dashes into a dash-free string of 9 or more characters, using its first
            // nine. For example, "123456789" becomes "123-45-6789", and "1234567890" also becomes
            // "123-45-6789". A value that is null, empty, shorter than 9 or already contains a
            // dash is returned unchanged.
            if (!string.IsNullOrEmpty(ssn) && ssn.Length >= 9 && !ssn.Contains("-"))
            {
                return string.Format("{0}-{1}-{2}", ssn.Substring(0, 3), ssn.Substring(3, 2), ssn.Substring(5, 4));
            }
            return ssn;
        }

        /// <summary>
        /// Sets the value of PR table.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="datetime">The datetime.</param>
        private void SetValuePrMain(string columnName, DateTime? datetime)
        {
            // Leaves the column untouched for null or for any year up to 1900, so 1900-01-01 is
            // skipped and 1901-01-01 is written. Values that ValidateDataTime could not parse
            // arrive here as null.
            if (datetime != null)
            {
                if (datetime.Value.Year > 1900)
                {
                    this.prMain[columnName] = datetime;
                }
            }
        }

        /// <summary>
        /// Open the chart if already created
        /// </summary>
        private void OpenChart()
        {
            // Runs after a successful SaveChart and reads PRID and PTID from prMain as they stand
            // after the save. An empty PRID leaves chartId at 0, which is passed to
            // GetChartDetails as is.
            decimal chartId = 0;
            ChartDetails chartDetails = null;

            if (this.prMain[ColumnStringDeclarations.PRID].ToSafeString().Length > 0)
            {
                chartId = Convert.ToDecimal(this.prMain[ColumnStringDeclarations.PRID].ToString());
            }

            chartDetails = this.chartService.GetChartDetails(chartId);
            chartDetails.PTID = this.prMain[ColumnStringDeclarations.PTID].GetDecimal();
            // The chart details are marked as opened from CAD and receive the selected call's
            // Location display string.
            chartDetails.Location = dispatchViewModel.SelectedDispatchCallDetail != null ? dispatchViewModel.SelectedDispatchCallDetail.Location : string.Empty;
            chartDetails.IsOpenedFromCad = true;
            // ChartViewModels maps open chart view models to chart ids. If this id is already
            // open, the user is asked, and on OK the first matching window is activated instead of
            // a second one being opened; Cancel does nothing.
            if (FenveVoContext.Current.ChartViewModels.ContainsValue(chartId))
            {
                if (this.messageBoxService.ShowOkCancel(StringDeclarations.ChartOpenConfirmation, MessageDeclarations.ChartReopen, CustomDialogIcon.Information) == CustomDialogResult.Ok)
                {
                    var chartViewModel = FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(chartId)).FirstOrDefault().Key as ChartViewModel;
                    chartViewModel.ActivateWindow();
                }
            }
            else
            {
                // A new chart window is built through the injected factory delegate from the
                // details above and shown. The audit entry records the dispatch id.
                SaveAuditCADDescription(string.Format("Dispatch #{0} and Create Chart was pressed.", dispatchViewModel.SelectedDispatchCallDetail.DispatchId));
                this.lazyLoadChartControllerUsingChartDetails.Invoke(chartDetails).Show(); ;
            }
        }

        /// <summary>
        /// Used to check whether the dispatch be save or not.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool CanCreateChart(DispatchViewModel model)
        {
            // Enables Create Chart only when a call is selected. The crew and duplicate checks
            // happen later, inside CreateChart.
            var status = false;
            if (model != null && model.SelectedDispatchCallDetail != null)
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Builds a DataTable named "CADData" whose column names are ones GetDispatchDetails reads,
        /// and adds three rows. Columns not added here, such as the DT_CUSTOM and mileage columns,
        /// come out empty or null from GetDispatchDetails.
        /// </summary>
        private static DataTable GetCADData()
        {
            // The current culture formats the HH:mm:ss text for DT_DISPATCH, and ValidateDataTime
            // parses with the current culture as well.
            CultureInfo cI = CultureInfo.CurrentCulture;
            DataTable dTable = new DataTable("CADData");
            dTable.Columns.Add("DISP_ID");
            dTable.Columns.Add("BASE_NAME");
            dTable.Columns.Add("BASE_ID");
            dTable.Columns.Add("UNIT_NAME");
            dTable.Columns.Add("UNIT_ID");
            dTable.Columns.Add("RESPONSE_CODE_NAME");
            dTable.Columns.Add("RESPONSE_CODE_ID");
            dTable.Columns.Add("MEDICAL_CATEGORY_NAME");
            dTable.Columns.Add("MEDICAL_CATEGORY_ID");
            dTable.Columns.Add("OUTCOME_NAME");
            dTable.Columns.Add("OUTCOME_ID");
            dTable.Columns.Add("DT_ATREC");
            dTable.Columns.Add("DT_ATREF");
            dTable.Columns.Add("DT_AVAILABLE");
            dTable.Columns.Add("DT_CANCELLED");
            dTable.Columns.Add("DT_DISPATCH");
            dTable.Columns.Add("DT_ENROUTE");
            dTable.Columns.Add("DT_LVREF");
            dTable.Columns.Add("DT_RECEIVED");
            dTable.Columns.Add("REF_NAME");
            dTable.Columns.Add("REF_ADDR");
            dTable.Columns.Add("REF_CITY");
            dTable.Columns.Add("REF_STATE");
            dTable.Columns.Add("REF_ZIP");
            dTable.Columns.Add("REF_LAT");
            dTable.Columns.Add("REF_LON");
            dTable.Columns.Add("REC_NAME");
            dTable.Columns.Add("REC_ADDR");
            dTable.Columns.Add("REC_CITY");
            dTable.Columns.Add("REC_STATE");
            dTable.Columns.Add("REC_ZIP");
            dTable.Columns.Add("REC_LAT");
            dTable.Columns.Add("REC_LON");
            dTable.Columns.Add("PT_FNAME");
            dTable.Columns.Add("PT_LNAME");
            dTable.Columns.Add("PT_ADDR");
            dTable.Columns.Add("PT_CITY");
            dTable.Columns.Add("PT_STATE");
            dTable.Columns.Add("PT_ZIP");
            dTable.Columns.Add("COMMENTS");
            dTable.Columns.Add("REF_TYPE");
            dTable.Columns.Add("REC_TYPE");
            dTable.Columns.Add("REF_ID");
            dTable.Columns.Add("REC_ID");
            dTable.Columns.Add("REF_MODE");
            dTable.Columns.Add("REC_MODE");
            dTable.Columns.Add("PT_AGE");
            dTable.Columns.Add("PT_AGE_TYPE");
            dTable.Columns.Add("PT_DOB");
            dTable.Columns.Add("PT_SSN");
            dTable.Columns.Add("REF_GRID");
            //Adding Dispatch Calls
            DataRow row = dTable.NewRow(); 
            // Each row sets only some columns, and unset cells stay DBNull. This row sets REF_TYPE
            // "1" and REC_TYPE "0", so SaveChart would take the zip-only referring branch and fill
            // the receiving PR_ADDRESS row.
            row["DISP_ID"] = "46787";
            row["DT_DISPATCH"] = DateTime.Now.ToString("HH:mm:ss", cI);
            // The column was added as "REF_NAME". The DataRow indexer matches a name
            // case-insensitively when no exact-case column exists, so this fills that column;
            // "REC_Name" below works the same way.
            row["REF_Name"] = "John";
            row["REF_ADDR"] = "100 Example Avenue";
            row["REF_CITY"] = "Las Vegas";
            row["REF_STATE"] = "CF";
            row["REF_ZIP"] = "1";
            row["REC_Name"] = "Miller";
            row["REC_ADDR"] = "12 Sample Street";
            row["REC_CITY"] = "Mumbai";
            row["REC_STATE"] = "MH";
            row["REC_ZIP"] = "400 093";
            row["UNIT_NAME"] = "Unit A";
            row["UNIT_ID"] = "1758";
            row["OUTCOME_NAME"] = "Enroute";
            row["RESPONSE_CODE_ID"] = "1000";
            row["MEDICAL_CATEGORY_ID"] = "10";
            row["RESPONSE_CODE_NAME"] = "RESPONSE_CODE_NAME";
            row["MEDICAL_CATEGORY_NAME"] = "MEDICAL_CATEGORY_NAME";
            // Columns.Add with only a name creates string columns, so DateTime values assigned
            // here are stored as text and later parsed back by ValidateDataTime.
            row["DT_RECEIVED"] = DateTime.Now;
            row["DT_DISPATCH"] = DateTime.Now.ToShortTimeString();
            row["DT_ENROUTE"] = DateTime.Now;
            row["DT_ATREC"] = DateTime.Now;
            row["DT_ATREF"] = DateTime.Now;
            row["DT_AVAILABLE"] = DateTime.Now;
            row["BASE_ID"] = "188";
            row["BASE_NAME"] = "Base1";
            row["DT_CANCELLED"] = DateTime.Now;
            row["COMMENTS"]= "COMMENTS";
            row["DT_LVREF"] = DateTime.Now;
            row["OUTCOME_ID"] = "100";
            row["PT_ADDR"] = "100 Example Avenue drfgd rd ert ert ert ret ert ert";
            row["PT_CITY"] = "London";
            row["PT_STATE"] = "AZ";
            row["PT_ZIP"] = "2";
            row["PT_FNAME"] = "Pat";
            row["PT_LNAME"] = "Sampleton";
            row["REC_ID"] = "1";
            row["REF_ID"] = "2";
            row["REC_TYPE"] = "0";
            row["REF_TYPE"] = "1";
            row["REC_MODE"] = "111";
            row["REF_MODE"] = "222";
            row["REC_LAT"] = "10";
            row["REC_LON"] = "20";
            row["REF_LAT"] = "30";
            row["REF_LON"] = "40";
            row["PT_AGE"] = "10";
            row["PT_AGE_TYPE"] = "y";
            row["PT_DOB"] = DateTime.Now;
            // This SSN already contains dashes, so GetValidSsn would keep it as given.
            row["PT_SSN"] = "123-456-789";
            dTable.Rows.Add(row);

            row = dTable.NewRow();
            // The second row has no REF_TYPE, REC_TYPE or patient values, so those cells stay
            // DBNull.
            row["DISP_ID"] = "50098";
            row["DT_DISPATCH"] = DateTime.Now.ToString("HH:mm:ss", cI);
            row["REF_ADDR"] = "12 Sample Street";
            row["REF_CITY"] = "Mumbai";
            row["REF_STATE"] = "Maharashtra";
            row["UNIT_NAME"] = "Unit B";
            row["UNIT_ID"] = "1758";
            row["RESPONSE_CODE_ID"] = "2";
            row["MEDICAL_CATEGORY_ID"] = "11";
            row["DT_RECEIVED"] = DateTime.Now;
            row["DT_DISPATCH"] = DateTime.Now.ToShortTimeString();
            row["DT_ENROUTE"] = DateTime.Now;
            row["BASE_NAME"] = "Base2";
            row["REC_LAT"] = "50";
            row["REC_LON"] = "60";
            row["REF_LAT"] = "70";
            row["REF_LON"] = "80";
            row["BASE_ID"] = "1055";
            dTable.Rows.Add(row);

            row = dTable.NewRow();
            row["DISP_ID"] = "51043";
            row["DT_DISPATCH"] = DateTime.Now.ToString("HH:mm:ss", cI);
            row["REF_ADDR"] = "HWY 17 Cottonwood AZ";
            row["REF_CITY"] = "Bangalore";
            row["REF_STATE"] = "Karnataka";
            row["UNIT_NAME"] = "Unit C";
            // UNIT_ID "0" is not positive, so SaveChart would fall back to the configured UnitId
            // for this call.
            row["UNIT_ID"] = "0";
            row["RESPONSE_CODE_ID"] = "3";
            row["MEDICAL_CATEGORY_ID"] = "12";
            row["DT_RECEIVED"] = DateTime.Now;
            row["DT_DISPATCH"] = DateTime.Now.ToShortTimeString();
            row["DT_ENROUTE"] = DateTime.Now;
            row["BASE_NAME"] = "Base3";
            row["REF_LAT"] = "90";
            row["REF_LON"] = "100";
            dTable.Rows.Add(row);
            return dTable;
        }

        #endregion
    }
}
