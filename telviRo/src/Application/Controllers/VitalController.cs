/*
 * Loads every data row for a vitals entry screen from the vital service into the shared Tables
 * dictionary, and wires up the view models, commands and child windows that edit those rows.
 * CreateTable must read PR_MAIN first, because the patient and category ids it holds select the
 * PT_MAIN, TB_PRCATEGORY and PT_NEONATAL rows. Pain scale rows are built by GetPainScaleRow, which
 * copies database rows into table rows through CopyRowData. The ECG method, qualifier and rhythm
 * selections are flattened into delimited id strings by the GetFiltered methods, which read the
 * full tables that CreateTable stores in fields. Child controllers for pain quality and sedation
 * are created on demand through factory delegates, and their windows are owned by this
 * controller's view.
 */
namespace telviRo.Application.Controllers
{
    using System.Linq;

    using telviRo.Data.Repositories;
    using telviRo.Data;
    using telviRo.Domain;
    using telviRo.Framework;

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Input;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Framework.Services.Interfaces;

    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        private const string NOTAPPLICABLEVALUE = "7701001";

        /// <summary>
        /// Source of every row and table loaded in CreateTable, including blank rows and lookup
        /// data.
        /// </summary>
        private readonly IVitalService vitalService;

        /// <summary>
        /// Supplies PRID, SelectedEventId and SelectedProcedure for loading.
        /// ShowAsMainWindowFromProtocol reads SelectedEventId back after the window closes.
        /// </summary>
        private readonly ChartDetails chartDetails;

        public event ToolboxEventHandler ToolboxOpen;

        /// <summary>
        /// Each Func field is a factory that builds a child controller from the rows or chart
        /// details passed to it. A new controller is created every time its window is opened.
        /// </summary>
        private readonly Func<TableRow, StandardLayoutController> lazyStandardLayoutController;

        private readonly IStandardLayoutService standardLayoutService;

        private readonly Func<TableRow[], PainQualityController> lazyLoadPainQualityController;

        /// <summary>
        /// Replaced by a fresh controller on each OpenPainQualityWindow call.
        /// </summary>
        private PainQualityController painQualityController;

        private readonly Func<TableRow[], PainScaleController> lazyLoadPainScaleController;

        private PainScaleController painScaleController;
        
        private readonly Func<ChartDetails, SedationController> lazyLoadSedationController;

        /// <summary>
        /// Kept between openings so that OpenSedationWindow can carry the previous controller's
        /// selected items over to the new one.
        /// </summary>
        private SedationController sedationController;

        private readonly Func<TableRow, IabpMaintenanceController> lazyIabpMaintenanceController;

        private readonly Func<TableRow[], PediatricTraumaScoreController> lazyLoadPediatricTraumaScoreController;

        private PediatricTraumaScoreController pediatricTraumaScoreController;

        private AuditController audit;

        private string strMap;

        /// <summary>
        /// Full ECG method, qualifier and rhythm tables for the current event, loaded in
        /// CreateTable and turned into delimited id strings by the GetFiltered methods.
        /// </summary>
        private DataTable allECGMethodsTable;
        private DataTable allQualifierTable;
        private DataTable allRhythmTable;

        protected override void CreateTable()
        {
            // These ids are passed as the ScaleId filter to GetPainScaleRow, and the numeric
            // value, not the name, is what gets queried. For example, GroupFiveId sends 6,
            // GroupSixId sends 4 and GroupSevenId sends 5.
            const int GroupOneId = 1;
            const int GroupTwoId = 2;
            const int GroupThreeId = 3;
            const int GroupFiveId = 6;
            const int GroupSixId = 4;
            const int GroupSevenId = 5;
            const int GroupEightId = 7;

            // Both ids stay 0 when the PR_MAIN columns are empty, and the dependent lookups below
            // are then called with 0.
            var ptId = 0m;
            var prCategory = 0m;

            // prid and eventID are read once here and reused by every loader below. An eventID of
            // 0 marks a new entry.
            var prid = this.chartDetails.PRID;
            var eventID = this.chartDetails.SelectedEventId;

            // SERVICES table
            this.Tables[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            // Pertinent Details
            this.Model.IsPRNEGATIVEApplied = Convert.ToInt32(this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1;

            // PR_MAIN table
            this.Tables[TableStringDeclarations.PR_MAIN] = this.vitalService.GetPRMain(prid);
            // Marks the loaded row as accepted, so later edits show up as changes against what was
            // read.
            this.Tables[TableStringDeclarations.PR_MAIN].AcceptChanges();

            // The empty check is needed because Convert.ToDecimal throws a FormatException on an
            // empty string. A missing PTID simply leaves ptId at 0.
            var ptIdTmp = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].ToSafeString();
            if (!string.IsNullOrEmpty(ptIdTmp))
            {
                ptId = Convert.ToDecimal(ptIdTmp);
            }

            // Same guard as for PTID: an empty CATEGORY keeps prCategory at 0 instead of throwing.
            var prcategoryTmp = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY].ToSafeString();
            if (!string.IsNullOrEmpty(prcategoryTmp))
            {
                prCategory = Convert.ToDecimal(prcategoryTmp);
            }

            // PT_MAIN table
            this.Tables[TableStringDeclarations.PT_MAIN] = this.vitalService.GetPTMain(ptId);
            this.Tables[TableStringDeclarations.PT_MAIN].AcceptChanges();

            // TB_PRCATEGORY table
            this.Tables[TableStringDeclarations.TB_PRCATEGORY] = this.vitalService.GetPRCATEGORY(prCategory);
            this.Tables[TableStringDeclarations.TB_PRCATEGORY].AcceptChanges();            

            // PT_NEONATAL table
            this.Tables[TableStringDeclarations.PT_NEONATAL] = this.vitalService.GetNeonatal(ptId);
            // PTID is written onto the neonatal row whatever GetNeonatal returned, so the row
            // always carries the current patient id. It is then accepted, so the assignment is not
            // counted as an edit.
            this.Tables[TableStringDeclarations.PT_NEONATAL][ColumnStringDeclarations.PTID] = ptId;
            this.Tables[TableStringDeclarations.PT_NEONATAL].AcceptChanges();

            // PR_VITALS table
            this.Tables[TableStringDeclarations.PR_VITALS] = this.vitalService.GetEditableVitals(eventID);
            // PRID is stamped on the vitals row before acceptance, so it belongs to the accepted
            // state rather than to pending edits.
            this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.PRID] = prid;
            // For a new entry (eventID 0) the date defaults to the current time. An existing event
            // keeps its stored DT.
            if (eventID == 0)
            {
                this.Tables[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            this.Tables[TableStringDeclarations.PR_VITALS].AcceptChanges();

            // Pertinent negative rows are loaded only when the SERVICES row's PR_PERTNEG column
            // converts to 1. Otherwise none of these table keys are filled.
            if (this.Model.IsPRNEGATIVEApplied)
            {
                // Each call fetches one PR_NEGATIVE row filtered by PRID, EVENTID and the given
                // element string. It stores that row under its own table key, so the seventeen
                // keys stay separate even though they share one source table.
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_HR, "eVitals.10", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_RHYTHEM, "eVitals.03", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_SAO2, "eVitals.12", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_ETCO2, "eVitals.16", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_CO, "eVitals.17", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_GLU, "eVitals.18", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_TEMP, "eVitals.24", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_BPS, "eVitals.06", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_BPD, "eVitals.07", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_RESP, "eVitals.14", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSE, "eVitals.19", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSV, "eVitals.20", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_GCSM, "eVitals.21", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_PAIN, "eVitals.27", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_RTS, "eVitals.33", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_TOTALGCSSCORE, "eVitals.23", prid, eventID);
                this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_APGAR, "eVitals.32", prid, eventID);
            }

            // TB_DATAPOINTS table
            this.Tables[TableStringDeclarations.TB_DATAPOINTS] = this.vitalService.DataPoints;
            // Data points come from a service property rather than a query, and are accepted so
            // that they start unchanged.
            this.Tables[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            // Procedures are filtered by the selected procedure converted with ToSafeString. They
            // get the same PRID stamping and new-entry date default as the vitals row.
            this.Tables[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventID, this.chartDetails.SelectedProcedure.ToSafeString());
            this.Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prid;
            // Compares against 0m, which has the same effect as the eventID == 0 check on the
            // vitals row.
            if (eventID == 0m)
            {
                this.Tables[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            this.Tables[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // PR_PAIN_QUALITY table
            this.Tables[TableStringDeclarations.PR_PAIN_QUALITY] = this.vitalService.GetEditablePainQuality(eventID, prid);
            // This PRID assignment is not accepted here. OpenPainQualityWindow accepts the row
            // just before showing its window, so the PRID becomes part of the state that
            // RejectChanges returns to.
            this.Tables[TableStringDeclarations.PR_PAIN_QUALITY][ColumnStringDeclarations.PRID] = prid;

            // CMDFAC_PAIN_QUALITY_LABELS table
            this.Tables[TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS] = this.vitalService.GetPainQualityLabels();

            // PR_PAINSCALE table
            this.Tables[TableStringDeclarations.PR_PAINSCALE] = this.vitalService.GetEditablePainScale(eventID, prid);

            // PR_PAINSCALE_CRYING Table
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYING] = this.GetPainScaleRow(eventID, prid, "Crying", GroupOneId);

            // PR_PAINSCALE_REQO2 Table
            Tables[TableStringDeclarations.PR_PAINSCALE_REQO2] = this.GetPainScaleRow(eventID, prid, "Req. O2 for 95% SaO2", GroupOneId);

            // PR_PAINSCALE_INCVITALS Table
            Tables[TableStringDeclarations.PR_PAINSCALE_INCVITALS] = this.GetPainScaleRow(eventID, prid, "Increased vital signs", GroupOneId);

            // PR_PAINSCALE_EXPRESSION Table
            Tables[TableStringDeclarations.PR_PAINSCALE_EXPRESSION] = this.GetPainScaleRow(eventID, prid, "Expression", GroupOneId);

            // PR_PAINSCALE_SLEEPLESS Table
            Tables[TableStringDeclarations.PR_PAINSCALE_SLEEPLESS] = this.GetPainScaleRow(eventID, prid, "Sleepless", GroupOneId);

            // PR_PAINSCALE_PAINWONGBAKER Table
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER] = this.GetPainScaleRow(eventID, prid, "Pain", GroupTwoId);

            // PR_PAINSCALE_FACEFLACC Table
            Tables[TableStringDeclarations.PR_PAINSCALE_FACEFLACC] = this.GetPainScaleRow(eventID, prid, "Face", GroupThreeId);

            // PR_PAINSCALE_LEGS Table
            Tables[TableStringDeclarations.PR_PAINSCALE_LEGS] = this.GetPainScaleRow(eventID, prid, "Legs", GroupThreeId);

            // PR_PAINSCALE_ACTIVITY Table
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTIVITY] = this.GetPainScaleRow(eventID, prid, "Activity", GroupThreeId);

            // PR_PAINSCALE_CRYFLACC_Table
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYFLACC] = this.GetPainScaleRow(eventID, prid, "Cry", GroupThreeId);

            // PR_PAINSCALE_CONSOLABILITY
            Tables[TableStringDeclarations.PR_PAINSCALE_CONSOLABILITY] = this.GetPainScaleRow(eventID, prid, "Consolability", GroupThreeId);

            // PR_PAINSCALE_PAINWONGBAKER2 Table
            Tables[TableStringDeclarations.PR_PAINSCALE_PAINWONGBAKER2] = this.GetPainScaleRow(eventID, prid, "Pain", GroupFiveId);

            // PR_PAINSCALE_GESTAGE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_GESTAGE] = this.GetPainScaleRow(eventID, prid, "Gestational Age", GroupSixId);

            // PR_PAINSCALE_BEHVSTATE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHVSTATE] = this.GetPainScaleRow(eventID, prid, "Behavioral State", GroupSixId);

            // PR_PAINSCALE_HEARTRATEM Table
            Tables[TableStringDeclarations.PR_PAINSCALE_HEARTRATEM] = this.GetPainScaleRow(eventID, prid, "Heart Rate Maximum", GroupSixId);

            // PR_PAINSCALE_OXYGENSAT Table
            Tables[TableStringDeclarations.PR_PAINSCALE_OXYGENSAT] = this.GetPainScaleRow(eventID, prid, "Oxygen Saturation Minimum", GroupSixId);

            // PR_PAINSCALE_BROWBULGE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_BROWBULGE] = this.GetPainScaleRow(eventID, prid, "Brow Bulge", GroupSixId);

            // PR_PAINSCALE_EYESQUEEZE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_EYESQUEEZE] = this.GetPainScaleRow(eventID, prid, "Eye Squeeze", GroupSixId);

            // PR_PAINSCALE_NASOLABIAL Table
            Tables[TableStringDeclarations.PR_PAINSCALE_NASOLABIAL] = this.GetPainScaleRow(eventID, prid, "Nasolabial Furrow", GroupSixId);

            // PR_PAINSCALE_FACEADULT Table
            Tables[TableStringDeclarations.PR_PAINSCALE_FACEADULT] = this.GetPainScaleRow(eventID, prid, "Face", GroupSevenId);

            // PR_PAINSCALE_ACTMOVE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_ACTMOVE] = this.GetPainScaleRow(eventID, prid, "Activity (Movement)", GroupSevenId);

            // PR_PAINSCALE_GUARDING Table
            Tables[TableStringDeclarations.PR_PAINSCALE_GUARDING] = this.GetPainScaleRow(eventID, prid, "Guarding", GroupSevenId);

            // PR_PAINSCALE_PHYSIOLOGY Table
            Tables[TableStringDeclarations.PR_PAINSCALE_PHYSIOLOGY] = this.GetPainScaleRow(eventID, prid, "Physiology(vital signs)", GroupSevenId);

            // PR_PAINSCALE_RESPIRATORY Table
            Tables[TableStringDeclarations.PR_PAINSCALE_RESPIRATORY] = this.GetPainScaleRow(eventID, prid, "Respiratory", GroupSevenId);

            // PR_PAINSCALE_CRYINGIRRT Table
            Tables[TableStringDeclarations.PR_PAINSCALE_CRYINGIRRT] = this.GetPainScaleRow(eventID, prid, "Crying Irritability", GroupEightId);

            // PR_PAINSCALE_BEHAVIORSTATE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_BEHAVIORSTATE] = this.GetPainScaleRow(eventID, prid, "Behavior State", GroupEightId);

            // PR_PAINSCALE_VITALSIGNS Table
            Tables[TableStringDeclarations.PR_PAINSCALE_VITALSIGNS] = this.GetPainScaleRow(eventID, prid, "Vital Signs (HR; RR; BP; SaO2)", GroupEightId);

            // PR_PAINSCALE_FACIALEXPR Table
            Tables[TableStringDeclarations.PR_PAINSCALE_FACIALEXPR] = this.GetPainScaleRow(eventID, prid, "Facial Expression", GroupEightId);

            // PR_PAINSCALE_EXTREMITIESTONE Table
            Tables[TableStringDeclarations.PR_PAINSCALE_EXTREMITIESTONE] = this.GetPainScaleRow(eventID, prid, "Extremities Tone", GroupEightId);

            // PR_VITALS_ECGMETHOD Table            
            this.Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD] = this.vitalService.GetEditableECGMethods(eventID, prid);
            // PRID is stamped and accepted before the ID list is filled in below.
            this.Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.PRID] = prid;
            this.Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD].AcceptChanges();            

            // Loaded from chartDetails directly, using the same event and PRID values held in
            // eventID and prid.
            this.allECGMethodsTable = this.vitalService.GetECGMethods(this.chartDetails.SelectedEventId, this.chartDetails.PRID);

            // IDs with ECGMethods            
            this.Tables[TableStringDeclarations.PR_VITALS_ECGMETHOD][ColumnStringDeclarations.ID] = this.GetFilteredECGMethods();

            // PR_GCS_QUALIFIER Table
            this.Tables[TableStringDeclarations.PR_GCS_QUALIFIER] = this.vitalService.GetEditableQualifiers(eventID, prid);
            // Same PRID stamping and acceptance pattern as the ECG method row.
            this.Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.PRID] = prid;
            this.Tables[TableStringDeclarations.PR_GCS_QUALIFIER].AcceptChanges();

            // QUALIFIERS Object which will be passed to BKIO
            this.allQualifierTable = this.vitalService.GetQualifiers(this.chartDetails.SelectedEventId, this.chartDetails.PRID);

            // IDs with Qualifiers
            this.Tables[TableStringDeclarations.PR_GCS_QUALIFIER][ColumnStringDeclarations.ID] = this.GetFilteredQualifiers();

            // PR_VITALS_RHYTHM Table
            this.Tables[TableStringDeclarations.PR_VITALS_RHYTHM] = this.vitalService.GetEditableRhythms(eventID, prid);
            // Same pattern again, except that the delimited list below goes into RHY_ID instead of
            // ID.
            this.Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.PRID] = prid;
            this.Tables[TableStringDeclarations.PR_VITALS_RHYTHM].AcceptChanges();                        

            this.allRhythmTable = this.vitalService.GetRhythms(this.chartDetails.SelectedEventId, this.chartDetails.PRID);

            // IDs with rhythms
            this.Tables[TableStringDeclarations.PR_VITALS_RHYTHM][ColumnStringDeclarations.RHY_ID] = this.GetFilteredRhythms();
        }

        /// <summary>
        /// Method to return row for PR_PAINSCALE table to set its values in to BluePenguinIo on load
        /// </summary>
        /// <param name="eventId">Event ID</param>
        /// <param name="pridObject">Patient ID</param>
        /// <param name="FieldCriteria">FieldCriteria</param>
        /// <param name="ScaleId">ScaleId</param>
        /// <returns>Returns TableRow populated with table values</returns>
        private TableRow GetPainScaleRow(decimal? eventId, decimal? pridObject, string FieldCriteria, decimal? ScaleId)
        {
            TableRow tableRow = null;

            // Maps the target table name to its key column. Only this single entry is ever used.
            var tablePair = new Dictionary<string, string> { { "PR_PAINSCALE", "SQL_PR_PAINSCALE_ID" } };
            // Queries pain scale rows for this event and patient that match one field label within
            // one scale id.
            var localDT = this.vitalService.GetEditablePainScale(eventId, pridObject, FieldCriteria, ScaleId);

            // When several database rows match, each one is copied in turn and the last copy is
            // the row returned.
            if (localDT.Rows.Count > 0) // The dataset is filled in database
            {
                foreach (DataRow localDataRow in localDT.Rows)
                {
                    // ElementAt(0) always yields the single PR_PAINSCALE entry, so every copy
                    // targets a PR_PAINSCALE row.
                    var pairOne = tablePair.ElementAt(0);
                    tableRow = this.CopyRowData(pairOne, localDT, localDataRow);
                }
            }
            else // Databse row is empty. So Create New BluePenguingeIO TableRow and assign it
            {
                // With no matching database row, a blank PR_PAINSCALE row is returned with no
                // values copied in.
                tableRow = this.vitalService.GetBlankTableRow("PR_PAINSCALE", null);
            }

            return tableRow;
        }

        /// <summary>
        /// Copy row data from DataTable to BluePenguinIo TableRow
        /// </summary>
        /// <param name="pair">key/value pair having BluePenguingIo TableRow name as key and its Primary key column name as value</param>
        /// <param name="dataTable">DataTable having data from database</param>
        /// <param name="dataRow">DataRow from database</param>
        /// <returns>TableRow object from BluePenguingIo framework</returns>
        private TableRow CopyRowData(KeyValuePair<string, string> pair, DataTable dataTable, DataRow dataRow)
        {
            // Create a new BluePenguinIo TableRow
            var localiDataRow = this.vitalService.GetBlankTableRow(pair.Key, null);

            // Populate the values from table into the TableRow
            foreach (DataColumn col in dataTable.Columns)
            {
                // Each source column is copied by name, so the target row must accept every column
                // name in the query result.
                localiDataRow[col.ColumnName] = dataRow[col.ColumnName];

                // The five key columns are read from the source row by name. The DataRow indexer
                // throws if the query result lacks any of them.
                localiDataRow["SQL_PR_PAINSCALE_ID"] = dataRow["SQL_PR_PAINSCALE_ID"];
                localiDataRow["PRID"] = dataRow["PRID"];
                localiDataRow["EVENTID"] = dataRow["EVENTID"];
                localiDataRow["GROUPNUM"] = dataRow["GROUPNUM"];
                localiDataRow["PAINSCALE_ID"] = dataRow["PAINSCALE_ID"];
            }

            return localiDataRow;
        }

        /// <summary>
        /// Called from CreateTable with prid as patientId. The row is stamped with that id and
        /// accepted, so the stamp is not counted as a user edit.
        /// </summary>
        private void GetPertinentDetails(string tableName, string elementName, decimal patientId, decimal eventId)
        {
            this.Tables[tableName] = this.vitalService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object> { { "PRID", patientId }, { "EVENTID", eventId }, { "ELEMENT", elementName } });
            this.Tables[tableName][ColumnStringDeclarations.PRID] = patientId;
            this.Tables[tableName].AcceptChanges();
        }

        /// <summary>
        /// To create the comma separated string of rhythm names for multiselection
        /// </summary>
        /// <returns>comma separated string of rhythm names</returns>
        private string GetFilteredRhythms()
        {
            // The string is rebuilt from empty on each call. A null table yields an empty string.
            this.filterRhythms = string.Empty;
            if (this.allRhythmTable != null)
            {
                foreach (DataRow row in this.allRhythmTable.Rows)
                {
                    // A delimiter follows every id, including the last one. For example, rows with
                    // RHY_ID 3 and 7 give "3", delimiter, "7", delimiter.
                    this.filterRhythms = this.filterRhythms + row[ColumnStringDeclarations.RHY_ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return this.filterRhythms;
        }

        /// <summary>
        /// To create the comma separated string of ECG Method names for multiselection
        /// </summary>
        /// <returns>comma separated string of ECG Method names</returns>
        private string GetFilteredECGMethods()
        {
            // Same building rule as GetFilteredRhythms, applied to the ID column of the ECG method
            // table. A null table gives an empty string.
            this.filterECGMethods = string.Empty;
            if (this.allECGMethodsTable != null)
            {
                foreach (DataRow row in this.allECGMethodsTable.Rows)
                {
                    // Each id is followed by the delimiter, so a single row with ID 4 yields "4"
                    // plus one delimiter.
                    this.filterECGMethods = this.filterECGMethods + row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return this.filterECGMethods;
        }

        /// <summary>
        /// To create the comma separated string of Qualifier names for multiselection
        /// </summary>
        /// <returns>comma separated string of Qualifier names</returns>
        private string GetFilteredQualifiers()
        {
            // Same building rule applied to the qualifier table's ID column. The result is also
            // kept in filterQualifiers.
            this.filterQualifiers = string.Empty;
            if (this.allQualifierTable != null)
            {
                foreach (DataRow row in this.allQualifierTable.Rows)
                {
                    // Each id is followed by the delimiter, including the last one.
                    this.filterQualifiers = this.filterQualifiers + row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }

            return this.filterQualifiers;
        }

        /// <summary>
        /// Shows the entry window for a protocol step over the protocol window, and gives the id of
        /// the event it saved: 0 when a new entry was not saved.
        /// </summary>
        /// <param name="parentWindow">The protocol window.</param>
        /// <param name="procedure">The protocol step whose procedure or vitals are entered.</param>
        /// <returns>The id of the saved event.</returns>
        public decimal ShowAsMainWindowFromProtocol(IView parentWindow, ProtocolCommandViewModel procedure)
        {
            // SelectedEventId is read only after ShowAsMainWindow returns, so the result reflects
            // chartDetails as it stands after the window has run.
            this.ShowAsMainWindow(parentWindow);
            return this.chartDetails.SelectedEventId;
        }

        protected override void CreateViewModels()
        {
            // Creates the three tab view models once, keyed by resource names. The view-switching
            // commands look them up by these keys.
            this.ViewModels = new Dictionary<string, BaseViewModel>
                              {
                                  {
                                      ViewModelsResource.BasicVitals,
                                      new BasicVitalsViewModel()
                                  },
                                  {
                                     ViewModelsResource.AdvancedVitals,
                                     new AdvancedVitalsViewModel()
                                  },
                                {
                                    ViewModelsResource.Procedures,
                                    new ProceduresViewModel()
                                }
                              };
        }

        protected override void CreateCommands()
        {
            // Each key maps to a command. The first three commands swap Model.CurrentViewModel,
            // Cancel reuses the model's existing CloseCommand, and the rest delegate to handler
            // methods with their own can-execute checks.
            this.Commands = new Dictionary<string, ICommand>
                                {
                                    { 
                                        "BasicVitalsCommand",
                                        new RelayCommand<object>(o =>
                                        {
                                            this.Model.CurrentViewModel = this.GetProcedureViewModel(ViewModelsResource.BasicVitals);
                                        })
                                    },
                                    { 
                                        "AdvanceVitalsCommand",
                                        new RelayCommand<object>(o =>
                                        {
                                            this.Model.CurrentViewModel = this.GetProcedureViewModel(ViewModelsResource.AdvancedVitals);
                                        })
                                    },
                                    { 
                                        "ProceduresCommand",
                                        new RelayCommand<object>(o =>
                                        {
                                            // The Procedures tab is chosen from the stored
                                            // selected procedure name rather than a fixed resource
                                            // key.
                                            this.Model.CurrentViewModel = this.GetSelectedProcedureViewModel(this.selectedProcedureName);
                                        })
                                    },
                                    { 
                                        "RemoveProcedureCommand",
                                        new RelayCommand<VitalsViewModel>(o =>
                                        {
                                           this.RemoveProcedure(o);
                                        })
                                    },
                                    { 
                                        "SaveCommand",
                                         new RelayCommand<VitalsViewModel>(o =>
                                        {
                                            this.SaveVitalsDetails(o);
                                        })
                                    },
                                    {
                                        "CancelCommand", 
                                        this.Model.CloseCommand
                                    },
                                    { 
                                        "CalculateRTSCommand", 
                                        new RelayCommand<BasicVitalsViewModel>(o => this.CalculateRTS(o), m => CanCalculateRTS(m))
                                    },
                                    { 
                                        "PainQualityCommand",
                                        new RelayCommand<BasicVitalsViewModel>(o => this.OpenPainQualityWindow(o), m => CanOpenPainQualityWindow(m))
                                    },
                                    {
                                        "SedationCommand",
                                        new RelayCommand<AdvancedVitalsViewModel>(o => this.OpenSedationWindow(o), m => CanOpenOpenSedationWindow(m))
                                    },
                                    { 
                                        "PainScaleCommand",
                                        new RelayCommand<BasicVitalsViewModel>(o => this.OpenPainScaleWindow(o), m => CanOpenPainScaleWindow(m))
                                    }
                                };
        }

        private void OpenSedationWindow(AdvancedVitalsViewModel o)
        {
            // Captures the previous sedation controller's selected items, if there are any, before
            // the controller is replaced.
            var SelectedSedationItems = new List<LookupValue>();
            if (this.sedationController != null)
            {
                if (this.sedationController.model.SelectedItems.Count > 0)
                {
                    SelectedSedationItems = this.sedationController.model.SelectedItems;
                }
            }

            // A new controller is built on every call, so the selections captured above are the
            // only state carried forward from the last opening.
            this.sedationController = this.lazyLoadSedationController(this.chartDetails);
            if (SelectedSedationItems.Count > 0 && this.sedationController != null)
            {
                // The saved items are appended only when the new controller's model already has
                // selected items of its own.
                if (this.sedationController.model.SelectedItems.Count > 0)
                {
                    foreach (LookupValue item in SelectedSedationItems)
                    {
                        this.sedationController.model.SelectedItems.Add(item);
                    }
                }
            }

            if (SelectedSedationItems.Count > 0)
            {
                // Keeps only the scale entries whose Id matches the decimal value of some saved
                // item, skipping null items. For example, saved values 2 and 5 keep the entries
                // with Id 2 or 5.
                this.sedationController.model.PrSedationScaleCollection = this.sedationController.model.SedationScaleCollection.Where(or => SelectedSedationItems.Any(item => item != null && item.Value.GetDecimal() == or.Id.GetDecimal()));
            }

            // The sedation window is shown with this controller's view as its owner.
            this.sedationController.ShowNewWindow(this.Model.View);
        }

        /// <summary>
        /// Determines whether this instance [can open open sedation window].
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can open open sedation window] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanOpenOpenSedationWindow(AdvancedVitalsViewModel model)
        {
            // The command is always enabled; the model is not inspected.
            return true;
        }

        /// <summary>
        /// Opens the pain quality window.
        /// </summary>
        /// <param name="o">The model.</param>
        private void OpenPainQualityWindow(BasicVitalsViewModel o)
        {
            // Create Array of TableRow for PR_PAIN_QUALITY and CMDFAC_PAIN_QUALITY_LABELS
            var props = new TableRow[2];
            {
                // Accepting the row first makes the state before the window opens, including the
                // PRID set in CreateTable, the point that RejectChanges returns to afterwards.
                this.Tables[TableStringDeclarations.PR_PAIN_QUALITY].AcceptChanges();
                // The factory receives the editable pain quality row at index 0 and the label row
                // at index 1.
                props[0] = this.Tables[TableStringDeclarations.PR_PAIN_QUALITY];
                props[1] = this.Tables[TableStringDeclarations.CMDFAC_PAIN_QUALITY_LABELS];
            }

            // Load the PainQualityController and pass the prop array
            this.painQualityController = this.lazyLoadPainQualityController(props);

            // Switch to pain quality view
            this.painQualityController.ShowAsMainWindow(this.Model.View);
            {
                // Undo all the changes to the PR_PAIN_QUALITY TableRow if the window is opened for a new record and the record is not saved or closed with X button
                if (this.Tables[TableStringDeclarations.PR_PAIN_QUALITY].RowState == TableRowState.Updated)
                {
                    this.Tables[TableStringDeclarations.PR_PAIN_QUALITY].RejectChanges();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance [can open pain quality window] the specified custom.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        /// <c>true</c> if this instance [can open pain quality window] the specified custom; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanOpenPainQualityWindow(BasicVitalsViewModel model)
        {
            // The command is always enabled; the model is not inspected.
            return true;
        }
    }
}
