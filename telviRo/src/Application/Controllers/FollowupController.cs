/*
 * Backs the follow-up screen for one patient record. AttachModel loads editable table rows, lookup
 * lists and child collections from IFollowupService and ILookupService into a FollowupViewModel,
 * exposes them as dynamic properties and commands, and then attaches change listeners. After that,
 * edits reach the database by two paths. Row edits raise change events that start background save
 * threads for the hospital update, IL resource or triage rows. Multi-item lists go through a
 * search dialog whose result replaces the stored list by deleting every old entry and inserting
 * every new one. External reports and comments open in child controllers keyed by PRID and a
 * sequence number. A static counter gates the save threads against each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Per-record state lives in instance fields: patientRecordId, the row dictionary, the loaded
    /// DataTables and the lookups. Every handler reads this state, so AttachModel has to run first.
    /// The only static member is threadCount, so the save gate is shared by every instance. A save
    /// running for one open record can therefore make another instance's increment-based saver skip
    /// its work.
    /// </summary>
    public class FollowupController : Controller
    {
        /// <summary>
        /// Static Count to synchronize multiple threads.
        /// </summary>
        private static int threadCount;

        /// <summary>
        /// Set by AttachModel. Commands, change handlers and save threads all read or write it, and
        /// none of them checks it for null.
        /// </summary>
        private FollowupViewModel model;
        /// <summary>
        /// One editable TableRow per table-name constant. AttachModel fills this dictionary and
        /// then publishes every entry to model.Tables once, so a row added here later is not
        /// exposed to the view. The triage saver also reuses its row as a scratch record,
        /// overwriting the ID and SQL id columns for each entry it deletes or inserts.
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Lookup lists keyed by lookup-name constants. The combo-box and multi-select getters
        /// search these by Value, and AddPropertyForComboBox reads them by the upper-cased key.
        /// Every key bound there must already be present when the properties are added, including
        /// TRAUMACODE, which only CheckRegionStateVisibility adds.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private List<string> properties = new List<string>();

        private IFollowupService followupService;

        private ILookupService lookupService;

        decimal? patientId;
        decimal? patientRecordId;

        IView parentWindow;

        IMessageBoxService messageBoxService;

        /// <summary>
        /// Factory for the shared search dialog. The first collection holds the candidates and the
        /// second holds the current selection. After a true result, the Search methods save that
        /// same second collection, so it carries the dialog's outcome back to the caller.
        /// </summary>
        private Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController;

        private Func<ChartDetails, ChartController> lazyChartControllerChartDetails;

        private IMessenger messenger;

        private ExternalReportController externalReportController;
        /// <summary>
        /// Builds the external-report dialog around a PR_HOSP_UPDATE_REPORTS row identified by PRID
        /// and SEQ. The field above keeps the most recently created instance.
        /// </summary>
        private Func<TableRow, ExternalReportController> lazyExternalReportController;

        private FollowupCommentController followupCommentController;
        /// <summary>
        /// Builds the comment dialog around a PR_PT_FOLLOWUP row identified by PRID and SEQ. The
        /// field above keeps the most recently created instance, which receives the patient ID
        /// through AttachModel before it is shown.
        /// </summary>
        private Func<TableRow, FollowupCommentController> lazyFollowupCommentController;

        //Procedute Section
        private DataTable allProcedures;
        /// <summary>
        /// Stored entries for each child list, kept between calls. The GetAll methods join a column
        /// of these tables into the delimited string written into the matching row. SaveOhioTriage
        /// reloads its table before and after each save, so it diffs against what is stored at that
        /// moment.
        /// </summary>
        private DataTable allHospitalProcedures;
        private DataTable allOhioTriage;
        private DataTable allCauseofInjury;
        private DataTable allDignosis;
        private DataTable allHospitalDignosis;

        /// <summary>
        /// Working collections for the search dialog, replaced on every Search call. They hold the
        /// candidates, the selection handed to the dialog and read back afterwards, and, for cause
        /// of injury only, the code list.
        /// </summary>
        private ObservableCollection<object> lookupForSearch;
        private ObservableCollection<object> lookupToSave;
        private ObservableCollection<object> lookupForSearchIcd10Codes;

        private object[] originalLookupToSave;

        /// <summary>
        /// Backing stores for the two public selection properties. AttachModel copies each into the
        /// view model's selection once; after that, the view model's own selections drive the
        /// commands.
        /// </summary>
        private ExternalReportData selectedExtRptDetail;
        private FollowupCommentData selectedCommentDetail;

        /// <summary>
        /// Only stores the dependencies. Nothing is loaded here; AttachModel later supplies the
        /// patient and record IDs that every other method depends on.
        /// </summary>
        internal FollowupController(IFollowupService followupService, ILookupService lookupService
            , IView parentWindow, IMessageBoxService messageBoxService
            , Func<ObservableCollection<object>, ObservableCollection<object>, PMHXMedsAllergySearchController> lazySearchController
            , Func<TableRow, ExternalReportController> lazyExternalReportController
            , Func<TableRow, FollowupCommentController> lazyFollowupCommentController
            , IMessenger messenger)
        {
            this.followupService = followupService;
            this.lookupService = lookupService;
            this.lazySearchController = lazySearchController;
            this.parentWindow = parentWindow;
            this.messageBoxService = messageBoxService;
            this.lazyExternalReportController = lazyExternalReportController;
            this.lazyFollowupCommentController = lazyFollowupCommentController;
            this.messenger = messenger;
        }
        #region Properties
        /// <summary>
        /// The order of steps matters. Lookups and rows are filled first.
        /// CheckRegionStateVisibility adds the TRAUMACODE lookup before the lookups are published
        /// and before AddComboBoxProperty binds to it. SetEnableDisableControls runs before
        /// SetILResourceToDefault, which checks IsControlEnable. Listeners are attached only after
        /// the initial values are written, so writes made while loading cannot reach the save
        /// handlers.
        /// </summary>
        public void AttachModel(FollowupViewModel model, decimal patientId, decimal prid)
        {
            using (new Tracer("FollowupController-AttachModel"))
            {
                this.model = model;
                // The chart model for prid is used only for the patient name shown in the header.
                var chartModel = FenveVoContext.Current.GetChartModel(prid);
                this.patientId = patientId;
                this.patientRecordId = prid;
                model.PRID = patientRecordId.ToSafeString();
                model.PatientName = chartModel.SelectedChart.PatientName;
                // The SERVICES row is requested with an empty key set. SetLabelText reads only its
                // two label columns.
                var serviceRow = followupService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
                this.SetLabelText(serviceRow);
                // PR_MAIN is keyed by PRID and supplies the dispatch and local IDs, which are
                // shown as text.
                TableRow prMainTable = followupService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, patientRecordId } });
                model.DispatchID = prMainTable[ColumnStringDeclarations.DISPID].ToSafeString();
                model.LocalID = prMainTable[ColumnStringDeclarations.LOCALID].ToSafeString();
                // Each lookup result is wrapped in a new ObservableCollection owned by this
                // controller. Every key added here is in place before the loop further down
                // publishes the lookups to the view model.
                lookups[LookupStringDeclarations.DISPOSITION] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.DISPOSITION));
                lookups[LookupStringDeclarations.PRIMARYCAUSEINJURY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.PRIMARYCAUSEINJURY));
                lookups[LookupStringDeclarations.HOSPUPDATEPROCEURES] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPUPDATEPROCEURES));
                lookups[LookupStringDeclarations.HOSPOUTCOME] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPOUTCOME));
                lookups[LookupStringDeclarations.HOSPPROCEURES] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPPROCEURES));
                lookups[LookupStringDeclarations.HOSPDISPOSITION] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.HOSPDISPOSITION));
                lookups[LookupStringDeclarations.NEUROOUTCOME] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.NEUROOUTCOME));
                lookups[LookupStringDeclarations.OHIOTRIAGE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.OHIOTRIAGE));
                lookups[LookupStringDeclarations.ILRESOURCE] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.ILRESOURCE));
                lookups[LookupStringDeclarations.EDCAUSEOFINJURY] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.EDCAUSEOFINJURY));
                lookups[LookupStringDeclarations.EMERDIAGNOSIS] = new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.EMERDIAGNOSIS));

                // The main editable row for this record. Its columns back most of the combo boxes,
                // and its TYPE column also decides whether the screen is editable.
                tables[TableStringDeclarations.PR_HOSP_UPDATE] = followupService.GetEditableHospUpdateDetails(patientRecordId);

                // The ED procedures row gets PRID and then AcceptChanges, so this key counts as
                // part of the loaded state. The ID column is then replaced with the delimited list
                // of stored type E procedure IDs. For example, stored IDs 5 and 9 give 5,
                // delimiter, 9, delimiter.
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES] = followupService.GetEditableHospitalUpdateDetails(patientRecordId);
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES].AcceptChanges();
                allProcedures = followupService.GetProcedures(patientRecordId, "E");
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES][ColumnStringDeclarations.ID] = GetAllProcedures();

                // The same editable row is loaded again under a separate key for hospital
                // procedures, which are type H. The ED and hospital lists therefore keep
                // independent rows, each with its own ID string.
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL] = followupService.GetEditableHospitalUpdateDetails(patientRecordId);
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL].AcceptChanges();
                allHospitalProcedures = followupService.GetProcedures(patientRecordId, "H");
                tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID] = GetAllHospitalProcedures();

                // The triage row follows the same pattern. Its ID string is both what the
                // multi-select property reads and what SaveOhioTriage diffs against the stored
                // rows.
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID] = followupService.GetEditableOhioTriageDetails(patientRecordId);
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.PRID] = patientRecordId;
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID].AcceptChanges();
                allOhioTriage = followupService.GetOhioTriage(patientRecordId);
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.ID] = GetAllOhioTriage();

                // The IL resource and diagnosis rows are loaded without the PRID and AcceptChanges
                // step. SaveILResourceSystemThread writes PRID into the IL row at save time
                // instead.
                tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID] = followupService.GetEditableILResourceDetails(patientRecordId);
                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS] = followupService.GetEditableDignosisDetails(patientRecordId);

                // Has to come before the lookups loop and AddComboBoxProperty, because it adds the
                // TRAUMACODE lookup that both of them read.
                this.CheckRegionStateVisibility();

                //ED Causeof Injury
                GetCauseOfInjuryetails();

                //ED Procedure
                GetEDProceduresDetails();

                //Hospital Procedure
                GetHospProceduresDetails();
                // Each Get method loads one stored list, builds its display text and sets its
                // search candidates. The search dialogs start from these values.
                this.GetDiagnosisDetails();

                //Add view model properties & subscribe events
                tables.ForEach(t =>
                {
                    // Each row and lookup is published under its own key. The property helpers
                    // below then find the table models by the upper-cased name.
                    this.model.Tables.AddTableProperty(t.Key, t.Value);
                });
                lookups.ForEach(t =>
                {
                    this.model.Lookups.AddLookupsProperty(t.Key, t.Value);
                });

                // Turns raw columns into LookupValue and list properties on the table models
                // published just above, so these calls must stay after the two loops.
                AddComboBoxProperty();
                AddMultipleSelectionProperty();

                // Open and Delete for external reports are enabled only when exactly one report is
                // selected. The double-click command ignores its argument and acts on the selected
                // report.
                this.model.CollectionExternalReportData = followupService.GetExtRptDataView((patientRecordId));
                this.model.SelectedExternalReportData = this.SelectedExtRptDetail;
                this.model.NewExtRptCommand = new RelayCommand<object>(NewExtRptCommand);
                this.model.OpenExtRptCommand = new RelayCommand<object>(OpenExtRptCommand, CanOpenExtRptCommand);
                this.model.MouseDoubleClickCommand = new RelayCommand<PatientChartMedsIVViewModel>(OpenExtRptCommand);
                this.model.DeleteExtRptCommand = new RelayCommand<object>(DeleteExtRptCommand, CanDeleteExtRptCommand);

                // Each search command ignores the view model passed in and works on this.model.
                this.model.SearchCauseOfInjury = new RelayCommand<FollowupViewModel>(SearchCauseOfInjury);
                this.model.SearchHospProcedure = new RelayCommand<FollowupViewModel>(SearchHospProcedure);
                this.model.SearchEDProcedure = new RelayCommand<FollowupViewModel>(SearchEDProcedure);

                this.model.SearchDiagnosis = new RelayCommand<FollowupViewModel>(SearchEdDiagnosis);

                // Comments use the same pattern as external reports: a grid collection, one
                // initial selection and commands gated on a single selected comment.
                this.model.CollectionCommentData = followupService.GetFollowupCommentDataView((patientRecordId));
                this.model.SelectedCommentData = this.SelectedCommentDetail;
                this.model.NewCmtCommand = new RelayCommand<object>(NewCmtCommand);
                this.model.OpenCommentCommand = new RelayCommand<object>(OpenCommentCommand, CanOpenCommentCommand);
                this.model.MouseDoubleClickCmtCommand = new RelayCommand<FollowupCommentViewModel>(OpenCommentCommand);
                this.model.DeleteCommentCommand = new RelayCommand<object>(DeleteCommentCommand, CanDeleteCommentCommand);

                this.model.SearchPrimaryDignosis = new RelayCommand<FollowupViewModel>(o => SearchPrimaryDignosis());

                // Reads the TYPE column of PR_HOSP_UPDATE, so it must run after that row is loaded
                // and before SetILResourceToDefault checks IsControlEnable.
                SetEnableDisableControls();

                // Attached only after every initial value is set. The IL and triage rows each get
                // their own saver, and the model listener is registered with the name InjuryCause.
                // PR_HOSP_UPDATE_DIAGNOSIS gets no listener here; its list is stored through the
                // diagnosis search dialog.
                AddWeakEventListener(tables[TableStringDeclarations.PR_HOSP_UPDATE], OnChangedPR_HOSP_UPDATE);
                AddWeakEventListener(tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID], OnChangedPR_EXT_IL2_RESOURCES_PRID);
                AddWeakEventListener(this.model, OnChangedModel_Properties, "InjuryCause");
                AddWeakEventListener(tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID], OnChangedPR_EXT_EMSIRS2_TRIAGE_PRID);

                // Loads the primary and secondary diagnoses and sets which diagnosis panel is
                // visible.
                this.GetDignosisRecord();

                // Runs last, after edit rights are known and the IL listener is attached. A
                // default written here can therefore reach the IL save handler just as a user edit
                // would.
                SetILResourceToDefault();
            }
        }

        /// <summary>
        /// Fills the local Rec and Ref location tables only for the state query, and clears them
        /// before and after it, so rows from an earlier call cannot feed into the state list. A
        /// state list containing IL shows the IL resource section, and one containing OH shows
        /// triage. For example, a list holding only IL makes IsILResVisible true and
        /// IsTraigeVisible false.
        /// </summary>
        private void CheckRegionStateVisibility()
        {
            //Filling the local Rec and Ref location table clear all old values.
            this.followupService.DeleteRecRecord();
            this.followupService.DeleteRefRecord();

            this.followupService.FillLocationRecTable();
            this.followupService.FillLocationRefTable();

            var listRegionState = this.followupService.GetRefRecLocationStateList(this.patientRecordId);

            this.model.IsILResVisible = listRegionState.Contains("IL");
            this.model.IsTraigeVisible = listRegionState.Contains("OH");

            // The trauma code lookup is built per record and stored in lookups here, so it is
            // published with the rest. A lookup with one entry (count 1) hides the field, and two
            // or more entries show it.
            this.lookups[LookupStringDeclarations.TRAUMACODE] = new ObservableCollection<object>(this.followupService.GetTraumaCodeLookup(this.patientRecordId));

            //If Lookup count <= 1 then Trauma code not visibile
            this.model.IsTraumaCodeVisible = this.lookups[LookupStringDeclarations.TRAUMACODE].Count() > 1;
            //If region state = "IL" or Trauma Code = Y set flag true
            this.model.IsRetiredInfoVisible = this.model.IsILResVisible || this.model.IsTraigeVisible || this.model.IsTraumaCodeVisible;

            //Clear the local Rec and Ref location tables.
            this.followupService.DeleteRecRecord();
            this.followupService.DeleteRefRecord();

        }
        /// <summary>
        /// The selection is copied into an array before the dialog opens, because the dialog works
        /// on lookupToSave and that collection is saved afterwards. The array is the only record of
        /// what was stored before. Any result other than true, whether false or null, saves nothing
        /// and does not reload.
        /// </summary>
        private void SearchCauseOfInjury(FollowupViewModel model)
        {
            //Save the currect PMHX elements
            this.lookupForSearch = new ObservableCollection<object>(this.model.SearchCauseofInjuryDetails);
            this.lookupToSave = new ObservableCollection<object>(this.model.CauseofInjuryDetails);
            this.lookupForSearchIcd10Codes = new ObservableCollection<object>(this.model.SearchCauseofInjuryCodesDetails);

            object[] originalLookupToSave = new object[this.lookupToSave.Count];
            this.lookupToSave.CopyTo(originalLookupToSave, 0);

            var result = this.lazySearchController(this.lookupForSearch, this.lookupToSave).ShowWindow(this.parentWindow, "Primary Cause of Injury - Search", false, false, this.lookupForSearchIcd10Codes, false, true);

            if (result == true)
            {
                this.SaveCauseOfInjuryDetails(originalLookupToSave, this.lookupToSave);
            }
        }
        /// <summary>
        /// Replaces the stored list as a whole instead of diffing it. Entries are deleted by Icd9Id
        /// and re-inserted by Scode, so an entry kept in the dialog is deleted and then inserted
        /// again. For example, original {A, B} and edited {B, C} delete A and B, then insert B and
        /// C. Afterwards the list and its text are reloaded from the database.
        /// </summary>
        private void SaveCauseOfInjuryDetails(object[] originalRecord, ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("PatientDetailsController-SaveCauseOfInjuryDetails"))
            {
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteCauseOfInjury(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertCauseOfInjury(this.patientRecordId, record.Scode);
                    }
                }
                else
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteCauseOfInjury(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertCauseOfInjury(this.patientRecordId, record.Scode);
                    }
                }
            }
            this.GetCauseOfInjuryetails();
        }
        /// <summary>
        /// Reloads the stored causes and rebuilds the display text from them. It then refreshes the
        /// candidate list and the code list from the service's properties, which the next search
        /// dialog uses.
        /// </summary>
        private void GetCauseOfInjuryetails()
        {
            this.model.CauseofInjuryDetails = this.followupService.GetCauseOfInjuryDetails(this.patientRecordId);
            this.model.CauseOfInjuryText = this.SetFieldText(this.model.CauseofInjuryDetails);
            this.model.SearchCauseofInjuryDetails = this.followupService.CauseOfInjurySearchDetails;
            this.model.SearchCauseofInjuryCodesDetails = this.followupService.CauseOfInjurySearchCodesDetails;
        }

        /// <summary>
        /// This function sets the medication label when the user saves the medication search result to the database.
        /// </summary>
        /// <param name="modifiedRecord"> This is the list of records that have been modified.</param>
        /// <returns>This function returns the field label as a string.</returns>
        private string SetFieldText(ObservableCollection<PMHX> modifiedRecord)
        {
            using (new Tracer("FollowupController-SetFieldText"))
            {
                //This variable stores the templabel value.
                string tempLabel = string.Empty;
                // Names are joined with semicolons, so Fall and Burn give Fall;Burn. An empty
                // first name leaves tempLabel empty, so the next name starts the label with no
                // separator: an empty name then Burn gives Burn. An empty collection gives an
                // empty string, and a null collection cannot be iterated.
                foreach (PMHX pmhxRecord in modifiedRecord)
                {
                    //Only store the name of the selected record.
                    string recordvalue = pmhxRecord.Name;
                    if (string.IsNullOrEmpty(tempLabel))
                    {
                        tempLabel = recordvalue;
                    }
                    else
                    {
                        tempLabel = tempLabel + ";" + recordvalue;
                    }
                }
                return tempLabel;
            }
        }

        /// <summary>
        /// In an empty followup record, if followup is editable then default the value of Resource Identification system to default value
        /// </summary>
        private void SetILResourceToDefault()
        {
            // All three conditions must hold: the screen is editable, the IL section is shown, and
            // no resource ID is stored yet. A service default of 0 means there is no default, so
            // the column stays empty; any other value is written into the row.
            if (this.model.IsControlEnable && this.model.IsILResVisible &&  
                 (String.IsNullOrEmpty(this.tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID][ColumnStringDeclarations.ID].ToSafeString())))
            {
                var serviceId = this.followupService.GetServiceID(this.patientRecordId);

                var defaultILResId = this.followupService.GetDefaultILResID(serviceId);

                if (defaultILResId != 0)
                {
                    this.tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID][ColumnStringDeclarations.ID] = defaultILResId;
                }
            }
        }

        private void SetEnableDisableControls()
        {
            // Privileges are checked against the record's own service, not a global setting.
            var serviceId = this.followupService.GetServiceID(this.patientRecordId);
            
            var prelCollection = this.followupService.GetPriviledges(FenveVoContext.Current.CurrentUser.UserId, serviceId, "S", "PTHosp_UpdateH_S");

            // Editing needs the PTHOSP_UPDATEH_S privilege and a stored TYPE other than H. For
            // example, with the privilege and TYPE S the screen is editable; with TYPE H it is
            // read-only even with the privilege. The first hospital-update save stamps TYPE S, so
            // it keeps the screen editable.
            if ((prelCollection.Contains("PTHOSP_UPDATEH_S"))
                 && this.tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.TYPE].ToSafeString() != "H")
            {
                this.model.IsControlEnable = true;
            }
            else
            {
                this.model.IsControlEnable = false;
            }
        }

        /// <summary>
        /// Every ID is followed by the delimiter, including the last one. Readers split with
        /// RemoveEmptyEntries, so the trailing delimiter produces no empty item. A table with no
        /// rows gives an empty string.
        /// </summary>
        private string GetAllProcedures()
        {
            using (new Tracer("FollowupController-GetAllProcedures"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allProcedures.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Builds the hospital procedures ID string in the same form as GetAllProcedures, from the
        /// type H table.
        /// </summary>
        private string GetAllHospitalProcedures()
        {
            using (new Tracer("FollowupController-GetAllHospitalProcedures"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allHospitalProcedures.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString();
            }
        }
        /// <summary>
        /// Joins the CAUSE_ICD10 column rather than ID. Unlike the other joiners, it trims trailing
        /// semicolons from the result.
        /// </summary>
        private string GetAllEDCauseofInjury()
        {
            using (new Tracer("FollowupController-GetAllEDCauseofInjury"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allCauseofInjury.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.CAUSE_ICD10].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString().TrimEnd(';');
            }
        }
        /// <summary>
        /// The result is written into the triage row's ID column at load time and again after each
        /// triage save; the multi-select getter splits that column.
        /// </summary>
        private string GetAllOhioTriage()
        {
            using (new Tracer("FollowupController-GetAllOhioTriage"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allOhioTriage.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString();
            }
        }
        private string GetAllDignosis()
        {
            using (new Tracer("FollowupController-GetAllDignosis"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allDignosis.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString();
            }
        }
        private string GetAllHospitalDignosis()
        {
            using (new Tracer("FollowupController-GetAllHospitalDignosis"))
            {
                var builder = new StringBuilder();
                foreach (DataRow row in this.allHospitalProcedures.Rows)
                {
                    builder.Append(row[ColumnStringDeclarations.ID].ToSafeString());
                    builder.Append(StringDeclarations.StringDelimiter);
                }
                return builder.ToString();
            }
        }
        /// <summary>
        /// The new row is keyed by PRID and the next sequence number, one above the current
        /// maximum: a maximum of 3 gives SEQ 4. The same values are also written into the row, with
        /// SEQ converted to decimal. Once ShowNewWindow returns, the grid is reloaded from the
        /// database so it shows what the dialog stored.
        /// </summary>
        private void NewExtRptCommand(object model)
        {
            var extRptRow = this.followupService.GetTableRow(TableStringDeclarations.PR_HOSP_UPDATE_REPORTS, new Dictionary<string, object>()
                                { { ColumnStringDeclarations.PRID, this.patientRecordId }
                                 , { ColumnStringDeclarations.SEQ, this.followupService.GetMaxExtRptSeq((decimal)this.patientRecordId) + 1 } });

            extRptRow[ColumnStringDeclarations.PRID] = this.patientRecordId;
            extRptRow[ColumnStringDeclarations.SEQ] = (this.followupService.GetMaxExtRptSeq((decimal)this.patientRecordId) + 1).SafeConvert<decimal>();

            this.externalReportController = this.lazyExternalReportController(extRptRow);

            this.externalReportController.ShowNewWindow(this.parentWindow, "External Report ID/Numbers - New");

            this.model.CollectionExternalReportData = followupService.GetExtRptDataView((patientRecordId));
        }
        /// <summary>
        /// Follows the same key pattern on PR_PT_FOLLOWUP, using the comment maximum. The child
        /// controller receives the patient ID through AttachModel before its window is shown.
        /// Compared with OpenCommentCommand, only SEQ and the third ShowNewWindow argument (true
        /// here) differ.
        /// </summary>
        private void NewCmtCommand(object model)
        {
            var extRptRow = this.followupService.GetTableRow(TableStringDeclarations.PR_PT_FOLLOWUP, new Dictionary<string, object>()
                                { { ColumnStringDeclarations.PRID, this.patientRecordId }
                                 , { ColumnStringDeclarations.SEQ, this.followupService.GetMaxCommentSeq((decimal)this.patientRecordId) + 1 } });

            extRptRow[ColumnStringDeclarations.PRID] = this.patientRecordId;
            extRptRow[ColumnStringDeclarations.SEQ] = (this.followupService.GetMaxCommentSeq((decimal)this.patientRecordId) + 1).SafeConvert<decimal>();

            this.followupCommentController = this.lazyFollowupCommentController(extRptRow);
            this.followupCommentController.AttachModel(this.patientId);
            this.followupCommentController.ShowNewWindow(this.parentWindow, "Comments - New", true);

            this.model.CollectionCommentData = followupService.GetFollowupCommentDataView((patientRecordId));
        }
        /// <summary>
        /// Both external-report commands need a selected report and exactly one item in the
        /// multi-selection. For example, two highlighted rows disable both Open and Delete.
        /// </summary>
        private bool CanOpenExtRptCommand(object model)
        {
            return this.model.SelectedExternalReportData != null && this.model.SelectedExternalReportEnumerable.Count() == 1;
        }

        private bool CanDeleteExtRptCommand(object model)
        {
            return this.model.SelectedExternalReportData != null && this.model.SelectedExternalReportEnumerable.Count() == 1;
        }
        /// <summary>
        /// The comment commands use the same gate: a selected comment and exactly one item in the
        /// comment selection.
        /// </summary>
        private bool CanDeleteCommentCommand(object model)
        {
            return this.model.SelectedCommentData != null && this.model.SelectedCommentEnumerable.Count() == 1;
        }
        private bool CanOpenCommentCommand(object model)
        {
            return this.model.SelectedCommentData != null && this.model.SelectedCommentEnumerable.Count() == 1;
        }

        /// <summary>
        /// Deletes only after a Yes answer, by PRID and the selected report's Seq. The grid is then
        /// reloaded and the selection cleared, so the Can methods disable Open and Delete again.
        /// patientRecordId.Value requires AttachModel to have run.
        /// </summary>
        private void DeleteExtRptCommand(object model)
        {
            if (this.model.SelectedExternalReportData != null)
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage,
                    CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.followupService.DeleteTableRowBySqlId(this.patientRecordId.Value, this.model.SelectedExternalReportData.Seq);
                    this.model.CollectionExternalReportData = followupService.GetExtRptDataView((patientRecordId));
                    this.model.SelectedExternalReportData = null;
                }
            }
        }
        /// <summary>
        /// Follows the same confirm, delete, reload and clear sequence as external reports, but on
        /// the comment table, keyed by PRID and the selected comment's Seq.
        /// </summary>
        private void DeleteCommentCommand(object model)
        {
            if (this.model.SelectedCommentData != null)
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage,
                    CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
                {
                    this.followupService.DeleteCommentTableRowBySqlId(this.patientRecordId.Value, this.model.SelectedCommentData.Seq);
                    this.model.CollectionCommentData = followupService.GetFollowupCommentDataView((patientRecordId));
                    this.model.SelectedCommentData = null;
                }
            }
        }
        private void OpenExtRptCommand(object model)
        {
            // Unlike OpenCommentCommand, this also needs IsControlEnable. On a read-only record,
            // both Open and double-click do nothing.
            if (this.model.SelectedExternalReportData != null && this.model.IsControlEnable)
            {
                // The existing report row is fetched by PRID and the selected Seq. Only PRID is
                // written back, because SEQ already matches the key.
                var extRptRow = this.followupService.GetTableRow(TableStringDeclarations.PR_HOSP_UPDATE_REPORTS, new Dictionary<string, object>()
                { { ColumnStringDeclarations.PRID, this.patientRecordId }
                 , { ColumnStringDeclarations.SEQ, this.model.SelectedExternalReportData.Seq } });

                extRptRow[ColumnStringDeclarations.PRID] = this.patientRecordId;

                this.externalReportController = this.lazyExternalReportController(extRptRow);

                this.externalReportController.ShowNewWindow(this.parentWindow, "External Report ID/Numbers - Open/Edit");

                this.model.CollectionExternalReportData = followupService.GetExtRptDataView((patientRecordId));
            }
        }
        private void OpenCommentCommand(object model)
        {
            // There is no edit-rights check here, so comments open even on a read-only record. The
            // child controller gets false as the third ShowNewWindow argument.
            if (this.model.SelectedCommentData != null)
            {
                var extRptRow = this.followupService.GetTableRow(TableStringDeclarations.PR_PT_FOLLOWUP, new Dictionary<string, object>()
                { { ColumnStringDeclarations.PRID, this.patientRecordId }
                 , { ColumnStringDeclarations.SEQ, this.model.SelectedCommentData.Seq } });

                extRptRow[ColumnStringDeclarations.PRID] = this.patientRecordId;

                this.followupCommentController = this.lazyFollowupCommentController(extRptRow);
                this.followupCommentController.AttachModel(this.patientId);
                this.followupCommentController.ShowNewWindow(this.parentWindow, "Comments - Open", false);

                this.model.CollectionCommentData = followupService.GetFollowupCommentDataView((patientRecordId));
            }
        }
        public ExternalReportData SelectedExtRptDetail
        {
            get { return this.selectedExtRptDetail; }
            set { this.selectedExtRptDetail = value; } 
        }

        public FollowupCommentData SelectedCommentDetail
        {
            get { return this.selectedCommentDetail; }
            set { this.selectedCommentDetail = value; }
        }

        #endregion

        /// <summary>
        /// Arguments sender and args are not used, but required by WPF event binding.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="args">Not Used.</param>
        private void OnChangedPR_EXT_EMSIRS2_TRIAGE_PRID(object sender, PropertyChangedEventArgs args)
        {
            // Each triage change starts a new thread. SaveOhioTriage itself decides, through the
            // shared counter, whether to do the save or skip it.
            new Thread(SaveOhioTriage).Start();
        }

        private void OnChangedPR_HOSP_UPDATE_DIAGNOSIS(object sender, PropertyChangedEventArgs args)
        {
            new Thread(SaveEmerDignosis).Start();
        }

        private void SaveOhioTriage(object obj)
        {
            // The body runs only when this increment takes the counter from 0 to 1. If another
            // save holds the counter, this thread does no work and just undoes its increment at
            // the end.
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                // The flag stays set while the row is reused for each deleted or inserted entry.
                // It is cleared only after the final ID string has been written back.
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID].IsStopRaiseChange = true;
                using (new Tracer("FollowupController-SaveOhioTriage"))
                {
                    // The stored rows are reloaded here instead of using the earlier copy, so the
                    // diff compares against what the database holds now.
                    this.allOhioTriage = followupService.GetOhioTriage(this.patientRecordId);
                    // The edited selection is split on the delimiter. For example, 3, delimiter,
                    // 9, delimiter becomes {3, 9}, and the empty piece after the trailing
                    // delimiter is dropped.
                    string[] ohioTriage = this.tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    // Stored entries missing from the selection are deleted. The row is first
                    // loaded with that entry's SQL id and ID, then passed to DeleteOhioTriage. For
                    // example, stored {3, 7} and selected {3, 9} delete 7.
                    this.allOhioTriage.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (ohioTriage.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            if (r[ColumnStringDeclarations.SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID] != null)
                            {
                                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID] = r[ColumnStringDeclarations.SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID];
                                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                followupService.DeleteOhioTriage(tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID]);
                            }
                        }
                    });
                    // Selected IDs not yet stored are inserted with the SQL id cleared, so each
                    // insert creates a new record. In the same example, 9 is inserted and 3 is
                    // left as it is.
                    ohioTriage.ForEach(v =>
                    {
                        if (this.allOhioTriage.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            this.tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.ID] = v;
                            tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.SQL_PR_EXT_EMSIRS2_TRIAGE_PRID_ID] = null;
                            followupService.InsertOhioTriage(tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID]);
                        }
                    });
                }
                // After the diff, the ID column is rebuilt from the database and the multi-select
                // property is notified, so the bound list shows exactly what is stored.
                this.allOhioTriage = followupService.GetOhioTriage(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID][ColumnStringDeclarations.ID] = GetAllOhioTriage();
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID).RaisePropertyChangedEvent(PropertyStringDeclarations.OHIOTRIAGEVALUE);
                tables[TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID].IsStopRaiseChange = false;
            }
            // The decrement runs whether or not the body ran, returning the counter to its value
            // before this thread incremented it.
            Interlocked.Decrement(ref threadCount);
        }
        private void SaveEDCauseofInjury(object obj)
        {
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY].IsStopRaiseChange = true;
                using (new Tracer("FollowupController-SaveEDCauseofInjury"))
                {
                    this.allCauseofInjury = followupService.GetEDCauseofInjury(this.patientRecordId);
                    string[] CauseofInjury = this.model.InjuryCause.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    this.allCauseofInjury.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (CauseofInjury.Where(n => n == r[ColumnStringDeclarations.CAUSE_ICD10].ToSafeString()).Count() == 0)
                        {
                            if (r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ED_INJ_ID] != null)
                            {
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ED_INJ_ID] = r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ED_INJ_ID];
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.CAUSE_ICD10] = r[ColumnStringDeclarations.CAUSE_ICD10];
                                followupService.DeleteEDCauseofInjury(tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY]);
                            }
                        }
                    });
                    CauseofInjury.ForEach(v =>
                    {
                        if (this.allCauseofInjury.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.CAUSE_ICD10].ToSafeString() == v).Count() == 0)
                        {
                            this.tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.CAUSE_ICD10] = v;
                            tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ED_INJ_ID] = null;
                            followupService.InsertEDCauseofInjury(tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY]);
                        }
                    });
                }
                this.allCauseofInjury = followupService.GetEDCauseofInjury(this.patientRecordId);
                this.tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY][ColumnStringDeclarations.CAUSE_ICD10] = GetAllEDCauseofInjury();
                this.model.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY).RaisePropertyChangedEvent(PropertyStringDeclarations.EDINJURYVALUE);
                tables[TableStringDeclarations.PR_HOSP_UPDATE_ED_INJURY].IsStopRaiseChange = false;
            }
            string InjuryCause = null;
            this.allCauseofInjury = followupService.GetEDCauseofInjury(this.patientRecordId);
            InjuryCause = GetAllEDCauseofInjury();
            if (string.IsNullOrEmpty(InjuryCause))
            {
                this.model.ISICDVisible = true;
            }
            else
            {
                this.model.ISICDVisible = false;
            }
            this.model.InjuryCause = InjuryCause.ToUpper();
            Interlocked.Decrement(ref threadCount);
        }
        private void SaveDignosis(object obj)
        {
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS].IsStopRaiseChange = true;
                using (new Tracer("FollowupController-SaveDignosis"))
                {
                    this.allDignosis = followupService.GetDignosis(this.patientRecordId);
                    string[] diagnosis = this.tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    this.allDignosis.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (diagnosis.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            if (r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] != null)
                            {
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] = r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID];
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                followupService.DeleteEmerDiagnosis(tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS]);
                            }
                        }
                    });
                    diagnosis.ForEach(v =>
                    {
                        if (this.allDignosis.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID] = v;
                            tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] = null;
                            followupService.InsertEmerDiagnosis(tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS]);
                        }
                    });
                }
                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS].IsStopRaiseChange = false;
            }
            Interlocked.Decrement(ref threadCount);
        }
        private void SaveEmerDignosis(object obj)
        {
            if (Interlocked.Increment(ref threadCount) == 1)
            {
                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS].IsStopRaiseChange = true;
                using (new Tracer("FollowupController-SaveDignosis"))
                {
                    this.allProcedures = followupService.GetEmerDignosis(this.patientRecordId);
                    string[] procedures = this.tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                    tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.PRID] = this.patientRecordId;
                    this.allProcedures.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        if (procedures.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0)
                        {
                            if (r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] != null)
                            {
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] = r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID];
                                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                                followupService.DeleteEmerDiagnosis(tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS]);
                            }
                        }
                    });
                    procedures.ForEach(v =>
                    {
                        if (this.allProcedures.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                        {
                            tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.ID] = v;
                            tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_DIAGNOSIS_ID] = null;
                            followupService.InsertEmerDiagnosis(tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS]);
                        }
                    });
                }
                tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS].IsStopRaiseChange = false;
            }
            Interlocked.Decrement(ref threadCount);
        }
        private void SetLabelText(TableRow serviceRow)
        {
            // A blank label column falls back to the fixed text. Otherwise the stored label gets a
            // colon added, so Run No becomes Run No:.
            if (string.IsNullOrEmpty(serviceRow["PR_LOCAL_ID_LABEL"].ToSafeString()))
            {
                this.model.LocalIDLabel = "Local ID:";
            }
            else
            {
                this.model.LocalIDLabel = serviceRow["PR_LOCAL_ID_LABEL"] + ":";
            }
            if (string.IsNullOrEmpty(serviceRow["PR_DISPATCH_ID_LABEL"].ToSafeString()))
            {
                this.model.DispatchIDLabel = "Dispatch ID:";
            }
            else
            {
                this.model.DispatchIDLabel = serviceRow["PR_DISPATCH_ID_LABEL"] + ":";
            }
        }

        /// <summary>
        /// This function gets the records from the database and adds to the screen when the problem list window is loaded.
        /// </summary>
        private void GetDignosisRecord()
        {
            // The primary and secondary lists are reloaded, and AllDignosis is rebuilt primary
            // first. SearchPrimaryDignosis hands that order to the dialog, and SavePrimaryDignosis
            // treats the first item as the primary diagnosis.
            this.model.PrimaryDignosis = this.followupService.GetPrimaryDignosis(this.patientRecordId);
            this.model.SecondaryDignosis = this.followupService.GetSecondaryDignosis(this.patientRecordId);

            // Once the collection exists it is cleared and refilled rather than replaced, so the
            // view model keeps the same collection instance.
            if (model.AllDignosis == null)
            {
                model.AllDignosis = new ObservableCollection<PMHX>(new List<PMHX>());
            }
            else
            {
                model.AllDignosis.Clear();
            }

            this.model.PrimaryDignosisText = SetDignosisText(this.model.PrimaryDignosis);
            this.model.SecondaryDignosisText = SetDignosisText(this.model.SecondaryDignosis);

            this.model.AllDignosis.AddRange(this.model.PrimaryDignosis);
            this.model.AllDignosis.AddRange(this.model.SecondaryDignosis);

            this.model.DignosisSearchDetails = this.followupService.DignosisSearchDetails;

            //Show Primary dignosis
            if (this.model.PrimaryDignosis.Count() >= 1)
            {
                // At least one primary diagnosis shows the primary panel and hides the other one;
                // with none, the other panel is shown instead.
                this.model.IsPrimaryDignosisVisible = true;
                this.model.IsDignosisVisible = false;
            }
            else
            {
                this.model.IsPrimaryDignosisVisible = false;
                this.model.IsDignosisVisible = true;
            }
        }
        /// <summary>
        /// Unlike the other searches, this one reloads after the dialog whatever the result, so the
        /// view always returns to the stored diagnoses.
        /// </summary>
        private void SearchPrimaryDignosis()
        {
            //Save the currect PMHX elements
            var lookupForSearch = new ObservableCollection<object>(this.model.DignosisSearchDetails);
            var lookupToSave = new ObservableCollection<object>(this.model.AllDignosis);

            object[] originalLookupToSave = new object[lookupToSave.Count];
            lookupToSave.CopyTo(originalLookupToSave, 0);

            var result = this.lazySearchController(lookupForSearch, lookupToSave).ShowWindow(this.parentWindow, "Diagnosis - Search", true, true, null, false, false);

            if (result == true)
            {
                this.SavePrimaryDignosis(originalLookupToSave, lookupToSave);
            }
            this.GetDignosisRecord();
        }

        /// <summary>
        /// Every original entry is deleted by Icd9Id, then the edited list is inserted by Id. The
        /// first entry gets rank 1 and every later entry rank 2. For example, {A, B, C} stores A as
        /// 1 and B and C as 2. An empty edited list leaves no diagnosis stored.
        /// </summary>
        private void SavePrimaryDignosis(object[] originalRecord, ObservableCollection<object> modifiedRecord)
        {
            int PRIMARY_DIAG = 1;
            int PRIOR_DIAG = 2;
            using (new Tracer("FollowupController-SaveDignosis"))
            {
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteDignosis(record.Icd9Id);
                    }
                    var cnt = 0;
                    foreach (PMHX record in modifiedRecord)
                    {
                        if (cnt == 0)
                        {
                            followupService.InsertDignosis(this.patientRecordId, record.Id, PRIMARY_DIAG);
                        }
                        else
                        {
                            followupService.InsertDignosis(this.patientRecordId, record.Id, PRIOR_DIAG);
                        }
                        cnt = 1;
                    }
                }
                else
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteDignosis(record.Icd9Id);
                    }
                    var cnt = 0;
                    foreach (PMHX record in modifiedRecord)
                    {
                        if (cnt == 0)
                        {
                            followupService.InsertDignosis(this.patientRecordId, record.Id, PRIMARY_DIAG);
                        }
                        else
                        {
                            followupService.InsertDignosis(this.patientRecordId, record.Id, PRIOR_DIAG);
                        }
                        cnt = 1;
                    }
                }
            }
        }

        /// <summary>
        /// This function sets the Dignosis label when the user saves the medication search result to the database.
        /// </summary>
        /// <param name="modifiedRecord"> This is the list of records that have been modified.</param>
        /// <returns>This function returns the field label as a string.</returns>
        private string SetDignosisText(ObservableCollection<PMHX> modifiedRecord)
        {
            using (new Tracer("FollowupController-SetDignosisText"))
            {
                //This variable stores the templabel value.
                string tempLabel = string.Empty;
                // Each entry renders as code, space, name, and entries are joined with semicolons,
                // for example A1 Alpha;B2 Beta. The piece always contains the space, so it is
                // never empty, and unlike SetFieldText every entry after the first gets a
                // separator.
                foreach (PMHX pmhxRecord in modifiedRecord)
                {
                    //Only store the code and name of the selected record.
                    string recordvalue = pmhxRecord.Scode + " " + pmhxRecord.Name;
                    if (string.IsNullOrEmpty(tempLabel))
                    {
                        tempLabel = recordvalue;
                    }
                    else
                    {
                        tempLabel = tempLabel + ";" + recordvalue;
                    }
                }
                return tempLabel;
            }
        }

        private void SaveVehicalMake(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalMake"))
            {
                //This variable stores the templabel value.
                string tempLabel = string.Empty;
                foreach (object vehical in modifiedRecord)
                {
                    string recordvalue = ((LookupValue)vehical).Display;
                    if (string.IsNullOrEmpty(tempLabel))
                    {
                        tempLabel = recordvalue;
                    }
                    else
                    {
                        tempLabel = tempLabel + "," + recordvalue;
                    }
                }
                this.model.VehicalMakeText = tempLabel;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MAKE"] = this.model.VehicalMakeText;
            }
        }

        private void SaveVehicalModel(ObservableCollection<object> modifiedRecord)
        {
            using (new Tracer("AutomatedCollisionController-SaveVehicalModel"))
            {
                //This variable stores the templabel value.
                string tempLabel = string.Empty;
                foreach (object vehical in modifiedRecord)
                {
                    string recordvalue = ((LookupValue)vehical).Display;
                    if (string.IsNullOrEmpty(tempLabel))
                    {
                        tempLabel = recordvalue;
                    }
                    else
                    {
                        tempLabel = tempLabel + "," + recordvalue;
                    }
                }
                this.model.VehicalModelText = tempLabel;
                tables[TableStringDeclarations.PR_MVI]["ACN_VEHICLE_MODEL"] = this.model.VehicalModelText;
            }
        }

        private static ObservableCollection<object> CreatelookupforYear()
        {
            var _year = new ObservableCollection<object>();
            DateTime date = DateTime.Now;
            for (int i = date.Year + 1; i >= 1900; i--)
            {
                _year.Add(new LookupValue() { Display = i.ToSafeString(), Value = i });
            }
            return _year;
        }

        /// <summary>
        /// Arguments sender and args are not used, but required by WPF event binding.
        /// </summary>
        /// <param name="sender">Not Used.</param>
        /// <param name="args">Not Used.</param>
        private void OnChangedPR_HOSP_UPDATE(object sender, PropertyChangedEventArgs args)
        {
            // When the injury cause changes, it is mirrored into model.InjuryCause, and the ICD
            // field is shown only while the cause is blank. Setting model.InjuryCause can also
            // reach OnChangedModel_Properties, which is registered for that name and starts a
            // second save. The SpinUntil gate makes the two saves run one after the other.
            if (args.PropertyName == ColumnStringDeclarations.INJURY_CAUSE)
            {
                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.INJURY_CAUSE].ToSafeString()))
                {
                    this.model.ISICDVisible = true;
                }
                else
                {
                    this.model.ISICDVisible = false;
                }
                this.model.InjuryCause = tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.INJURY_CAUSE].ToSafeString();
            }

            // Any column change, not only injury cause, starts a save of the whole row on its own
            // thread.
            new Thread(SaveHospUpdateRecordTableRowThread).Start();
        }

        private void OnChangedPR_EXT_IL2_RESOURCES_PRID(object sender, PropertyChangedEventArgs args)
        {
            // Each change to the IL row starts its own save thread, which waits on the shared
            // counter.
            new Thread(SaveILResourceSystemThread).Start();
        }

        private void OnChangedModel_Properties(object sender, PropertyChangedEventArgs args)
        {
            // A model change under the registered name saves the hospital update row, just as a
            // direct row change does.
            new Thread(SaveHospUpdateRecordTableRowThread).Start();
        }

        /// <summary>
        /// This Thread Function is used to save the record in the PR_HOSP_UPDATE table.
        /// </summary>
        /// <param name="obj"> This is the unused parameter variable.</param>
        private void SaveHospUpdateRecordTableRowThread(object obj)
        {
            // Claims the shared counter; while any other save thread runs, this save waits until
            // the counter is free and then writes the edit.
            if (SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref threadCount, 1, 0) == 0, Timeout.Infinite))
            {
                // Muting change events around the PRID write keeps that write from starting
                // another save of the same row.
                tables[TableStringDeclarations.PR_HOSP_UPDATE].IsStopRaiseChange = true;
                tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.PRID] = this.patientRecordId;
                tables[TableStringDeclarations.PR_HOSP_UPDATE].IsStopRaiseChange = false;
                // A blank USER_ID marks a row that has never been saved, so the creator, timestamp
                // and TYPE S are stamped. Otherwise only the modifying user and time change, so a
                // second edit keeps the original creator and DT.
                if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.USER_ID].ToSafeString()))
                {
                    tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.USER_ID] = FenveVoContext.Current.CurrentUser.UserId;
                    tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.DT] = DateTime.Now;
                    tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.TYPE] = "S";
                }
                else
                {
                    tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.MODIFIED_USER_ID] = FenveVoContext.Current.CurrentUser.UserId;
                    tables[TableStringDeclarations.PR_HOSP_UPDATE][ColumnStringDeclarations.MODIFIED_DT] = DateTime.Now;
                }
                // Writes the whole row through the service, passing the table name and the SQL id
                // column name as the key column.
                this.followupService.SaveHospUpdateDetails(tables[TableStringDeclarations.PR_HOSP_UPDATE], ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ID, TableStringDeclarations.PR_HOSP_UPDATE, ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_ID);
            }
            // Releases the counter taken by the CompareExchange above, which lets a waiting save
            // go ahead.
            Interlocked.Decrement(ref threadCount);
        }

        /// <summary>
        /// This Thread Function is used to save the record in the PR_EXT_IL2_RESOURCES_PRID table.
        /// </summary>
        /// <param name="obj"> This is the unused parameter variable.</param>
        private void SaveILResourceSystemThread(object obj)
        {
            // Claims the shared counter the same way as the hospital update save, waiting while
            // another save runs; PRID is set with events muted for the same reason as there.
            if (SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref threadCount, 1, 0) == 0, Timeout.Infinite))
            {
                tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID].IsStopRaiseChange = true;
                tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID][ColumnStringDeclarations.PRID] = this.patientRecordId;
                tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID].IsStopRaiseChange = false;
                
                // Saves the IL row through the service using the same table-name and key-column
                // pattern as the hospital update save.
                this.followupService.SaveILResourceSystem(this.tables[TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID], ColumnStringDeclarations.SQL_PR_EXT_IL2_RESOURCES_PRID_ID, TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID, ColumnStringDeclarations.SQL_PR_EXT_IL2_RESOURCES_PRID_ID);
            }
            Interlocked.Decrement(ref threadCount);
        }
        private void AddComboBoxProperty()
        {
            // Each call binds one lookup to one raw column. Six bindings are on PR_HOSP_UPDATE,
            // including the trauma code, and one is on the IL row's ID column.
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.EMERDISPOVALUE, LookupStringDeclarations.DISPOSITION, ColumnStringDeclarations.EMERDISPO);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.PRIMARYCAUSEINJURYVALUE, LookupStringDeclarations.PRIMARYCAUSEINJURY, ColumnStringDeclarations.INJURY_CAUSE);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.HOSPDISPOVALUE, LookupStringDeclarations.HOSPDISPOSITION, ColumnStringDeclarations.HOSPDISPO);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.HOSPOUTCOMEVALUE, LookupStringDeclarations.HOSPOUTCOME, ColumnStringDeclarations.HOSP_OUTCOME);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.NEUROOUTCOMEVALUE, LookupStringDeclarations.NEUROOUTCOME, ColumnStringDeclarations.NEURO_OUTCOME);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_EXT_IL2_RESOURCES_PRID, PropertyStringDeclarations.ILRESVALUE, LookupStringDeclarations.ILRESOURCE, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(this.model.Tables, TableStringDeclarations.PR_HOSP_UPDATE, PropertyStringDeclarations.TRAUMACODEVALUE, LookupStringDeclarations.TRAUMACODE, ColumnStringDeclarations.TRAUMACODE);
        }
        private void AddMultipleSelectionProperty()
        {
            // Triage is the only multi-select binding. It maps the delimited ID string in the
            // triage row to a list of lookup entries.
            this.AddPropertyForMultipleSelection(this.model.Tables, TableStringDeclarations.PR_EXT_EMSIRS2_TRIAGE_PRID, PropertyStringDeclarations.OHIOTRIAGEVALUE, LookupStringDeclarations.OHIOTRIAGE, ColumnStringDeclarations.ID);
		}
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            using (new Tracer("AutomatedCollisionController-AddPropertyForComboBox"))
            {
                // Names are upper-cased before use, so this.tables and lookups must hold
                // upper-case keys. The tables parameter is the view model's container, which is
                // separate from this.tables, the row dictionary that the getter and setter use.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                var tableProperty = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault();

                var table = tableProperty.Getter(tables) as DynamicModel;

                // The getter returns the first lookup whose Value matches the column, or null; if
                // EMERDISPO holds 4, the entry with Value 4 is shown. The setter writes the chosen
                // Value, or null when cleared. It then raises change for both the lookup property
                // and the raw column, so bindings to either one refresh.
                table.Property(propertyName, typeof(LookupValue)
                      , () => { return lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(); }
                      , s =>
                      {
                          this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                          table.RaisePropertyChangedEvent(propertyName);
                          table.RaisePropertyChangedEvent(lookupForProperty);
                      });
            }
        }

        private void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            tables.GetValue<DynamicModel>(tableName).Property(propertyName, typeof(IEnumerable)
                  , () =>
                  {
                      // The getter splits the column, trims each piece and maps it to the first
                      // matching lookup entry, dropping pieces with no match. For example, 3, 9
                      // and 12 with no entry for 12 yield the entries for 3 and 9. A blank column
                      // gives an empty list.
                      var value = this.tables[tableName].Value<object>(lookupForProperty).ToSafeString();
                      if (string.IsNullOrEmpty(value))
                      {
                          return new List<LookupValue>();
                      }
                      else
                      {
                          return value.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                                      .Select(v => v.Trim())
                                      .Select(v => lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(v)).FirstOrDefault())
                                      .Where(l => l != null).ToArray();
                      }
                  }
                  , s =>
                  {
                      // The setter joins the non-null Values with the delimiter and adds no
                      // trailing delimiter, unlike GetAllOhioTriage, but both forms split the same
                      // way. A null selection stores an empty string.
                      this.tables[tableName][lookupForProperty] = s != null ? (s as IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null).Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter) : string.Empty;
                  });
        }

        #region PMHX_ED/Hospital_Procedures
        /// <summary>
        /// This function searches the ED Procedures and displays it to the user for selection.
        /// </summary>
        /// <param name="model">The created instance of the window model.</param>
        private void SearchEDProcedure(FollowupViewModel model)
        {
            //Save the currect PMHX elements
            this.lookupForSearch = new ObservableCollection<object>(this.model.SearchEDProcedureDetails);
            this.lookupToSave = new ObservableCollection<object>(this.model.EDProcedureDetails);

            // The snapshot works as in SearchCauseOfInjury: it keeps the stored list before the
            // dialog edits the selection. This search passes no code list.
            object[] originalLookupToSave = new object[this.lookupToSave.Count];
            this.lookupToSave.CopyTo(originalLookupToSave, 0);

            var result = this.lazySearchController(this.lookupForSearch, this.lookupToSave).ShowWindow(this.parentWindow, "Emergency Department Procedure - Search", false, false, null, false, false);

            if (result == true)
            {
                this.SaveEDProcedureDetails(originalLookupToSave, this.lookupToSave);
            }
        }

        /// <summary>
        /// This function saves the ED Procedures when the user saves the ED Procedures to the database.
        /// </summary>
        /// <param name="originalRecord"> This is the list of records that have NOT been modified.</param>
        /// <param name="modifiedRecord"> This is the list of records that have been modified.</param>
        private void SaveEDProcedureDetails(object[] originalRecord, ObservableCollection<object> modifiedRecord)
        {
            // The procedures row is marked Updated, then the stored list is replaced. Every
            // original entry is deleted by Icd9Id and every edited entry is inserted by Id with
            // type E. The hospital list goes through the same service calls and is told apart only
            // by its type, H.
            tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES].RowState = TableRowState.Updated;
            using (new Tracer("PatientDetailsController-SaveEDProcedureDetails"))
            {
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEDProc(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEDProc(this.patientRecordId, record.Id, "E");
                    }
                }
                else
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEDProc(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEDProc(this.patientRecordId, record.Id, "E");
                    }
                }
            }
            this.GetEDProceduresDetails();
        }

        /// <summary>
        /// This function gets the records from the database and adds to the screen when the visit information window is loaded.
        /// </summary>
        private void GetEDProceduresDetails()
        {
            // Loads the type E entries, then joins their names into the display text through
            // SetFieldText.
            this.model.EDProcedureDetails = this.followupService.GetEDProcDetails(this.patientRecordId, "E");
            this.model.EDProcedureText = this.SetFieldText(this.model.EDProcedureDetails);
            this.model.SearchEDProcedureDetails = this.followupService.EDProcSearchDetails;
        }
        #endregion

        #region PMHX_ED/Hospital_EdDiagnosis

        /// <summary>
        /// Follows the same snapshot, dialog and save-on-true sequence as the other searches, using
        /// the diagnosis code candidates and the stored diagnosis list.
        /// </summary>
        private void SearchEdDiagnosis(FollowupViewModel model)
        {
            //Save the currect PMHX elements
            this.lookupForSearch = new ObservableCollection<object>(this.model.SearchDiagnosisCodesDetails);
            this.lookupToSave = new ObservableCollection<object>(this.model.DiagnosisDetails);

            object[] originalLookupToSave = new object[this.lookupToSave.Count];
            this.lookupToSave.CopyTo(originalLookupToSave, 0);

            var result = this.lazySearchController(this.lookupForSearch, this.lookupToSave).ShowWindow(this.parentWindow, "Diagnosis - Search", false, false, null, false, false);

            if (result == true)
            {
                this.SaveDiagnosisDetails(originalLookupToSave, this.lookupToSave);
            }
        }
        
        private void GetDiagnosisDetails()
        {
            // Reloads the stored diagnoses, rebuilds their semicolon-joined text and refreshes the
            // candidate list used by the next search.
            this.model.DiagnosisDetails = this.followupService.GetEDDiagnosisDetails(this.patientRecordId);
            this.model.DiagnosisText = this.SetFieldText(this.model.DiagnosisDetails);
            this.model.SearchDiagnosisCodesDetails = this.followupService.EDDiagnosisSearchDetails;
        }
        private void SaveDiagnosisDetails(object[] originalRecord, ObservableCollection<object> modifiedRecord)
        {
            // The diagnosis row is marked Updated, then the list is replaced. Originals are
            // deleted by Icd9Id and edited entries inserted by Id, with no type or rank argument.
            tables[TableStringDeclarations.PR_HOSP_UPDATE_DIAGNOSIS].RowState = TableRowState.Updated;
            using (new Tracer("PatientDetailsController-SaveEDProcedureDetails"))
            {
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEdDiagnosis(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEdDiagnosis(this.patientRecordId, record.Id);
                    }
                }
                else
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEdDiagnosis(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEdDiagnosis(this.patientRecordId, record.Id);
                    }
                }
            }
            this.GetDiagnosisDetails();
        }
        #endregion

        #region PMHX_ED/Hospital_Procedures
        /// <summary>
        /// This function searches the Hospital Procedures and displays it to the user for selection.
        /// </summary>
        /// <param name="model">The created instance of the window model.</param>
        private void SearchHospProcedure(FollowupViewModel model)
        {
            //Save the currect PMHX elements
            this.lookupForSearch = new ObservableCollection<object>(this.model.SearchHospitalProcedureDetails);
            this.lookupToSave = new ObservableCollection<object>(this.model.HospitalProcedureDetails);

            // The snapshot works as in the other searches. The hospital search uses its own
            // candidate list and passes no code list.
            object[] originalLookupToSave = new object[this.lookupToSave.Count];
            this.lookupToSave.CopyTo(originalLookupToSave, 0);

            var result = this.lazySearchController(this.lookupForSearch, this.lookupToSave).ShowWindow(this.parentWindow, "Hospital Procedure - Search", false, false, null, false, false);

            if (result == true)
            {
                this.SaveHospitalProcedureDetails(originalLookupToSave, this.lookupToSave);
            }
        }

        /// <summary>
        /// This function saves the Hospital Procedures when the user saves the Hospital Procedures to the database.
        /// </summary>
        /// <param name="originalRecord">This is the list of records that have NOT been modified.</param>
        /// <param name="modifiedRecord">This is the list of records that have been modified.</param>
        private void SaveHospitalProcedureDetails(object[] originalRecord, ObservableCollection<object> modifiedRecord)
        {
            // Uses the same delete-and-reinsert as the ED version, with type H. The row marked
            // Updated is the ED procedures row, and the list is reloaded afterwards.
            tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES].RowState = TableRowState.Updated;
            using (new Tracer("PatientDetailsController-SaveEDProcedureDetails"))
            {
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEDProc(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEDProc(this.patientRecordId, record.Id, "H");
                    }
                }
                else
                {
                    foreach (PMHX record in originalRecord)
                    {
                        followupService.DeleteEDProc(record.Icd9Id);
                    }
                    foreach (PMHX record in modifiedRecord)
                    {
                        followupService.InsertEDProc(this.patientRecordId, record.Id, "H");
                    }
                }
            }
            this.GetHospProceduresDetails();
        }

        /// <summary>
        /// This function gets the records from the database and adds to the screen when the visit information window is loaded.
        /// </summary>
        private void GetHospProceduresDetails()
        {
            // Loads the type H entries. Their candidates come from the same EDProcSearchDetails
            // property as the ED list, read after this load.
            this.model.HospitalProcedureDetails = this.followupService.GetEDProcDetails(this.patientRecordId, "H");
            this.model.HospitalProcedureText = this.SetFieldText(this.model.HospitalProcedureDetails);
            this.model.SearchHospitalProcedureDetails = this.followupService.EDProcSearchDetails;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregisters this controller from the messenger for object messages before base
                // disposal runs. When disposing is false, this override does nothing.
                this.messenger.Unregister<object>(this);

                base.Dispose(disposing);
            }
        }
    }
}
