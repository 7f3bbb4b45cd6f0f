/*
 * Runs the chief complaint and history of present illness section of a patient chart. AttachModel
 * loads the chart's main row, the injury-location and disposition-instruction rows, the settings
 * rows and the lookups into the tables and lookups dictionaries, publishes them on the view model,
 * and only then subscribes to changes on the three editable rows. Most edits start a background
 * thread that either saves the main row or matches a delimited ID list against the stored child
 * rows. All these threads share one static lock, so they run one at a time across all instances.
 * Visibility flags on the view model come from the settings rows, and other complaints are edited
 * through a separate controller that the injected factory builds for each PR_COMPLAINT row.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;

    /// <summary>
    /// CCSCHPIController class handles the complaint and history of present illness section of a patient chart.
    /// </summary>
    public class CCSCHPIController : Controller
    {

        /// <summary>
        /// Lock that serializes the save threads.
        /// </summary>
        private static readonly object saveLock = new object();

        /// <summary>
        /// CCSCHPI view model.
        /// </summary>
        private CCSCHPIViewModel model;

        /// <summary>
        /// Ccschpi service.
        /// </summary>
        private ICCSCHPIService ccschpiService;

        /// <summary>
        /// Lookup service.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Chart service.
        /// </summary>        
        private IChartService chartService;

        /// <summary>
        /// Patient details record id.
        /// </summary>
        private decimal? patientId;

        /// <summary>
        /// Patient record id.
        /// </summary>
        private decimal? patientRecordId;

        /// <summary>
        ///  Parent window property.
        /// </summary>
        private IView parentWindow;

        /// <summary>
        /// Message box property.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Messenger property.
        /// </summary>
        private IMessenger messenger;
        
        /// <summary>
        /// All injury locations.
        /// </summary>
        private DataTable allInjuryLocations;

        /// <summary>
        /// All instructions.
        /// </summary>
        private DataTable allInstructions;

        /// <summary>
        /// Other complaint controller.
        /// </summary>
        private Func<TableRow, OtherComplaintController> lazyOtherComplaintController;

        /// <summary>
        /// Other complaint controller.
        /// </summary>
        private OtherComplaintController otherComplaintController;

        /// <summary>
        /// Selected other complaint detail.
        /// </summary>
        private CCSCHPIComplaint selectedOtherComplaintDetail;

        /// <summary> 
        /// Dictionary to store the table name and corresponding row records.
        /// </summary>
        public Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();

        /// <summary>
        /// Dictionary to store the lookup table records.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups =
            new Dictionary<string, ObservableCollection<object>>();

        /// <summary>
        /// List to store list of properties.
        /// </summary>
        private List<string> properties = new List<string>();

        /// <summary>
        /// Checks whether the duration of complaint is visible.
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> isVisibleComDuration = alltables =>
        {
            // TB_DATAPOINTS and SERVICES must already be in the dictionary, because the indexer
            // throws for a missing key; AttachModel loads both before
            // SetDurationOfComplaintVisibility runs.
            string durationSetting = alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString();

            // A setting of "0" hides the field whatever the service row says.
            if (durationSetting == "0")
            {
                return false;
            }

            // A setting of "1" shows the field whatever the service row says.
            if (durationSetting == "1")
            {
                return true;
            }

            // A setting of "2" defers to the service row: the field shows only when
            // PR_COMPDURATION reads "1", so a service value of "0" or an empty one hides it.
            if (durationSetting == "2")
            {
                return alltables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_COMPDURATION].ToSafeString() == "1";
            }

            // Any other setting value, including an empty one, hides the field.
            return false;
        };

        /// <summary>
        /// Checks whether the anatomic location is visible for the chart category.
        /// </summary>
        public Func<Dictionary<string, TableRow>, bool> iSVisibleAnatomy = alltables =>
        {
            // The category table comes from the shared context; when it is null the anatomic
            // location stays hidden.
            if (FenveVoContext.Current.PRCategory != null)
            {
                // Compares each category ID with PR_MAIN's CATEGORY as strings and takes the first
                // match; no match gives null.
                DataRow category = FenveVoContext.Current.PRCategory.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].ToSafeString() == alltables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY].ToSafeString());

                // Only a SHOW_ANALOC of exactly 1 shows the field; a missing category or any other
                // value hides it.
                if (category != null && category["SHOW_ANALOC"].GetDecimal() == 1)
                {
                    return true;
                }
            }

            return false;
        };

        /// <summary>
        /// Initializes a new instance of the CCSCHPIController class.
        /// </summary>
        /// <param name="chartService">Chart service.</param>
        /// <param name="ccschpiService">Ccschpi service.</param>
        /// <param name="lookupService">The Look up service.</param>
        /// <param name="parentWindow">Parent window.</param>
        /// <param name="messageBoxService">Message box service.</param>
        /// <param name="messenger">Messenger.</param>
        /// <param name="lazyOtherComplaintController">LazyOtherComplaintController.</param>
        internal CCSCHPIController(
            IChartService chartService,
            ICCSCHPIService ccschpiService,
            ILookupService lookupService, 
            IView parentWindow,
            IMessageBoxService messageBoxService,
            IMessenger messenger, 
            Func<TableRow, OtherComplaintController> lazyOtherComplaintController)
        {
            // Nothing is loaded here, so AttachModel must run before any command or change handler
            // can fire, since they all read model, tables and patientRecordId.
            this.chartService = chartService;
            this.ccschpiService = ccschpiService;
            this.lookupService = lookupService;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.messenger = messenger;
            // The factory is called again for each new or opened other complaint, and each call
            // gives a controller bound to one PR_COMPLAINT row.
            this.lazyOtherComplaintController = lazyOtherComplaintController;
        }

        /// <summary>
        /// Sets the visibility of the duration of complaint.
        /// </summary>
        private void SetDurationOfComplaintVisibility()
        {
            // Computed only at attach time; main-row saves recompute the ALS and anatomy flags but
            // not this one.
            model.ISVISIBLEDURATIONOFCOMPLAINT = this.isVisibleComDuration(this.tables);
        }

        /// <summary>
        /// Sets the visibility of the ALS assessment and the rule out diagnosis.
        /// </summary>
        private void SetALSAssessmentAndRuleOutDiagnosis()
        {
            // The ALS assessment field is hidden when staff-based hiding is on and UNIT_STAFF is
            // neither "3" nor "4", or when the billing row's ALS_ASSESS is 0. It is shown
            // otherwise.
            Func<bool> isVisibleALSAssessment = () =>
            {
                bool blnIsVisibleALSAssessment = true;
                // && binds tighter than ||, so the billing check alone hides the field even when
                // staff-based hiding is off. Example: DP_HIDE_FIELDS_BY_STAFF "1", UNIT_STAFF "2"
                // and ALS_ASSESS 1 give hidden; UNIT_STAFF "3" with the same values gives shown.
                if (this.tables[TableStringDeclarations.TB_DATAPOINTS]["DP_HIDE_FIELDS_BY_STAFF"].ToSafeString().Trim().Equals("1") &&
               !this.tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("3") && !this.tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim().Equals("4")
               || this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 0)
                {
                    blnIsVisibleALSAssessment = false;
                }

                return blnIsVisibleALSAssessment;
            };

            // Besides deciding rule-out visibility, this fills in a default ALS_ASSESSMENT on
            // PR_MAIN when the chart has none. The value is chosen by the billing row's ALS_ASSESS
            // mode.
            Func<bool> isVisibleRuleOut = () =>
            {
                // Default assessment proposed by mode 3.
                int defaultAssessment = 2;
                bool ruleOutVisible = false;
                decimal? alsAssessmentValue = null;
                // Change raising on PR_MAIN is stopped around the possible default write below and
                // turned back on just before returning.
                this.tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;

                // A non-empty billing mode of 0 turns the feature off: rule-out is hidden and no
                // default is written.
                if (!string.IsNullOrEmpty(this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].ToSafeString()) && this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 0)
                {
                    ruleOutVisible = false;
                }
                else
                {
                    // A saved assessment of 3 shows rule-out and skips every mode lookup. The
                    // default write is then skipped too, because ALS_ASSESSMENT is not empty.
                    if (this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT].GetDecimal() == 3)
                    {
                        ruleOutVisible = true;
                    }
                    else if (this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 1)
                    {
                        // Mode 1 looks up the assessment for this chart's service and category
                        // pair in SERVICES_BILLING_PTCATEGORIES.
                        TableRow alsAssess = this.ccschpiService.GetTableRow(TableStringDeclarations.SERVICES_BILLING_PTCATEGORIES, new Dictionary<string, object> { { ColumnStringDeclarations.SERVICE_ID, this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SERVICE_ID] }, { ColumnStringDeclarations.CATEGORY_ID, this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY] } });

                        if (alsAssess[ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 3)
                        {
                            ruleOutVisible = true;
                        }

                        // Whatever that row holds becomes the proposed default, including values
                        // other than 3.
                        alsAssessmentValue = alsAssess[ColumnStringDeclarations.ALS_ASSESS].GetDecimal();
                    }
                    else if (this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 2)
                    {
                        // Mode 2 gets the assessment from the chart's response code through the
                        // service; the result may be null.
                        decimal? assessmentCB = this.ccschpiService.GetAlsAssess(this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RESPONSE_CODE].GetDecimal());

                        if (assessmentCB.HasValue && assessmentCB.Value == 3)
                        {
                            ruleOutVisible = true;
                        }

                        // A returned 0 is treated as no value, so nothing is written from it.
                        // Example: a result of 3 shows rule-out and proposes 3; a result of 0
                        // proposes null.
                        alsAssessmentValue = assessmentCB.HasValue && assessmentCB.Value == 0 ? null : assessmentCB;
                    }
                    else if (this.tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 3)
                    {
                        // Mode 3 proposes the fixed default of 2 and keeps rule-out hidden.
                        alsAssessmentValue = defaultAssessment;
                        ruleOutVisible = false;
                    }

                    // Only an empty ALS_ASSESSMENT is overwritten, so an assessment already on the
                    // chart is never replaced by the default this method derives.
                    if (string.IsNullOrEmpty(this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT].ToSafeString()))
                    {
                        this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT] = alsAssessmentValue;
                    }
                }

                this.tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                return ruleOutVisible;
            };

            // Both flags are recomputed from the current tables. This runs at attach and again
            // after each main-row save, and in the second case it runs on the save's background
            // thread.
            this.model.ISVISIBLEALSASSESSMENT = isVisibleALSAssessment();
            this.model.ISVISIBLERULEOUT = isVisibleRuleOut();
        }

        /// <summary>
        /// Attach model.
        /// </summary>
        /// <param name="model">The model property.</param>
        /// <param name="patientId">The patient details record id.</param>
        /// <param name="prid">The patient chart record id.</param>
        /// <param name="prMain">The pr main Table row.</param>
        public void AttachModel(CCSCHPIViewModel model, decimal patientId, decimal prid, TableRow prMain)
        {
            // Later steps read rows that earlier steps placed in tables, so the order of the steps
            // below matters.
            using (new Tracer("AutomatedCollisionController-AttachModel"))
            {
                this.model = model;
                // The chart model drives highlighting in OnChangedPR_Main; it may be null, and
                // that handler checks for it.
                this.model.ChartModel = FenveVoContext.Current.GetChartModel(prid);
                this.patientId = patientId;
                this.patientRecordId = prid;
                // The prMain argument is replaced by a fresh PR_MAIN fetch keyed by PRID, so the
                // row that is bound and saved is the one loaded here.
                prMain = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid } });
                // Lookups load before the dynamic properties are added, because the accessors of
                // those properties search these collections by lookup name.
                this.lookups[LookupStringDeclarations.ALSASSESSMENT] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.ALSASSESSMENT));
                this.lookups[LookupStringDeclarations.ANATOMICLOCATION] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.ANATOMICLOCATION));
                this.lookups[LookupStringDeclarations.DURATIONOFCOMPLAINT] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.DURATIONOFCOMPLAINT));
                this.lookups[LookupStringDeclarations.DURATIONOFCOMPLAINTSECUNITS] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.DURATIONOFCOMPLAINTSECUNITS));
                this.lookups[LookupStringDeclarations.DISPINSTRUCT] = new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.DISPINSTRUCT));
                this.tables[TableStringDeclarations.PR_MAIN] = prMain;

                // Adds text copies of both duration columns once. A row that already has
                // CCDURATIONNULLABLE is taken to have SECDURATIONNULLABLE as well.
                // SaveMainRecordTableRowThread turns these texts back into the decimal columns on
                // every save.
                if (!this.tables[TableStringDeclarations.PR_MAIN].PropertyNames.Contains(ColumnStringDeclarations.CCDURATIONNULLABLE))
                {
                    this.tables[TableStringDeclarations.PR_MAIN].Add(ColumnStringDeclarations.CCDURATIONNULLABLE, this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CCDURATION].ToSafeString());
                    this.tables[TableStringDeclarations.PR_MAIN].Add(ColumnStringDeclarations.SECDURATIONNULLABLE, this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SECDURATION].ToSafeString());
                }

                // The OUTCOME column decides whether the instruction description can appear; with
                // no outcome the model's flag is left as it was.
                var nemsisFinalProperty = this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.OUTCOME].SafeConvert<decimal?>();

                if (nemsisFinalProperty != null)
                {
                    decimal? nemsisInfo = this.ccschpiService.GetNemsisDispInfo(nemsisFinalProperty);
                    // Only a service result that converts to 1 turns the flag on. A null result is
                    // passed to Convert.ToInt32 as a null object, which gives 0 and leaves the
                    // flag off.
                    this.model.ISVISIBLEINSTRUCTIONSASPERNEMSIS3 = Convert.ToInt32(nemsisInfo) == 1 ? true : false;
                }

                // The editable injury-location row acts as a scratch row. It holds PRID and a
                // delimited list of all location IDs for binding, and SaveInjuryLocation reuses it
                // to insert and delete single rows.
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION] = this.ccschpiService.GetEditableInjuryLocationDetails(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.PRID] = this.patientRecordId;
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION].AcceptChanges();
                // Snapshot of the stored injury-location rows, whose IDs GetAllInjuryLocation
                // joins. Example: stored IDs 4 and 7 give "4", delimiter, "7", delimiter; every
                // split below drops the trailing empty entry through RemoveEmptyEntries.
                this.allInjuryLocations = this.ccschpiService.GetInjuryLocation(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID] = this.GetAllInjuryLocation();
                // Instructions use the same scheme: ID holds the delimited list, and DESCR is
                // loaded separately for the free-text entry.
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS] = this.ccschpiService.GetEditableInstruction(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.PRID] = this.patientRecordId;
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS].AcceptChanges();
                this.allInstructions = this.ccschpiService.GetInstruction(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID] = this.GetAllInstruction();
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.DESCR] = this.ccschpiService.GetInstructionDescription(this.patientRecordId.Value);
                // The settings rows are fetched with an empty key, and the visibility checks at
                // the end depend on them being present.
                this.tables[TableStringDeclarations.TB_DATAPOINTS] = this.ccschpiService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object> { });
                this.tables[TableStringDeclarations.SERVICES] = this.ccschpiService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object> { });
                this.tables[TableStringDeclarations.SERVICES_BILLING] = this.ccschpiService.GetTableRow(TableStringDeclarations.SERVICES_BILLING, new Dictionary<string, object> { });
                // The other-complaint list is read again after every add, open and delete.
                this.model.CollectionOtherComplaint = this.ccschpiService.GetOtherComplaintDataView(this.patientRecordId);
                this.model.SelectedOtherComplaintDetail = this.SelectedOtherComplaintDetail;

                // Every row and lookup is published on the view model before the combo-box and
                // multi-select properties are added, because those find their table in
                // model.Tables by name.
                tables.ForEach(t =>
                    {
                        this.model.Tables.AddTableProperty(t.Key, t.Value);
                    });

                lookups.ForEach(t =>
                    {
                        this.model.Lookups.AddLookupsProperty(t.Key, t.Value);
                    });

                this.AddComboBoxProperty();
                this.AddMultipleSelectionProperty();

                // Listeners are attached only after all the initial writes above, so loading the
                // rows does not start any save thread.
                this.AddWeakEventListener(
                    this.tables[TableStringDeclarations.PR_MAIN],
                    this.OnChangedPR_Main);

                this.AddWeakEventListener(
                    this.tables[TableStringDeclarations.PR_INJURY_LOCATION],
                    this.OnChangedPR_INJURY_LOCATION);

                this.AddWeakEventListener(
                    this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS],
                    this.OnChangedPR_DISPO_INSTRUCTIONS);

                this.model.NewOtherComplaintCommand = new RelayCommand<object>(this.NewOtherComplaintCommand);

                // Open and delete are guarded to need exactly one selected row; new has no guard.
                this.model.OpenOtherComplaintCommand = new RelayCommand<object>(this.OpenOtherComplaintCommand, this.CanOpenOtherComplaintCommand);

                // Double-click reuses the open handler.
                this.model.MouseDoubleClickOtherComplaintCommand = new RelayCommand<PatientChartMedsIVViewModel>(this.OpenOtherComplaintCommand);

                this.model.DeleteOtherComplaintCommand = new RelayCommand<object>(this.DeleteOtherComplaintCommand, this.CanDeleteOtherComplaintCommand);

                var services = this.ccschpiService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object> { });

                // Complaint text is capped at 50 characters when the service's NEMSIS_FINAL is
                // positive, and at 255 otherwise, including when the services row is null.
                this.model.ComplaintLength = services != null && services[ColumnStringDeclarations.NEMSIS_FINAL].SafeConvert<int>() > 0 ? 50 : 255;
                // The secondary complaint shows for any non-zero DP_SECCOMPLAINT, but other
                // complaints show only for exactly 1; a null datapoints row hides both.
                this.model.ISVISIBLESECCOMPLAINT = (this.tables[TableStringDeclarations.TB_DATAPOINTS] != null && this.tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_SECCOMPLAINT].SafeConvert<int>() != 0) ? true : false;
                this.model.ISVISIBLEOTHERCOMPLAINT = (this.tables[TableStringDeclarations.TB_DATAPOINTS] != null && this.tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_OTHER_COMPLAINT].SafeConvert<int>() == 1) ? true : false;
                // The computed visibility runs last, since it reads TB_DATAPOINTS, SERVICES,
                // SERVICES_BILLING and PR_MAIN from the dictionary and may write a default ALS
                // assessment.
                this.SetDurationOfComplaintVisibility();
                this.SetALSAssessmentAndRuleOutDiagnosis();
                this.model.ISVisibleAnatomicLocation = this.iSVisibleAnatomy(this.tables);
                // Needs the NEMSIS-based flag set above and the instruction list loaded earlier.
                this.ChangeVisibility_PR_DISPO_INSTRUCTIONS();
            }
        }

        /// <summary>
        /// Adds other complaint.
        /// </summary>
        /// <param name="model">View Model property.</param>
        private void NewOtherComplaintCommand(object model)
        {
            // The new complaint is keyed by PRID and the next sequence number. Example: a stored
            // maximum of 2 gives SEQ 3.
            TableRow conTableRow = this.ccschpiService.GetTableRow(TableStringDeclarations.PR_COMPLAINT, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.patientRecordId }, { ColumnStringDeclarations.SEQ, this.ccschpiService.GetMaxOtherComplaint(this.patientRecordId.Value) + 1 } });
            // PRID and SEQ are also written onto the row, so it holds its key even if the service
            // returns it without them.
            conTableRow[ColumnStringDeclarations.PRID] = this.patientRecordId;
            conTableRow[ColumnStringDeclarations.SEQ] = (this.ccschpiService.GetMaxOtherComplaint(this.patientRecordId.Value) + 1).SafeConvert<decimal>();

            // A fresh other-complaint controller is built for this row and replaces the one held
            // before.
            this.otherComplaintController = this.lazyOtherComplaintController(conTableRow);
            this.otherComplaintController.ShowNewWindow(this.parentWindow, "Other Complaint - New");
            // The list is read again from the service after ShowNewWindow returns, so the grid
            // shows what was stored.
            this.model.CollectionOtherComplaint = this.ccschpiService.GetOtherComplaintDataView(this.patientRecordId);
        }

        /// <summary>
        /// Can Open the Controller Command.
        /// </summary>
        /// <param name="model">View Model property.</param>
        /// <returns>Returns true if Has record to be opened. Otherwise false.</returns>
        private bool CanOpenOtherComplaintCommand(object model)
        {
            // Uses the view model's selection, not this controller's SelectedOtherComplaintDetail;
            // selecting several rows disables the command.
            return this.model.SelectedOtherComplaintDetail != null && this.model.SelectedOtherComplaintEnumerable.Count() == 1;
        }

        /// <summary>
        /// Delete the Controller Command.
        /// </summary>
        /// <param name="model">View Model property.</param>
        private void DeleteOtherComplaintCommand(object model)
        {
            // Asks for confirmation first; with no selection or a No answer, nothing changes.
            if (this.model.SelectedOtherComplaintDetail != null && this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                // The row to delete is identified by PRID and the selected complaint's Seq.
                this.ccschpiService.DeleteTableRowBySqlOtherComplaintId(this.patientRecordId.Value, this.model.SelectedOtherComplaintDetail.Seq);
                this.model.CollectionOtherComplaint = this.ccschpiService.GetOtherComplaintDataView(this.patientRecordId);
                // Clearing the selection disables the guarded commands until a row is picked
                // again.
                this.model.SelectedOtherComplaintDetail = null;
            }
        }

        /// <summary>
        /// Can Delete the Controller Command.
        /// </summary>
        /// <param name="model">View Model property.</param>
        /// <returns>Returns true if Has record to be delete. Otherwise false.</returns>
        private bool CanDeleteOtherComplaintCommand(object model)
        {
            // Same rule as opening: exactly one selected row.
            return this.model.SelectedOtherComplaintDetail != null && this.model.SelectedOtherComplaintEnumerable.Count() == 1;
        }

        /// <summary>
        /// Opens the Controller command.
        /// </summary>
        /// <param name="model">View Model property.</param>
        private void OpenOtherComplaintCommand(object model)
        {
            if (this.model.SelectedOtherComplaintDetail != null)
            {
                // Loads the stored complaint by PRID and Seq, sets PRID again on the returned row
                // and hands it to a new controller.
                TableRow conTableRow = this.ccschpiService.GetTableRow(TableStringDeclarations.PR_COMPLAINT, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.patientRecordId }, { ColumnStringDeclarations.SEQ, this.model.SelectedOtherComplaintDetail.Seq } });
                conTableRow[ColumnStringDeclarations.PRID] = this.patientRecordId;
                this.otherComplaintController = this.lazyOtherComplaintController(conTableRow);
                this.otherComplaintController.ShowNewWindow(this.parentWindow, "Other Complaint - Open/Edit");
                // Read again after the window returns.
                this.model.CollectionOtherComplaint = this.ccschpiService.GetOtherComplaintDataView(this.patientRecordId);
            }
        }

        /// <summary>
        /// Gets or sets selected other complaint detail.
        /// </summary>
        public CCSCHPIComplaint SelectedOtherComplaintDetail
        {
            // Plain backing field. AttachModel copies its value to the view model once, and the
            // commands read the view model's selection from then on.
            get { return this.selectedOtherComplaintDetail; }
            set { this.selectedOtherComplaintDetail = value; }
        }
        
        /// <summary>
        /// Get all injury location comma seperated.
        /// </summary>
        /// <returns>Injury location comma seperated.</returns>
        private string GetAllInjuryLocation()
        {
            using (new Tracer("CCSCHPIController-GetAllInjuryLocation"))
            {
                // Appends each stored LOCATION_ID followed by the delimiter; an empty table gives
                // an empty string.
                StringBuilder injuryLocationIds = new StringBuilder();
                foreach (DataRow row in this.allInjuryLocations.Rows)
                {
                    injuryLocationIds.Append(row[ColumnStringDeclarations.LOCATION_ID].ToSafeString());
                    injuryLocationIds.Append(StringDeclarations.StringDelimiter);
                }

                return injuryLocationIds.ToString();
            }
        }

        /// <summary>
        /// Get all instruction comma seperated.
        /// </summary>
        /// <returns>Get all instruction comma seperated.</returns>
        private string GetAllInstruction()
        {
            using (new Tracer("CCSCHPIController-GetAllInstruction"))
            {
                // Appends each stored instruction ID followed by the delimiter; an empty table
                // gives an empty string.
                StringBuilder assessms = new StringBuilder();
                foreach (DataRow row in this.allInstructions.Rows)
                {
                    assessms.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    assessms.Append(StringDeclarations.StringDelimiter);
                }

                return assessms.ToString();
            }
        }

        /// <summary>
        /// On changed p r_ injury location.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">The eventarg property.</param>
        private void OnChangedPR_INJURY_LOCATION(object sender, PropertyChangedEventArgs args)
        {
            // A change to any property of the injury-location row starts its own save thread, and
            // the shared lock runs such threads one at a time.
            new Thread(this.SaveInjuryLocation).Start();
        }

        /// <summary>
        /// On changed pr_dispo_instructions.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">The eventarg property.</param>
        private void OnChangedPR_DISPO_INSTRUCTIONS(object sender, PropertyChangedEventArgs args)
        {
            // A DESCR change saves only the free-text entry, skipping the visibility update and
            // the full list reconciliation.
            if (args.PropertyName == "DESCR")
            {
                new Thread(this.SaveInstructionTableRowThread).Start();
                return;
            }
            else
            {

                // For any other property, visibility is settled on this thread before the save
                // thread starts, so any clearing of the description comes before the save.
                this.ChangeVisibility_PR_DISPO_INSTRUCTIONS();
                new Thread(this.SaveInstructions).Start();
            }
        }

        /// <summary>
        /// Save instruction thread.
        /// </summary>
        /// <param name="obj">Thread parameter.</param>
        private void SaveInstructionTableRowThread(object obj)
        {
            lock (saveLock)
            {
                // Acts only when instruction "3" is in the delimited list; otherwise the
                // description edit is not stored here.
                if (this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries).Contains("3"))
                {                    
                    // Change raising on the bound instructions row stays off while this save runs
                    // and is restored afterwards.
                    this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS].IsStopRaiseChange = true;
                    // Loads the row for instruction 3 of this chart, writes PRID, ID and the
                    // current description into it, and saves it with the SQL id column as its key.
                    TableRow dispoInstructions = this.ccschpiService.GetTableRow(TableStringDeclarations.PR_DISPO_INSTRUCTIONS, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, this.patientRecordId }, { ColumnStringDeclarations.ID, 3 } });
                    dispoInstructions[ColumnStringDeclarations.PRID] = this.patientRecordId;
                    dispoInstructions[ColumnStringDeclarations.ID] = 3;
                    dispoInstructions[ColumnStringDeclarations.DESCR] = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.DESCR];
                    this.ccschpiService.SaveMainDetails(dispoInstructions, ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID, TableStringDeclarations.PR_DISPO_INSTRUCTIONS, ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID);
                    this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS].IsStopRaiseChange = false;
                }
            }

        }

        /// <summary>
        /// Change visibility of Instructions Other Transport Type.
        /// </summary>
        private void ChangeVisibility_PR_DISPO_INSTRUCTIONS()
        {
            // Split the same way as in the save methods, dropping the empty entry left by the
            // trailing delimiter.
            string[] removedInstructions = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID].ToSafeString().Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            bool isVisibleInstructionsOtherTransportType = false;

            // The description field shows only when instruction 3 is selected and the outcome
            // turned the NEMSIS flag on in AttachModel.
            if (removedInstructions.Contains("3") && this.model.ISVISIBLEINSTRUCTIONSASPERNEMSIS3)
            {
                isVisibleInstructionsOtherTransportType = true;
            }
            else
            {
                // Otherwise the description is cleared through the dynamic model, so a hidden
                // field keeps no text.
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DISPO_INSTRUCTIONS).SetValue<string>(ColumnStringDeclarations.DESCR, null); ////clear the data when it is not visible.
            }

            this.model.ISVISIBLEINSTRUCTIONGIVEN = isVisibleInstructionsOtherTransportType;
        }

        /// <summary>
        /// Save vehicle Manufacturer.
        /// </summary>
        /// <param name="modifiedRecord">The modifiedRecord parameter.</param>
        private void SaveVehicalMfg(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMfg"))
            {
                // Joins the Display text of each selected lookup with commas; an empty selection
                // gives an empty string. Example: displays "X" and "Y" give "X,Y".
                string vehicalMfgText = string.Empty;
                foreach (object item in modifiedRecord)
                {
                    string value = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(vehicalMfgText))
                    {
                        vehicalMfgText = value;
                    }
                    else
                    {
                        vehicalMfgText = vehicalMfgText + "," + value;
                    }
                }

                this.model.VehicalMfgText = vehicalMfgText;
                // Needs a PR_MVI row in tables, since the dictionary indexer throws for a missing
                // key.
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = model.VehicalMfgText;
            }
        }

        /// <summary>
        /// Save vehicle Make.
        /// </summary>
        /// <param name="modifiedRecord">The modifiedRecord parameter.</param>
        private void SaveVehicalMake(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMake"))
            {
                // Same joining as SaveVehicalMfg, written to the make column.
                string vehicalMfgText = string.Empty;
                foreach (object item in modifiedRecord)
                {
                    string value = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(vehicalMfgText))
                    {
                        vehicalMfgText = value;
                    }
                    else
                    {
                        vehicalMfgText = vehicalMfgText + "," + value;
                    }
                }

                this.model.VehicalMakeText = vehicalMfgText;
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = model.VehicalMakeText;
            }
        }

        /// <summary>
        /// Save vehicle Model.
        /// </summary>
        /// <param name="modifiedRecord">The modifiedRecord parameter.</param>
        private void SaveVehicalModel(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalModel"))
            {
                // Same joining, written to the model column.
                string vehicalModelText = string.Empty;

                foreach (object item in modifiedRecord)
                {
                    string value = ((LookupValue)item).Display;
                    if (string.IsNullOrEmpty(vehicalModelText))
                    {
                        vehicalModelText = value;
                    }
                    else
                    {
                        vehicalModelText = vehicalModelText + "," + value;
                    }
                }

                this.model.VehicalModelText = vehicalModelText;
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = model.VehicalModelText;
            }
        }

        /// <summary>
        /// On changed pr main.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">The eventarg property.</param>
        private void OnChangedPR_Main(object sender, PropertyChangedEventArgs args)
        {
            // HPI edits are written directly through UpdateHpi on the calling thread, and only
            // when the value is not null. Every other property starts a full PR_MAIN save on a new
            // thread.
            if (args.PropertyName == "HPI")
            {
                if (this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HPI].SafeConvert<object>() != null)
                {
                    this.ccschpiService.UpdateHpi(this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID].SafeConvert<decimal>(), this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.HPI].ToSafeString());
                }
            }
            else
            {
                new Thread(this.SaveMainRecordTableRowThread).Start();
            }

            // Highlighting runs as a task after every change, HPI included, and does nothing when
            // the chart model is null.
            Task.Factory.StartNew(() =>
            {
                // CanInvokeHighlight decides between highlighting the changed property and a
                // general PR_MAIN update, both given the controller's properties list.
                if (this.model.ChartModel != null && this.model.ChartModel.CanInvokeHighlight(sender, args, this.properties))
                {
                    this.model.ChartModel.OnChangeHighlightProperty(this.properties, this.tables[TableStringDeclarations.PR_MAIN]);
                }
                else if (this.model.ChartModel != null)
                {
                    this.model.ChartModel.OnPR_MAINUpdate(properties, this.tables[TableStringDeclarations.PR_MAIN]);
                }
            });
        }

        /// <summary>
        /// On changed model properties.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">The eventarg properties.</param>
        private void OnChangedModel_Properties(object sender, PropertyChangedEventArgs args)
        {
            // Copies each vehicle text property from the view model into its PR_MVI column; any
            // other property name is ignored.
            if (args.PropertyName == "VehicalMfgText")
            {
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MFG"] = model.VehicalMfgText;
            }

            if (args.PropertyName == "VehicalMakeText")
            {
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = model.VehicalMakeText;
            }

            if (args.PropertyName == "VehicalModelText")
            {
                this.tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = model.VehicalModelText;
            }
        }

        /// <summary>
        /// Save main record thread.
        /// </summary>
        /// <param name="obj">Thread parameter.</param>
        private void SaveMainRecordTableRowThread(object obj)
        {
            // Holds the shared lock for the whole write and save, so it never overlaps the
            // injury-location or instruction saves.
            lock (saveLock)
            {
                // Change raising is stopped while the key, patient and duration columns are
                // rewritten on this background thread, and turned back on before the save.
                this.tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID] = this.patientRecordId;
                // PTID comes from the patient details for this PRID; when none are found it is set
                // to 0.
                PatientDetails patientDetails = this.chartService.GetPatientDetails(Convert.ToDecimal(this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID]));
                this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID] = patientDetails == null ? default(decimal) : patientDetails.PTID;
                // Moves the text copies added in AttachModel back into the decimal duration
                // columns.
                this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CCDURATION] = this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CCDURATIONNULLABLE].GetNullableDecimal();
                this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SECDURATION] = this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SECDURATIONNULLABLE].GetNullableDecimal();
                this.tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;

                // Saves the whole PR_MAIN row, using its SQL id column as the key.
                this.ccschpiService.SaveMainDetails(this.tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.SQL_PR_MAIN_ID, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID);
            }

            // Recomputed after the lock is released, because the saved fields may include the
            // category, response code or ALS assessment that these checks read. This still runs on
            // the background thread.
            this.SetALSAssessmentAndRuleOutDiagnosis();
            this.model.ISVisibleAnatomicLocation = this.iSVisibleAnatomy(this.tables);
        }

        /// <summary>
        /// Add com box properties.
        /// </summary>
        private void AddComboBoxProperty()
        {
            // Binds three PR_MAIN columns to lookup-typed properties: the ALS assessment and the
            // two duration unit columns.
            this.AddPropertyForComboBox(
                this.model.Tables,
                TableStringDeclarations.PR_MAIN,
                PropertyStringDeclarations.ALSASSESSMENTVALUE,
                LookupStringDeclarations.ALSASSESSMENT,
                ColumnStringDeclarations.ALS_ASSESSMENT);

            this.AddPropertyForComboBox(
                this.model.Tables,
                TableStringDeclarations.PR_MAIN,
                PropertyStringDeclarations.DURATIONOFCOMPLAINTVALUE,
                LookupStringDeclarations.DURATIONOFCOMPLAINT,
                ColumnStringDeclarations.CCDURUNITS);

            this.AddPropertyForComboBox(
                this.model.Tables,
                TableStringDeclarations.PR_MAIN,
                PropertyStringDeclarations.DURATIONOFCOMPLAINTSECUNITSVALUE,
                LookupStringDeclarations.DURATIONOFCOMPLAINTSECUNITS,
                ColumnStringDeclarations.SECDURUNITS);
        }

        /// <summary>
        /// add multiple selection properties.
        /// </summary>
        private void AddMultipleSelectionProperty()
        {
            // Binds the injury-location and instruction ID lists to multi-select properties.
            this.AddPropertyForMultipleSelection(
                this.model.Tables,
                TableStringDeclarations.PR_INJURY_LOCATION,
                PropertyStringDeclarations.ANATOMICLOCVALUE,
                LookupStringDeclarations.ANATOMICLOCATION,
                ColumnStringDeclarations.LOCATION_ID);

            this.AddPropertyForMultipleSelection(
             this.model.Tables,
             TableStringDeclarations.PR_DISPO_INSTRUCTIONS,
             PropertyStringDeclarations.INSTRUCTIONVALUE,
             LookupStringDeclarations.DISPINSTRUCT,
             ColumnStringDeclarations.ID);
        }

        /// <summary>
        /// Add property for combo box.
        /// </summary>
        /// <param name="tables">The dynamic tables model.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="lookupType">The lookup type.</param>
        /// <param name="lookupForProperty">The column bound to the lookup.</param>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("AutomatedCollisionController-AddPropertyForComboBox"))
            {
                // Names are uppercased here, and the accessors index the tables and lookups
                // dictionaries with these uppercased names, so the keys those dictionaries were
                // filled with must be uppercase too.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();

                // The table must already be published on model.Tables; otherwise the definition is
                // null and the next line throws.
                IPropertyDefinition propertyDefinition = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();
                DynamicModel table = propertyDefinition.Getter(tables) as DynamicModel;

                table.Property(propertyName, typeof(LookupValue), () =>
                {
                    // The getter returns the first lookup whose Value matches the stored column
                    // value, or null when none does.
                    return this.lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault();
                }, s =>
                {
                    // The setter stores the lookup's Value, or null when the selection is cleared,
                    // then raises change for both the lookup property and the raw column so
                    // bindings on either refresh.
                    this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
            }
        }
        /// <summary>
        /// Add property for multiple selection.
        /// </summary>
        /// <param name="tables">The dynamic tables model.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="lookupType">The lookup type.</param>
        /// <param name="lookupForProperty">The column bound to the lookup.</param>
        private void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            tables.GetValue<DynamicModel>(tableName).Property(
                propertyName,
                typeof(IEnumerable),
                () =>
                {
                    // The getter turns the delimited column into lookup values. Example: "4",
                    // delimiter, "7", delimiter with only 4 in the lookup gives one item; an empty
                    // column gives an empty list.
                    string injLocations = this.tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                    if (string.IsNullOrEmpty(injLocations))
                    {
                        return new List<LookupValue>();
                    }
                    else
                    {
                        // Entries are trimmed before matching, and IDs with no matching lookup are
                        // dropped.
                        return (from v in injLocations.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                                select v.Trim()).Select(v => this.lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v))).Where(l => l != null).ToArray();
                    }
                },
                s =>
                {
                    // The setter joins the selected Values with the delimiter, skips null Values,
                    // and writes an empty string for a null selection; the row's change listeners
                    // then start the save thread.
                    this.tables[tableName][lookupForProperty] = s != null ? (s as IEnumerable)
                        .Cast<LookupValue>()
                        .Select(l => l.Value)
                        .Where(v => v != null)
                        .Select(v => v.ToString())
                        .Join(StringDeclarations.StringDelimiter) : string.Empty;
                });
        }

        /// <summary>
        /// Save injury location.
        /// </summary>
        /// <param name="obj">Thread parameter.</param>
        private void SaveInjuryLocation(object obj)
        {
            // Matches the stored injury-location rows against the selected list while holding the
            // shared lock.
            lock (saveLock)
            {
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION].IsStopRaiseChange = true;
                // The bound list is kept so it can be put back after the scratch row has been
                // reused for each insert and delete.
                string locationId = this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID].ToSafeString();
                using (new Tracer("CCSCHPIController-SaveInjuryLocation"))
                {
                    // The stored rows are read again so the comparison uses the current database
                    // state, not the snapshot taken at attach.
                    this.allInjuryLocations = this.ccschpiService.GetInjuryLocation(this.patientRecordId);
                    string[] injLocations = this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.PRID] = this.patientRecordId;

                    // Deletes each stored row whose LOCATION_ID is not in the selection, passing
                    // that row's SQL id through the scratch row.
                    this.allInjuryLocations.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (injLocations.Where(n => n == r[ColumnStringDeclarations.LOCATION_ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_INJURY_LOCATION_ID] != null)
                        {
                            this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.SQL_PR_INJURY_LOCATION_ID] = r[ColumnStringDeclarations.SQL_PR_INJURY_LOCATION_ID];
                            this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID] = r[ColumnStringDeclarations.LOCATION_ID];
                            this.ccschpiService.DeleteInjuryLocation(this.tables[TableStringDeclarations.PR_INJURY_LOCATION]);
                        }
                    });

                    // Inserts each selected ID that has no stored row, with a null SQL id.
                    // Example: stored 4 and 7 with selection 7 and 9 delete 4, insert 9 and leave
                    // 7 alone.
                    injLocations.ForEach(v =>
                    {
                        if (this.allInjuryLocations.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.LOCATION_ID].ToSafeString() == v).Count() == 0)
                        {
                            this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID] = v;
                            this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.SQL_PR_INJURY_LOCATION_ID] = null;
                            this.ccschpiService.InsertInjuryLocation(this.tables[TableStringDeclarations.PR_INJURY_LOCATION]);
                        }
                    });
                }

                // The bound list is put back before change raising resumes.
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION][ColumnStringDeclarations.LOCATION_ID] = locationId;
                this.tables[TableStringDeclarations.PR_INJURY_LOCATION].IsStopRaiseChange = false;
            }

        }

        /// <summary>
        /// Save instructions.
        /// </summary>
        /// <param name="obj">Thread parameter.</param>
        private void SaveInstructions(object obj)
        {
            // Same reconciliation as SaveInjuryLocation, applied to instructions and carrying the
            // description along.
            lock (saveLock)
            {
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS].IsStopRaiseChange = true;
                string id = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID].ToSafeString();
                using (new Tracer("CCSCHPIController-SaveInstructions"))
                {
                    this.allInstructions = this.ccschpiService.GetInstruction(this.patientRecordId);
                    string[] instructions = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    // The description is captured first, because each insert overwrites the
                    // scratch row's DESCR and it is put back at the end.
                    object descr = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.DESCR];
                    this.allInstructions.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (instructions.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID] != null)
                        {
                            this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID] = r[ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID];
                            this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                            this.ccschpiService.DeleteInstruction(this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS]);
                        }
                    });

                    instructions.ForEach(v =>
                    {
                        if (this.allInstructions.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID] = v;
                            this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.SQL_PR_DISPO_INSTRUCTIONS_ID] = null;
                            // Only a newly inserted instruction 3 gets the description; every
                            // other insert gets null.
                            this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.DESCR] = this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID].SafeConvert<int>() == 3 ? descr : null; ////3- Hospital - Other Transport Type
                            this.ccschpiService.InsertInstruction(this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS]);
                        }
                    });

                    this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.DESCR] = descr;
                }

                // Puts back the ID list that the loops replaced; change raising resumes only after
                // this.
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS][ColumnStringDeclarations.ID] = id;
                this.tables[TableStringDeclarations.PR_DISPO_INSTRUCTIONS].IsStopRaiseChange = false;
            }

        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        /// <param name="disposing">The Dispose parameter.</param>
        protected override void Dispose(bool disposing)
        {
            // Unregistering from the messenger and the base dispose both run only when disposing
            // is true.
            if (disposing)
            {
                this.messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }
    }
}
