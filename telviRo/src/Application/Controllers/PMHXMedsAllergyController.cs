/*
 * Runs the past medical history, medication and allergy sections of one chart screen. AttachModel
 * wires the view model's commands, reads layout flags and loads each list through the service. It
 * also registers weak property-change listeners that save emergency info, obtained-from choices
 * and pertinent-negative choices as soon as they change. The add/edit commands open a search
 * dialog on a copy of the current list, then compare a snapshot against the edited list to issue
 * deletes and inserts before reloading. The shared tables dictionary holds the working rows that
 * these listeners read and write. When pertinent negatives are enabled, choosing one wipes the
 * matching section and turns off its edit commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;

using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Class handles the past medical history, medication and allergy controller methods
    /// </summary>
    public class PMHXMedsAllergyController : Controller
    {
        #region Global Declaration

        /// <summary>
        /// Patient main row passed to AttachModel. The same object is stored under PR_MAIN in
        /// tables, so SaveObtainedFromDetails writes PMHX_FROM into it and saves it.
        /// </summary>
        private TableRow prmain;
        /// <summary>
        /// Owner window for every search dialog these commands open.
        /// </summary>
        private IView parentWindow;
        private PMHXMedsAllergyViewModel pmhxMedsAllergyViewModel;
        private ChartDetails chartDetails;
        private IMessageBoxService messageBoxService;
        /// <summary>
        /// OnValueChanged saves emergency info and last oral intake only while this is false.
        /// GetEmergencyInfoFromPRMain resets it to false after loading.
        /// </summary>
        private bool isObtained = false;
        /// <summary>
        /// Rebuilt from empty on every call to GetFilteredObtainedFrom, so it only holds the latest
        /// delimited id string.
        /// </summary>
        private String filterObtainedFromValue = String.Empty;

        private IPMHXMedsAllergyService pmhxMedsAllergyService;
        private IPatientInformationService patientInformationService;
        private ILookupService lookupService;
        /// <summary>
        /// Working rows keyed by table-name constants. AttachModel copies these entries into the
        /// view model's Tables. The change handlers then read and write the same row objects, so
        /// anything put here later must be added to the view model explicitly.
        /// </summary>
        private Dictionary<String, TableRow> tables = new Dictionary<String, TableRow>();
        /// <summary>
        /// Holds only the obtained-from lookup that FillLookups loads. The multi-select getter
        /// resolves stored ids against this list, not against the view model's Lookups.
        /// </summary>
        private Dictionary<String, ObservableCollection<Object>> lookups = new Dictionary<String, ObservableCollection<Object>>();

        /// <summary>
        /// Factory taking the search list and the list of added items. After the dialog closes, the
        /// caller compares the added list with a snapshot taken before, so the dialog is expected
        /// to edit that same collection.
        /// </summary>
        private Func<ObservableCollection<Object>, ObservableCollection<Object>, PMHXMedsAllergySearchController> lazyPmhxMedsAllergySearchController;
        /// <summary>
        /// Only the most recent search controller is kept. Each add/edit command replaces it, and
        /// Dispose disposes just this last one.
        /// </summary>
        private PMHXMedsAllergySearchController pmhxMedsAllergySearchController;

        /// <summary>
        /// Factory for the extended-layout medication editor. It receives the service, the chart
        /// id, the selected medication (null for a new one) and the search, dose-unit and route
        /// lists.
        /// </summary>
        private Func<IPMHXMedsAllergyService, Decimal, Meds, ObservableCollection<Object>, ObservableCollection<Object>, ObservableCollection<Object>, MedicationSearchController>
                    lazyMedicationSearchController;
        /// <summary>
        /// Last extended medication editor created, kept so Dispose can dispose it.
        /// </summary>
        private MedicationSearchController medicationSearchController;

        /// <summary>
        /// GetLayout sets these three flags. The two ICD9 flags pick which PMHX list and
        /// delete/insert calls are used. isExtendedLayout picks the grid-based medication editor
        /// over the list-based one.
        /// </summary>
        Boolean isICD9LayoutWithTreeView = false;
        Boolean isICD9LayoutWithListBox = false;
        Boolean isExtendedLayout = false;

        /// <summary>
        /// Obtained-from rows currently saved for this chart. It supplies both the delimited id
        /// string and the row keys deleted when an id is deselected. It is reloaded after every
        /// save.
        /// </summary>
        DataTable allObtainedFromValueTable = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PMHXMedsAllergyController"/> class.
        /// </summary>
        /// <param name="chartDetails">Chart details.</param>
        /// <param name="parentView">Parent view.</param>
        /// <param name="messageBoxService">Message box service.</param>
        /// <param name="lookupService">Lookup service</param>
        /// <param name="pmhxMedsAllergyService">PMHX, meds and allergy service</param>
        /// <param name="patientInformationService">Patient Information Service</param>
        /// <param name="lazyPmhxMedsAllergySearchController">Lazy pmhx search controller</param>
        /// <param name="lazyMedicationSearchController">Lazy meds search controller</param>
        public PMHXMedsAllergyController(
                    ChartDetails chartDetails,
                    IView parentView,
                    IMessageBoxService messageBoxService,
                    ILookupService lookupService,
                    IPMHXMedsAllergyService pmhxMedsAllergyService,
                    IPatientInformationService patientInformationService,
                    Func<ObservableCollection<Object>, ObservableCollection<Object>, PMHXMedsAllergySearchController> lazyPmhxMedsAllergySearchController,
                    Func<IPMHXMedsAllergyService, Decimal, Meds, ObservableCollection<Object>, ObservableCollection<Object>, ObservableCollection<Object>, MedicationSearchController> lazyMedicationSearchController)
        {
            // Only stores dependencies. Nothing is loaded and no command exists until AttachModel
            // runs.
            this.parentWindow = parentView;
            this.chartDetails = chartDetails;
            this.messageBoxService = messageBoxService;
            this.lookupService = lookupService;
            this.pmhxMedsAllergyService = pmhxMedsAllergyService;
            this.patientInformationService = patientInformationService;
            this.lazyPmhxMedsAllergySearchController = lazyPmhxMedsAllergySearchController;
            this.lazyMedicationSearchController = lazyMedicationSearchController;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Attach the template model and assign eligible values
        /// </summary>
        public void AttachModel(PMHXMedsAllergyViewModel model, TableRow prMain)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-AttachModel"))
            {
                // The model must be stored first: every later step in this method, including
                // FillLookups, writes to it.
                pmhxMedsAllergyViewModel = model;
                prmain = prMain;

                #region View Commands

                // Each RelayCommand pairs an action with a CanExecute guard. The guards combine
                // the current list contents with the IsMedHistoryEnable, IsMedicationEnable and
                // IsAllergyEnable flags set from the pertinent-negative choices.
                pmhxMedsAllergyViewModel.AddEditPMHXCommand = new RelayCommand<PMHXMedsAllergyViewModel>(AddEditPMHXCommand, CanAddEditPMHXCommand);
                pmhxMedsAllergyViewModel.DeletePMHXCommand = new RelayCommand<PMHXMedsAllergyViewModel>(DeletePMHXCommand, CanDeletePMHXCommand);
                pmhxMedsAllergyViewModel.NonePMHXCommand = new RelayCommand<PMHXMedsAllergyViewModel>(NonePMHXCommand, CanNonePMHXCommand);

                pmhxMedsAllergyViewModel.AddEditMedsCommand = new RelayCommand<PMHXMedsAllergyViewModel>(AddEditMedsCommand, CanAddEditMedsCommand);
                pmhxMedsAllergyViewModel.DeleteMedsCommand = new RelayCommand<PMHXMedsAllergyViewModel>(DeleteMedsCommand, CanDeleteMedsCommand);
                pmhxMedsAllergyViewModel.NoneMedsCommand = new RelayCommand<PMHXMedsAllergyViewModel>(NoneMedsCommand, CanNoneMedsCommand);

                pmhxMedsAllergyViewModel.AddEditAllergyCommand = new RelayCommand<PMHXMedsAllergyViewModel>(AddEditAllergyCommand, CanAddEditAllergyCommand);
                pmhxMedsAllergyViewModel.DeleteAllergyCommand = new RelayCommand<PMHXMedsAllergyViewModel>(DeleteAllergyCommand, CanDeleteAllergyCommand);
                pmhxMedsAllergyViewModel.NoneAllergyCommand = new RelayCommand<PMHXMedsAllergyViewModel>(NoneAllergyCommand, CanNoneAllergyCommand);

                // No guard is given here. DoubleClickMedication checks the medication list itself
                // before opening the editor.
                pmhxMedsAllergyViewModel.MouseDoubleClickCommand = new RelayCommand<PMHXMedsAllergyViewModel>(DoubleClickMedication);

                #endregion

                // OnValueChanged reacts only to SelectedPMHXEmergencyInfo and LastOralIntake. Any
                // other property change on the model is ignored.
                AddWeakEventListener(pmhxMedsAllergyViewModel, OnValueChanged);

                // A missing or zero DP_LAST_ORAL_INTAKE setting for this facility hides the last
                // oral intake field; any non-zero value shows it. A DBNull value is read as 0,
                // so an empty column also hides it.
                var lastOralIntakeSetting = this.pmhxMedsAllergyService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<String, Object>() { { "CMDFAC_ID", this.prmain["CMDFAC_ID"] } })[ColumnStringDeclarations.DP_LAST_ORAL_INTAKE];
                var lastOralIntakeValue = lastOralIntakeSetting is DBNull ? 0 : Convert.ToInt32(lastOralIntakeSetting);
                this.pmhxMedsAllergyViewModel.IsLastOralIntakeVisible = lastOralIntakeValue != 0;

                // FillLookups must run before GetEmergencyInfoFromPRMain, because the saved value
                // is matched against the PMHXEmergencyInfo list that FillLookups builds.
                this.FillLookups();

                this.GetEmergencyInfoFromPRMain();

                // GetLayout must come before the three detail loads, since GetPMHXDetails and
                // GetMedsDetails branch on the flags it sets.
                this.GetLayout();

                this.GetPMHXDetails();
                this.GetMedsDetails();
                this.GetAllergyDetails();

                // The SERVICES row is read with an empty filter. Its PR_PERTNEG and PR_PMHX_LAYOUT
                // columns are read later, in this method and in AddEditPMHXCommand.
                this.tables[TableStringDeclarations.SERVICES] = this.pmhxMedsAllergyService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<String, Object>());
                this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM] = this.pmhxMedsAllergyService.GetTableRow(TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM, new Dictionary<String, Object>());
                this.tables[TableStringDeclarations.PR_MAIN] = prmain;

                // Pertinent negatives are on only when PR_PERTNEG converts to exactly 1. For
                // example, 0 or 2 both leave them off.
                this.pmhxMedsAllergyViewModel.IsPRNEGATIVEApplied = (Convert.ToInt32(this.tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PERTNEG]) == 1);

                if (this.pmhxMedsAllergyViewModel.IsPRNEGATIVEApplied == true)
                {
                    // Each section gets its own PR_NEGATIVE row, filtered by the chart id and a
                    // distinct ELEMENT code. The matching change handler writes the same code back
                    // through SavePertinentDetails.
                    this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_MEDICATION, "eHistory.12", this.chartDetails.PRID);
                    this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_MEDHISTORY, "eHistory.08", this.chartDetails.PRID);
                    this.GetPertinentDetails(TableStringDeclarations.PR_NEGATIVE_ALLERGY, "eHistory.06", this.chartDetails.PRID);
                }

                // These three combo lookups are filled whether or not pertinent negatives are on.
                this.pmhxMedsAllergyViewModel.Lookups[LookupStringDeclarations.PERTINENTMEDICATION] = new ObservableCollection<Object>(this.pmhxMedsAllergyService.GetLookupFor(LookupStringDeclarations.PERTINENTMEDICATION));
                this.pmhxMedsAllergyViewModel.Lookups[LookupStringDeclarations.PERTINENTMEDHISTORY] = new ObservableCollection<Object>(this.pmhxMedsAllergyService.GetLookupFor(LookupStringDeclarations.PERTINENTMEDHISTORY));
                this.pmhxMedsAllergyViewModel.Lookups[LookupStringDeclarations.PERTINENTALLERGIES] = new ObservableCollection<Object>(this.pmhxMedsAllergyService.GetLookupFor(LookupStringDeclarations.PERTINENTALLERGIES));

                // Copies every working row and lookup gathered so far into the view model's
                // dynamic Tables and Lookups so bindings can reach them. Entries added to the
                // dictionaries after this point are not copied automatically.
                this.tables.ForEach(t => this.pmhxMedsAllergyViewModel.Tables.AddTableProperty(t.Key, t.Value));
                this.lookups.ForEach(t => this.pmhxMedsAllergyViewModel.Lookups.AddLookupsProperty(t.Key, t.Value));

                // Replaces the obtained-from row copied at the previous step with the editable
                // one. The view model entry is therefore rebuilt explicitly a few lines below.
                this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM] = this.pmhxMedsAllergyService.GetEditableObtainedFromDetails(this.chartDetails.PRID);
                this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM].AcceptChanges();

                // The ID column now holds every saved id, delimiter-terminated. For example, saved
                // ids 3 and 7 give "3", delimiter, "7", delimiter.
                this.allObtainedFromValueTable = this.pmhxMedsAllergyService.GetObtainedFromDetails(this.chartDetails.PRID);
                this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.ID] = GetFilteredObtainedFrom();
                // A new TableDynamicModel is needed because the earlier copy wraps the row that
                // was just replaced.
                this.pmhxMedsAllergyViewModel.Tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM] = new TableDynamicModel(this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM]);

                // Must follow the previous step, because AddPropertyForMultipleSelection looks
                // this table up in the view model's Tables.
                this.AddMultipleSelectionProperty();

                if (this.pmhxMedsAllergyViewModel.IsPRNEGATIVEApplied)
                {
                    // Adds combo properties that map lookup objects to and from each row's CODE
                    // column. Passing null as nullValue means clearing a combo writes null to
                    // CODE.
                    this.AddPropertyForComboBox(this.pmhxMedsAllergyViewModel.Tables, TableStringDeclarations.PR_NEGATIVE_MEDICATION, "MEDICATIONPRTINENTVALUE", LookupStringDeclarations.PERTINENTMEDICATION, ColumnStringDeclarations.CODE, null);
                    this.AddPropertyForComboBox(this.pmhxMedsAllergyViewModel.Tables, TableStringDeclarations.PR_NEGATIVE_MEDHISTORY, "MEDIHISTORYPRTINENTVALUE", LookupStringDeclarations.PERTINENTMEDHISTORY, ColumnStringDeclarations.CODE, null);
                    this.AddPropertyForComboBox(this.pmhxMedsAllergyViewModel.Tables, TableStringDeclarations.PR_NEGATIVE_ALLERGY, "ALLERGIESPRTINENTVALUE", LookupStringDeclarations.PERTINENTALLERGIES, ColumnStringDeclarations.CODE, null);
                    // These listeners watch CODE on the working rows, so a combo choice goes
                    // through its handler, which saves the row and may delete the section's
                    // records.
                    this.AddWeakEventListener(this.tables[TableStringDeclarations.PR_NEGATIVE_MEDICATION], this.OnMEDICATIONProprtyChanged, ColumnStringDeclarations.CODE);
                    this.AddWeakEventListener(this.tables[TableStringDeclarations.PR_NEGATIVE_MEDHISTORY], this.OnMEDHISTORYProprtyChanged, ColumnStringDeclarations.CODE);
                    this.AddWeakEventListener(this.tables[TableStringDeclarations.PR_NEGATIVE_ALLERGY], this.OnALLERGIESProprtyChanged, ColumnStringDeclarations.CODE);

                    // Sets the starting enable flags. An empty pertinent choice leaves the section
                    // editable; any chosen value locks it.
                    var Medication = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_MEDICATION).GetValue<LookupValue>("MEDICATIONPRTINENTVALUE");
                    this.pmhxMedsAllergyViewModel.IsMedicationEnable = string.IsNullOrEmpty(Medication.ToSafeString()) ? true : false;

                    var MedHistory = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_MEDHISTORY).GetValue<LookupValue>("MEDIHISTORYPRTINENTVALUE");
                    this.pmhxMedsAllergyViewModel.IsMedHistoryEnable = string.IsNullOrEmpty(MedHistory.ToSafeString()) ? true : false;

                    var Allergy = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_ALLERGY).GetValue<LookupValue>("ALLERGIESPRTINENTVALUE");
                    this.pmhxMedsAllergyViewModel.IsAllergyEnable = string.IsNullOrEmpty(Allergy.ToSafeString()) ? true : false;
                }

                // Registered last, after the ID column was already filled from the saved rows.
                // That initial fill therefore does not trigger a save.
                this.AddWeakEventListener(this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM], this.OnChangedPR_PT_PMHX_OBTAINED_FROM, ColumnStringDeclarations.ID);
            }
        }

        /// <summary>
        /// Loads one PR_NEGATIVE row by chart id and ELEMENT and stores it under the section's own
        /// key. The PRID is then stamped on it so a row that does not yet exist still carries the
        /// chart id when saved.
        /// </summary>
        void GetPertinentDetails(String tableName, String elementName, Decimal patientId)
        {
            this.tables[tableName] = this.pmhxMedsAllergyService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<String, Object>() { { "PRID", patientId }, { "ELEMENT", elementName } });
            this.tables[tableName][ColumnStringDeclarations.PRID] = patientId;
            this.tables[tableName].AcceptChanges();
        }

        /// <summary>
        /// ELEMENT is written just before saving so the row keeps its section code.
        /// SQL_PR_NEGATIVE_ID is passed as both key arguments to SavePRNegative.
        /// </summary>
        void SavePertinentDetails(String tableName, String elementName)
        {
            this.tables[tableName][ColumnStringDeclarations.ELEMENT] = elementName;
            this.pmhxMedsAllergyService.SavePRNegative(this.tables[tableName], TableStringDeclarations.PR_NEGATIVE, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
        }

        /// <summary>
        /// Order matters here. A non-empty choice first disables the section and deletes all
        /// medication rows, then the pertinent row is saved. An empty choice re-enables the
        /// section, saves, and afterwards sets the row's key column to null and raises a change for
        /// the table.
        /// </summary>
        private void OnMEDICATIONProprtyChanged(Object source, PropertyChangedEventArgs args)
        {
            var Medication = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_MEDICATION).GetValue<LookupValue>("MEDICATIONPRTINENTVALUE");
            this.pmhxMedsAllergyViewModel.IsMedicationEnable = string.IsNullOrEmpty(Medication.ToSafeString()) ? true : false;
            if (!string.IsNullOrEmpty(Medication.ToSafeString()))
            {
                this.DeleteAllMEDRecords();
            }
            this.SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_MEDICATION, "eHistory.12");
            if (string.IsNullOrEmpty(Medication.ToSafeString()))
            {
                this.tables[TableStringDeclarations.PR_NEGATIVE_MEDICATION][ColumnStringDeclarations.SQL_PR_NEGATIVE_ID] = null;
                this.pmhxMedsAllergyViewModel.Tables.RaisePropertyChangedEvent(TableStringDeclarations.PR_NEGATIVE_MEDICATION);
            }
        }

        /// <summary>
        /// Same pattern as the medication handler. Here deletion clears PMHX rows through both the
        /// normal and the ICD9 delete-all calls.
        /// </summary>
        private void OnMEDHISTORYProprtyChanged(Object source, PropertyChangedEventArgs args)
        {
            var MedHistory = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_MEDHISTORY).GetValue<LookupValue>("MEDIHISTORYPRTINENTVALUE");
            this.pmhxMedsAllergyViewModel.IsMedHistoryEnable = string.IsNullOrEmpty(MedHistory.ToSafeString()) ? true : false;
            if (!string.IsNullOrEmpty(MedHistory.ToSafeString()))
            {
                this.DeleteAllMEDHistoryRecords();
            }
            this.SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_MEDHISTORY, "eHistory.08");
            if (string.IsNullOrEmpty(MedHistory.ToSafeString()))
            {
                this.tables[TableStringDeclarations.PR_NEGATIVE_MEDHISTORY][ColumnStringDeclarations.SQL_PR_NEGATIVE_ID] = null;
                this.pmhxMedsAllergyViewModel.Tables.RaisePropertyChangedEvent(TableStringDeclarations.PR_NEGATIVE_MEDHISTORY);
            }
        }

        /// <summary>
        /// Same pattern as the medication handler, applied to the allergy section and its ELEMENT
        /// code.
        /// </summary>
        private void OnALLERGIESProprtyChanged(Object source, PropertyChangedEventArgs args)
        {
            var Allergy = this.pmhxMedsAllergyViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_NEGATIVE_ALLERGY).GetValue<LookupValue>("ALLERGIESPRTINENTVALUE");
            this.pmhxMedsAllergyViewModel.IsAllergyEnable = string.IsNullOrEmpty(Allergy.ToSafeString()) ? true : false;
            if (!string.IsNullOrEmpty(Allergy.ToSafeString()))
            {
                this.DeleteAllAllergyRecords();
            }
            this.SavePertinentDetails(TableStringDeclarations.PR_NEGATIVE_ALLERGY, "eHistory.06");
            if (string.IsNullOrEmpty(Allergy.ToSafeString()))
            {
                this.tables[TableStringDeclarations.PR_NEGATIVE_ALLERGY][ColumnStringDeclarations.SQL_PR_NEGATIVE_ID] = null;
                this.pmhxMedsAllergyViewModel.Tables.RaisePropertyChangedEvent(TableStringDeclarations.PR_NEGATIVE_ALLERGY);
            }
        }

        /// <summary>
        /// allObtainedFromValueTable still reflects the saved state at this point, while the row's
        /// ID column already holds the new selection. That lets the save compare the old and new
        /// ids.
        /// </summary>
        private void OnChangedPR_PT_PMHX_OBTAINED_FROM(Object sender, PropertyChangedEventArgs args)
        {
            var oldValue = GetFilteredObtainedFrom().Split(new String[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            this.SaveObtainedFromDetails(oldValue);
        }

        /// <summary>
        /// The names are upper-cased before use, and the getter and setter close over the
        /// upper-cased values. The matching entry in this.tables must therefore be keyed in upper
        /// case.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, String tableName, String propertyName, String lookupType, String lookupForProperty, Object nullValue)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // Precondition: the table must already exist in the view model's Tables.
            // FirstOrDefault returning null would make the Getter call fail.
            var table = tables.Properties.Where(p => p.Name == tableName).FirstOrDefault().Getter(tables) as DynamicModel;
            // The getter returns the first lookup whose Value compares equal to the column, or
            // null when none matches. The setter writes the chosen Value, or nullValue when
            // cleared, and raises changes for both the property and the column name.
            table.Property(propertyName, typeof(LookupValue),
                () => this.pmhxMedsAllergyViewModel.Lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(),
                (s) =>
                {
                    this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        /// <summary>
        /// Same as the two-key overload, but it also filters by EVENTID.
        /// </summary>
        void GetPertinentDetails(String tableName, String elementName, Decimal patientId, Decimal eventId)
        {
            this.tables[tableName] = this.pmhxMedsAllergyService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<String, Object>() { { "PRID", patientId }, { "EVENTID", eventId }, { "ELEMENT", elementName } });
            this.tables[tableName][ColumnStringDeclarations.PRID] = patientId;
            this.tables[tableName].AcceptChanges();
        }

        /// <summary>
        /// Handles only the emergency-info and last-oral-intake properties. It saves them through
        /// the service, then mirrors both into prmain inside an IsStopRaiseChange true/false pair.
        /// </summary>
        private void OnValueChanged(Object source, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "SelectedPMHXEmergencyInfo" || args.PropertyName == "LastOralIntake")
            {
                if (this.isObtained == false)
                {
                    // Either no selection or the blank entry (whose Value is null) sends null.
                    // "No" sends 0 and "Yes" sends 1.
                    Object emrgInfo = this.pmhxMedsAllergyViewModel.SelectedPMHXEmergencyInfo != null ? this.pmhxMedsAllergyViewModel.SelectedPMHXEmergencyInfo.Value : null;
                    this.pmhxMedsAllergyService.UpdatePRMainForPMHX(emrgInfo, this.pmhxMedsAllergyViewModel.LastOralIntake, this.chartDetails.PRID);
                    prmain.IsStopRaiseChange = true;
                    prmain["EMERG_INFO_FORM"] = emrgInfo;
                    prmain["LASTORALINTAKE"] = this.pmhxMedsAllergyViewModel.LastOralIntake;
                    prmain.IsStopRaiseChange = false;
                }
            }
        }

        /// <summary>
        /// Builds one delimiter-terminated string of all saved ids. It returns empty when no table
        /// is loaded or it has no rows. Callers split with RemoveEmptyEntries, so the trailing
        /// delimiter yields no empty id.
        /// </summary>
        private String GetFilteredObtainedFrom()
        {
            this.filterObtainedFromValue = String.Empty;
            if (this.allObtainedFromValueTable != null)
            {
                foreach (DataRow row in this.allObtainedFromValueTable.Rows)
                {
                    this.filterObtainedFromValue += row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return this.filterObtainedFromValue;
        }

        /// <summary>
        /// To save the Obtained From Details into db
        /// </summary>
        /// <param name="OldObtainedFromValue"></param>
        private void SaveObtainedFromDetails(String[] OldObtainedFromValue)
        {
            // IsStopRaiseChange stays true for the whole save, including the final rewrite of the
            // ID column. It is cleared only as the last step.
            this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM].IsStopRaiseChange = true;
            String[] idArray = null;
            // PRID and PTID are stamped on the working row, which is then reused for every delete
            // and insert below.
            this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
            this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.PTID] = this.chartDetails.PTID;
            // The newly selected ids come from the ID column that the multi-select setter just
            // joined.
            idArray = this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.ID].ToSafeString().Split(new String[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            // Work happens only when saved rows are loaded and the old ids were passed. Otherwise
            // the method skips straight to reloading.
            if (idArray != null && this.allObtainedFromValueTable != null && this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM] != null && OldObtainedFromValue != null)
            {
                // Each saved row whose id is no longer selected is deleted by copying its SQL key
                // into the working row. For example, saved {3,7} and a new selection {7,9} delete
                // the row for 3; 9 is inserted further down and 7 is left alone.
                foreach (DataRow row in this.allObtainedFromValueTable.Rows)
                {
                    if (!idArray.Contains(row[ColumnStringDeclarations.ID].ToSafeString()))
                    {
                        this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.SQL_PR_PT_PMHX_OBT_FROM_ID] = row[ColumnStringDeclarations.SQL_PR_PT_PMHX_OBT_FROM_ID];
                        this.pmhxMedsAllergyService.DeleteObtainedFrom(this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM]);
                    }
                }

                var obtainedFromId = String.Empty;
                TableRow tableRow = null;
                // The first selected id decides PR_MAIN's PMHX_FROM. It is set to that entry's
                // CODE, or to null when the service returns no row. PR_MAIN is then saved on every
                // change.
                obtainedFromId = idArray.FirstOrDefault();
                tableRow = this.pmhxMedsAllergyService.GetFirstObtainedFromCode(obtainedFromId.GetDecimal());
                this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PMHX_FROM] = tableRow != null ? tableRow["CODE"].ToSafeString() : null;
                this.pmhxMedsAllergyService.SaveTableRow(this.tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.SQL_PR_MAIN_ID);

                // Inserts only ids absent from the old set, one at a time, reusing the working row
                // with ID overwritten each time.
                foreach (var value in idArray)
                {
                    if (!OldObtainedFromValue.Contains(value))
                    {
                        this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.ID] = value;
                        this.pmhxMedsAllergyService.InsertObtainedFrom(this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM]);
                    }
                }
            }
            // Reloads the saved rows and rebuilds the ID string, so the next change compares
            // against what was actually stored.
            this.allObtainedFromValueTable = this.pmhxMedsAllergyService.GetObtainedFromDetails(this.chartDetails.PRID);
            this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM][ColumnStringDeclarations.ID] = GetFilteredObtainedFrom();
            this.tables[TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM].IsStopRaiseChange = false;
        }

        private void AddMultipleSelectionProperty()
        {
            // Obtained-from is the only multi-select property. It binds the lookup list to the
            // row's delimited ID column.
            this.AddPropertyForMultipleSelection(this.pmhxMedsAllergyViewModel.Tables, TableStringDeclarations.PR_PT_PMHX_OBTAINED_FROM, "OBTAINEDFROMVALUE", LookupStringDeclarations.PMHXOBTAINEDFROM, ColumnStringDeclarations.ID);
        }

        private void AddPropertyForMultipleSelection(DynamicModelBase tables, String tableName, String propertyName, String lookupType, String lookupForProperty)
        {
            tableName = tableName.ToUpper();
            lookupType = lookupType.ToUpper();

            // The getter splits the ID column, trims each part and maps it to the lookup whose
            // Value compares equal, dropping ids with no match. With 3 and 7 stored and both in
            // the lookup, it returns those two entries. The setter joins the selected values with
            // the delimiter and no trailing delimiter, writing an empty string when given null.
            // That write to ID is what the obtained-from listener watches.
            tables.GetValue<DynamicModel>(tableName).Property(propertyName, typeof(System.Collections.IEnumerable),
                () =>
                {
                    var value = this.tables[tableName].Value<Object>(lookupForProperty).ToSafeString();
                    if (string.IsNullOrEmpty(value))
                    {
                        return new List<LookupValue>();
                    }
                    return value.Split(new String[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                                                    .Select(v => v.Trim())
                                                    .Select(v => this.lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v)))
                                                    .Where(l => l != null).ToArray();
                },
                (s) =>
                {
                    this.tables[tableName][lookupForProperty] = s != null ? (s as System.Collections.IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null).Select(v => v.ToString()).Join(StringDeclarations.StringDelimiter)
                                                                            : String.Empty;
                });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill the Lookups for Personal history
        /// </summary>
        private void FillLookups()
        {
            // Loads the obtained-from lookup that the multi-select getter resolves ids against.
            this.lookups[LookupStringDeclarations.PMHXOBTAINEDFROM] = new ObservableCollection<Object>(lookupService.GetLookupFor(LookupStringDeclarations.PMHXOBTAINEDFROM));

            // Four fixed choices: blank null, No 0, Yes 1, Not Applicable -25. The chosen Value is
            // sent unchanged to UpdatePRMainForPMHX.
            this.pmhxMedsAllergyViewModel.PMHXEmergencyInfo = new ObservableCollection<LookupValue>(
                new List<LookupValue>
                {
                    new LookupValue { Display = "", Value =  null },
                    new LookupValue { Display = "No", Value =  0 },
                    new LookupValue { Display = "Yes", Value =  1 },
                    new LookupValue { Display = "Not Applicable", Value =  -25 }
                });
        }

        /// <summary>
        /// Gets the PMHX Emergency Information From PRMain.
        /// </summary>
        private void GetEmergencyInfoFromPRMain()
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-GetEmergencyInfoFromPRMain"))
            {
                var pmhxMedsAllergy = pmhxMedsAllergyService.GetEmergencyInfoFromPRMain(chartDetails.PRID);

                if (pmhxMedsAllergy.EmergencyInfo != null)
                {
                    // The match compares the two values as strings, so a stored 1 selects "Yes". A
                    // stored value not in the list leaves the selection null.
                    this.pmhxMedsAllergyViewModel.SelectedPMHXEmergencyInfo = this.pmhxMedsAllergyViewModel.PMHXEmergencyInfo.Where(o => o.Value.ToSafeString() == pmhxMedsAllergy.EmergencyInfo.ToSafeString()).FirstOrDefault();
                }
                else
                {
                    this.pmhxMedsAllergyViewModel.SelectedPMHXEmergencyInfo = null;
                }

                // Last oral intake is copied as is. isObtained is reset so later edits of either
                // field are saved by OnValueChanged.
                this.pmhxMedsAllergyViewModel.LastOralIntake = pmhxMedsAllergy.LASTORALINTAKE;
                this.isObtained = false;
            }
        }

        /// <summary>
        /// To get the layout type
        /// </summary>
        private void GetLayout()
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-GetLayout"))
            {
                // The ICD9 layout code is read twice. A code of 1 means the tree view and 2 the
                // list box; any other code leaves both flags false and uses the normal layout.
                this.isICD9LayoutWithTreeView = this.pmhxMedsAllergyService.IsICD9Layout() == 1;
                this.isICD9LayoutWithListBox = this.pmhxMedsAllergyService.IsICD9Layout() == 2;
                this.isExtendedLayout = pmhxMedsAllergyService.IsExtendedLayout();
            }
        }

        /// <summary>
        /// Gets the PMHX Details.
        /// </summary>
        private void GetPMHXDetails()
        {
            // Both ICD9 modes load the same details and ICD10 search list. They differ only in the
            // PMHX search list: the full one for the tree view, the short one for the list box.
            // Each branch returns, so the normal-layout load runs only when both flags are false.
            if (this.isICD9LayoutWithTreeView)
            {
                this.pmhxMedsAllergyViewModel.PMHXDetails = this.pmhxMedsAllergyService.GetPMHXDetailsForIcd9Layout(this.chartDetails.PRID);
                this.pmhxMedsAllergyViewModel.PMHXSearchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForIcd9Layout;
                this.pmhxMedsAllergyViewModel.PMHXICD10SearchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForICD10Layout;
                return;
            }
            if (this.isICD9LayoutWithListBox)
            {
                this.pmhxMedsAllergyViewModel.PMHXDetails = this.pmhxMedsAllergyService.GetPMHXDetailsForIcd9Layout(this.chartDetails.PRID);
                this.pmhxMedsAllergyViewModel.PMHXSearchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForIcd9LayoutShort;
                this.pmhxMedsAllergyViewModel.PMHXICD10SearchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForICD10Layout;
                return;
            }

            // The normal layout does not set PMHXICD10SearchDetails. AddEditPMHXCommand falls back
            // to PMHXSearchDetails only when that property is null.
            this.pmhxMedsAllergyViewModel.PMHXDetails = this.pmhxMedsAllergyService.GetPMHXDetailsForNormalLayout(this.chartDetails.PRID);
            this.pmhxMedsAllergyViewModel.PMHXSearchDetails = this.pmhxMedsAllergyService.PMHXSearchDetailsForNormalLayout;
        }

        /// <summary>
        /// Gets the Medical Details
        /// </summary>
        private void GetMedsDetails()
        {
            // Both visibility flags are cleared first, so exactly one of the grid or the list view
            // ends up shown.
            this.pmhxMedsAllergyViewModel.IsVisibleDataGrid = false;
            this.pmhxMedsAllergyViewModel.IsVisibleListView = false;
            if (this.isExtendedLayout)
            {
                this.pmhxMedsAllergyViewModel.IsVisibleDataGrid = true;
                // Only the extended layout loads the dose-unit and route lists that the medication
                // editor factory receives.
                this.pmhxMedsAllergyViewModel.MedsDetails = this.pmhxMedsAllergyService.GetMedsDetailsForExtendedLayout(this.chartDetails.PRID);
                this.pmhxMedsAllergyViewModel.MedsDoseUnitSearchDetails = this.pmhxMedsAllergyService.MedsDoseUnitSearchDetails;
                this.pmhxMedsAllergyViewModel.MedsRouteSearchDetails = this.pmhxMedsAllergyService.MedsRouteSearchDetails;
            }
            else
            {
                this.pmhxMedsAllergyViewModel.IsVisibleListView = true;
                this.pmhxMedsAllergyViewModel.MedsDetails = this.pmhxMedsAllergyService.GetMedsDetailsForSimpleLayout(this.chartDetails.PRID);
            }

            // The medication search list is loaded for both layouts.
            this.pmhxMedsAllergyViewModel.MedsSearchDetails = this.pmhxMedsAllergyService.MedsSearchDetails;
        }

        /// <summary>
        /// Gets the Allergy Details
        /// </summary>
        private void GetAllergyDetails()
        {
            // Reloaded after every allergy add, delete or None so the view shows what was saved.
            this.pmhxMedsAllergyViewModel.AllergyDetails = this.pmhxMedsAllergyService.GetAllergyDetails(this.chartDetails.PRID);
            this.pmhxMedsAllergyViewModel.AllergySearchDetails = this.pmhxMedsAllergyService.AllergySearchDetails;
        }

        /// <summary>
        /// Saves the PMHX Details.
        /// </summary>
        /// <param name="originalRecord">The original record.</param>
        /// <param name="modifiedRecord">The modified record.</param>
        private void SavePMHX(Object[] originalRecord, ObservableCollection<Object> modifiedRecord)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-SavePMHX"))
            {
                // If either list is null, nothing is saved. Deletes run before inserts. An item
                // counts as kept when Contains finds it in the other list; for example, original
                // {A,B} and edited {B,C} delete A and insert C.
                if (originalRecord != null && modifiedRecord != null)
                {
                    // In the ICD9 layouts, rows with Id -99 go through the normal-layout delete
                    // and insert calls, and all others through the ICD9 calls. Deletes use Icd9Id
                    // either way.
                    if (this.isICD9LayoutWithTreeView || this.isICD9LayoutWithListBox)
                    {
                        foreach (var item in originalRecord)
                        {
                            var record = (PMHX)item;
                            if (!modifiedRecord.Contains(item))
                            {
                                if (record.Id == -99)
                                {
                                    this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(record.Icd9Id);
                                }
                                else
                                {
                                    this.pmhxMedsAllergyService.DeletePMHXDetailsForICD9Layout(record.Icd9Id);
                                }
                            }
                        }

                        foreach (var item in modifiedRecord)
                        {
                            var record = (PMHX)item;
                            if (!originalRecord.Contains(item))
                            {
                                if (record.Id == -99)
                                {
                                    this.pmhxMedsAllergyService.InsertPMHXDetailsForNormalLayout(this.chartDetails.PRID, record.Id, record.Name);
                                }
                                else
                                {
                                    this.pmhxMedsAllergyService.InsertPMHXDetailsForICD9Layout(this.chartDetails.PRID, record.Id, record.Icd9Type);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the normal layout, deletes are keyed by PmhxId and inserts send the
                        // chart id, Id and Name.
                        foreach (var item in originalRecord)
                        {
                            var record = (PMHX)item;
                            if (!modifiedRecord.Contains(item))
                            {
                                this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(record.PmhxId);
                            }
                        }

                        foreach (var item in modifiedRecord)
                        {
                            var record = (PMHX)item;
                            if (!originalRecord.Contains(item))
                            {
                                this.pmhxMedsAllergyService.InsertPMHXDetailsForNormalLayout(this.chartDetails.PRID, record.Id, record.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method used to save Meds
        /// </summary>
        /// <param name="originalRecord">original record</param>
        /// <param name="modifiedRecord">modified record</param>
        private void SaveMeds(Object[] originalRecord, ObservableCollection<Object> modifiedRecord)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-SaveMeds"))
            {
                // Same comparison as SavePMHX. Deletes use MedsId, and inserts send the chart id,
                // Id and Name through the simple-layout calls.
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (var item in originalRecord)
                    {
                        if (!modifiedRecord.Contains(item))
                        {
                            var record = item as Meds;
                            this.pmhxMedsAllergyService.DeleteMedsDetailsForSimpleLayout(record.MedsId);
                        }
                    }

                    foreach (var item in modifiedRecord)
                    {
                        if (!originalRecord.Contains(item))
                        {
                            var record = item as Meds;
                            this.pmhxMedsAllergyService.InsertMedsDetailsForSimpleLayout(this.chartDetails.PRID, record.Id, record.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method used to save Allergy
        /// </summary>
        /// <param name="originalRecord">original record</param>
        /// <param name="modifiedRecord">modified record</param>
        private void SaveAllergy(Object[] originalRecord, ObservableCollection<Object> modifiedRecord)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-SaveAllergy"))
            {
                // Same comparison as SaveMeds, using AllergyId for deletes and the allergy insert
                // call for additions.
                if (originalRecord != null && modifiedRecord != null)
                {
                    foreach (var item in originalRecord)
                    {
                        if (!modifiedRecord.Contains(item))
                        {
                            var record = item as Allergy;
                            this.pmhxMedsAllergyService.DeleteAllergyDetails(record.AllergyId);
                        }
                    }

                    foreach (var item in modifiedRecord)
                    {
                        if (!originalRecord.Contains(item))
                        {
                            var record = item as Allergy;
                            this.pmhxMedsAllergyService.InsertAllergyDetails(this.chartDetails.PRID, record.Id, record.Name);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Going to show pmhx search popup window
        /// </summary>
        /// <param name="model"></param>
        private void AddEditPMHXCommand(PMHXMedsAllergyViewModel model)
        {
            // Both lists are copies, and the snapshot is taken before the dialog opens, so the
            // edits the dialog makes to addedList can be compared with originalRecord afterwards.
            var searchList = new ObservableCollection<object>(this.pmhxMedsAllergyViewModel.PMHXSearchDetails);
            var addedList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.PMHXDetails);
            var originalRecord = new Object[addedList.Count];
            addedList.CopyTo(originalRecord, 0);

            pmhxMedsAllergySearchController = this.lazyPmhxMedsAllergySearchController(searchList, addedList);

            Boolean isPMHXLayoutICD10;
            // A PR_PMHX_LAYOUT value of 0 passes false for the ICD10 flag; any other value passes
            // true.
            if (this.tables[TableStringDeclarations.SERVICES]["PR_PMHX_LAYOUT"].GetDecimal() == 0)
            {
                isPMHXLayoutICD10 = false;
            }
            else
            {
                isPMHXLayoutICD10 = true;
            }
            // The second flag is true whenever the tree-view layout is on, otherwise it follows
            // the list-box flag. The list shown is the tree-view list if one is set, else the
            // ICD10 list, else the normal search list.
            var modalResult = pmhxMedsAllergySearchController.ShowWindow(parentWindow, "Past Medical History - Search", this.isICD9LayoutWithTreeView, this.isICD9LayoutWithTreeView ? true : this.isICD9LayoutWithListBox, this.pmhxMedsAllergyViewModel.PMHXSearchDetailsTreeView != null ? new ObservableCollection<object>(this.pmhxMedsAllergyViewModel.PMHXSearchDetailsTreeView) : this.pmhxMedsAllergyViewModel.PMHXICD10SearchDetails == null ? new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.PMHXSearchDetails) : new ObservableCollection<object>(this.pmhxMedsAllergyViewModel.PMHXICD10SearchDetails), false, isPMHXLayoutICD10);

            // Changes are saved only when the dialog returns true. The reload after it runs in
            // every case, replacing the view's list with the saved state.
            if (modalResult != null && modalResult == true)
            {
                this.SavePMHX(originalRecord, addedList);
            }

            this.GetPMHXDetails();
        }

        /// <summary>
        /// Determines whether this instance can execute the add/edit pmhx command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute add edit pmhx command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanAddEditPMHXCommand(PMHXMedsAllergyViewModel model)
        {
            // Add/edit stays off until the current context reports the ICD9 file as created.
            if (!FenveVoContext.Current.IsICD9FileCreated)
            {
                return false;
            }
            // An empty list follows the history enable flag. A first item named "None" blocks
            // add/edit until that item is removed.
            if (this.pmhxMedsAllergyViewModel.PMHXDetails == null || this.pmhxMedsAllergyViewModel.PMHXDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsMedHistoryEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.PMHXDetails[0].Name == "None")
            {
                return false;
            }

            return this.pmhxMedsAllergyViewModel.IsMedHistoryEnable;
        }

        /// <summary>
        /// Asks for confirmation and deletes the pmhx on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void DeletePMHXCommand(PMHXMedsAllergyViewModel model)
        {
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
            {
                if (this.isICD9LayoutWithListBox || this.isICD9LayoutWithTreeView)
                {
                    // In the ICD9 layouts, a selected row with Id -1 is removed from the shown
                    // list, deleted through DeletePMHXDetailsForNone, and ends the loop. Selected
                    // rows after it are not processed in that pass.
                    foreach (PMHX record in this.pmhxMedsAllergyViewModel.SelectedPMHX)
                    {
                        if (record.Id == -1)
                        {
                            this.pmhxMedsAllergyViewModel.PMHXDetails.Remove(record);
                            this.pmhxMedsAllergyService.DeletePMHXDetailsForNone(record.Id);
                            break;
                        }
                        if (record.Id == -99)
                        {
                            this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(record.Icd9Id);
                        }
                        else
                        {
                            this.pmhxMedsAllergyService.DeletePMHXDetailsForICD9Layout(record.Icd9Id);
                        }
                    }
                }
                else
                {
                    // In the normal layout, every selected row is deleted by its PmhxId.
                    foreach (var item in this.pmhxMedsAllergyViewModel.SelectedPMHX)
                    {
                        this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(((PMHX)item).PmhxId);
                    }
                }

                this.GetPMHXDetails();
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the delete pmhx command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute delete pmhx command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanDeletePMHXCommand(PMHXMedsAllergyViewModel model)
        {
            return this.pmhxMedsAllergyViewModel.SelectedPMHX != null
                && this.pmhxMedsAllergyViewModel.SelectedPMHX.Count() > 0
                && this.pmhxMedsAllergyViewModel.IsMedHistoryEnable;
        }

        /// <summary>
        /// Asks for confirmation and save none pmhx on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void NonePMHXCommand(PMHXMedsAllergyViewModel model)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-NonePMHXCommand"))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.NonePMHXMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
                {
                    // Every shown row is deleted with the same -99 rule as SavePMHX. The list is
                    // then cleared, and a single placeholder with Id -1 is inserted: empty-named
                    // for the ICD9 layouts, named "None" for the normal layout.
                    if (this.isICD9LayoutWithListBox || this.isICD9LayoutWithTreeView)
                    {
                        foreach (PMHX record in this.pmhxMedsAllergyViewModel.PMHXDetails)
                        {
                            if (record.Id == -99)
                            {
                                this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(record.Icd9Id);
                            }
                            else
                            {
                                this.pmhxMedsAllergyService.DeletePMHXDetailsForICD9Layout(record.Icd9Id);
                            }
                        }
                        this.pmhxMedsAllergyViewModel.PMHXDetails = null;
                        this.pmhxMedsAllergyService.InsertPMHXDetailsForICD9Layout(this.chartDetails.PRID, -1, String.Empty);
                    }
                    else
                    {
                        foreach (var item in this.pmhxMedsAllergyViewModel.PMHXDetails)
                        {
                            this.pmhxMedsAllergyService.DeletePMHXDetailsForNormalLayout(((PMHX)item).PmhxId);
                        }
                        this.pmhxMedsAllergyViewModel.PMHXDetails = null;
                        this.pmhxMedsAllergyService.InsertPMHXDetailsForNormalLayout(this.chartDetails.PRID, -1, "None");
                    }
                    this.GetPMHXDetails();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the none pmhx command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute none pmhx command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanNonePMHXCommand(PMHXMedsAllergyViewModel model)
        {
            // Same checks as CanAddEditPMHXCommand, without the ICD9-file check.
            if (this.pmhxMedsAllergyViewModel.PMHXDetails == null || this.pmhxMedsAllergyViewModel.PMHXDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsMedHistoryEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.PMHXDetails[0].Name == "None")
            {
                return false;
            }
            return this.pmhxMedsAllergyViewModel.IsMedHistoryEnable;
        }

        /// <summary>
        /// Method to handling the DoubleClick event of Medication grid.
        /// </summary>
        /// <param name="model"></param>
        private void DoubleClickMedication(PMHXMedsAllergyViewModel model)
        {
            // Opens the editor only when the list has rows and the first row's Coded is not -1.
            // The null argument is fine because AddEditMedsCommand does not read its parameter.
            Int32 noneValue = -1;
            if (pmhxMedsAllergyViewModel.MedsDetails.Count > 0)
            {
                if (pmhxMedsAllergyViewModel.MedsDetails[0].Coded != noneValue)
                {
                    AddEditMedsCommand(null);
                }
            }
        }

        /// <summary>
        /// Going to show Meds search popup window
        /// </summary>
        private void AddEditMedsCommand(PMHXMedsAllergyViewModel model)
        {
            // The extended editor gets the current grid selection, or null when nothing is
            // selected. Its UpdateRecord callback reloads the medication list while the dialog is
            // still open. The list is reloaded again after it closes.
            if (isExtendedLayout)
            {
                var searchList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.MedsSearchDetails);
                var doseUnitSearchList = new ObservableCollection<object>(this.pmhxMedsAllergyViewModel.MedsDoseUnitSearchDetails);
                var routeSearchList = new ObservableCollection<object>(this.pmhxMedsAllergyViewModel.MedsRouteSearchDetails);
                Meds selectedMeds = null;

                if (this.pmhxMedsAllergyViewModel.SelectedMedsExtended != null)
                {
                    selectedMeds = this.pmhxMedsAllergyViewModel.SelectedMedsExtended;
                }

                medicationSearchController = this.lazyMedicationSearchController(this.pmhxMedsAllergyService, this.chartDetails.PRID, selectedMeds, searchList, doseUnitSearchList, routeSearchList);
                medicationSearchController.UpdateRecord = () =>
                {
                    this.GetMedsDetails();
                };
                medicationSearchController.ShowWindow(parentWindow, "Medications - Add/Edit");
                this.GetMedsDetails();
            }
            else
            {
                // The simple layout follows the same snapshot, dialog and comparison flow as the
                // allergy command, saving through SaveMeds only on a true result.
                var searchList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.MedsSearchDetails);
                var addedList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.MedsDetails);
                var originalRecord = new Object[addedList.Count];
                addedList.CopyTo(originalRecord, 0);

                pmhxMedsAllergySearchController = this.lazyPmhxMedsAllergySearchController(searchList, addedList);
                var modalResult = pmhxMedsAllergySearchController.ShowWindow(parentWindow, "Medication - Search", this.isExtendedLayout, false, null);

                if (modalResult != null && modalResult == true)
                {
                    this.SaveMeds(originalRecord, addedList);
                }

                this.GetMedsDetails();
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the add/edit meds command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute add edit meds command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanAddEditMedsCommand(PMHXMedsAllergyViewModel model)
        {
            // An empty list follows the medication enable flag. The extended layout blocks
            // add/edit when the first row's Coded is -1, and the simple layout when its Id is -1.
            // That is the Id NoneMedsCommand inserts.
            Int32 noneValue = -1;
            if (this.pmhxMedsAllergyViewModel.MedsDetails == null || this.pmhxMedsAllergyViewModel.MedsDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsMedicationEnable;
            }
            else if (isExtendedLayout)
            {
                if (this.pmhxMedsAllergyViewModel.MedsDetails[0].Coded == noneValue)
                {
                    return false;
                }
                return this.pmhxMedsAllergyViewModel.IsMedicationEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.MedsDetails[0].Id == -1)
            {
                return false;
            }
            return this.pmhxMedsAllergyViewModel.IsMedicationEnable;
        }

        /// <summary>
        /// To delete all meds record.
        /// </summary>
        private void DeleteAllMEDRecords()
        {
            // Called when a medication pertinent negative is chosen. It uses the simple-layout
            // delete-all in every layout, then reloads.
            this.pmhxMedsAllergyService.DeleteAllMedsDetailsForSimpleLayout(this.chartDetails.PRID);
            this.GetMedsDetails();
        }

        /// <summary>
        /// To delete all medhistory record.
        /// </summary>
        private void DeleteAllMEDHistoryRecords()
        {
            // Clears both the normal and the ICD9 PMHX rows, so the section empties whichever
            // layout is active.
            this.pmhxMedsAllergyService.DeleteAllPMHXDetailsForNormalLayout(this.chartDetails.PRID);
            this.pmhxMedsAllergyService.DeleteAllPMHXDetailsForICD9Layout(this.chartDetails.PRID);
            this.GetPMHXDetails();
        }

        /// <summary>
        /// To delete all allergy record.
        /// </summary>
        private void DeleteAllAllergyRecords()
        {
            this.pmhxMedsAllergyService.DeleteAllAllergyDetails(this.chartDetails.PRID);
            this.GetAllergyDetails();
        }

        /// <summary>
        /// Asks for confirmation and delete the Meds on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void DeleteMedsCommand(PMHXMedsAllergyViewModel model)
        {
            // The extended layout deletes only the single grid selection. The simple layout
            // deletes every selected item. Both go through the simple-layout delete by MedsId.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
            {
                if (this.isExtendedLayout)
                {
                    this.pmhxMedsAllergyService.DeleteMedsDetailsForSimpleLayout(this.pmhxMedsAllergyViewModel.SelectedMedsExtended.MedsId);
                }
                else
                {
                    foreach (var item in this.pmhxMedsAllergyViewModel.SelectedMeds)
                    {
                        this.pmhxMedsAllergyService.DeleteMedsDetailsForSimpleLayout(((Meds)item).MedsId);
                    }
                }
                this.GetMedsDetails();
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the delete meds command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute delete meds command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanDeleteMedsCommand(PMHXMedsAllergyViewModel model)
        {
            // The extended layout needs a grid selection; the simple layout needs at least one
            // selected item. Both also need the medication enable flag.
            if (this.isExtendedLayout)
            {
                return this.pmhxMedsAllergyViewModel.SelectedMedsExtended != null && this.pmhxMedsAllergyViewModel.IsMedicationEnable;
            }
            else
            {
                return this.pmhxMedsAllergyViewModel.SelectedMeds != null
                       && this.pmhxMedsAllergyViewModel.SelectedMeds.Count() > 0
                       && this.pmhxMedsAllergyViewModel.IsMedicationEnable;
            }
        }

        /// <summary>
        /// Asks for confirmation and save none Meds on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void NoneMedsCommand(PMHXMedsAllergyViewModel model)
        {
            // Deletes every shown row, clears the list, then inserts one placeholder with Id -1
            // named "None" before reloading.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.NoneMedsMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
            {
                foreach (var item in this.pmhxMedsAllergyViewModel.MedsDetails)
                {
                    this.pmhxMedsAllergyService.DeleteMedsDetailsForSimpleLayout(((Meds)item).MedsId);
                }
                this.pmhxMedsAllergyViewModel.MedsDetails = null;
                this.pmhxMedsAllergyService.InsertMedsDetailsForSimpleLayout(this.chartDetails.PRID, -1, "None");
                this.GetMedsDetails();
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the none meds command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute none meds command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanNoneMedsCommand(PMHXMedsAllergyViewModel model)
        {
            if (this.pmhxMedsAllergyViewModel.MedsDetails == null || this.pmhxMedsAllergyViewModel.MedsDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsMedicationEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.MedsDetails[0].MedName == "None" || this.pmhxMedsAllergyViewModel.MedsDetails[0].Name == "None")
            {
                return false;
            }
            return this.pmhxMedsAllergyViewModel.IsMedicationEnable;
        }

        /// <summary>
        /// Going to show Allergy search popup window
        /// </summary>
        private void AddEditAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-AddEditAllergyCommand"))
            {
                // Same snapshot, dialog and comparison flow as the PMHX command. It saves through
                // SaveAllergy only when the dialog returns true, then always reloads.
                var searchList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.AllergySearchDetails);
                var addedList = new ObservableCollection<Object>(this.pmhxMedsAllergyViewModel.AllergyDetails);
                var originalRecord = new Object[addedList.Count];
                addedList.CopyTo(originalRecord, 0);

                pmhxMedsAllergySearchController = this.lazyPmhxMedsAllergySearchController(searchList, addedList);
                var modalResult = pmhxMedsAllergySearchController.ShowWindow(parentWindow, "Allergies - Search", false, false, null);

                if (modalResult != null && modalResult == true)
                {
                    this.SaveAllergy(originalRecord, addedList);
                }

                this.GetAllergyDetails();
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the add/edit allergy command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute add edit allergy command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanAddEditAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            // An empty list follows the allergy enable flag. A first row with Id -1, the Id
            // NoneAllergyCommand inserts, blocks add/edit.
            if (this.pmhxMedsAllergyViewModel.AllergyDetails == null || this.pmhxMedsAllergyViewModel.AllergyDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsAllergyEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.AllergyDetails[0].Id == -1)
            {
                return false;
            }

            return this.pmhxMedsAllergyViewModel.IsAllergyEnable;
        }

        /// <summary>
        /// Asks for confirmation and deletes the allergy on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void DeleteAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            if (this.messageBoxService.ShowYesNo(StringDeclarations.DeleteConfirmation, MessageDeclarations.DeleteRecordMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
            {
                using (var trace = new Tracer("PMHXMedsAllergyController-DeleteAllergyCommand"))
                {
                    // Deletes each selected allergy by AllergyId, then reloads the list once.
                    foreach (var item in this.pmhxMedsAllergyViewModel.SelectedAllergy)
                    {
                        this.pmhxMedsAllergyService.DeleteAllergyDetails(((Allergy)item).AllergyId);
                    }
                    this.GetAllergyDetails();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the delete allergy command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute delete allergy command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanDeleteAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            // Deletion needs at least one selected allergy and the allergy enable flag.
            return this.pmhxMedsAllergyViewModel.SelectedAllergy != null
                && this.pmhxMedsAllergyViewModel.SelectedAllergy.Count() > 0
                && this.pmhxMedsAllergyViewModel.IsAllergyEnable;
        }

        /// <summary>
        /// Asks for confirmation and save none allergy on confirmation.
        /// </summary>
        /// <param name="model">The model.</param>
        private void NoneAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            using (var trace = new Tracer("PMHXMedsAllergyController-NoneAllergyCommand"))
            {
                if (this.messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.NoneAllergyMessage, CustomDialogIcon.Information, "Yes", "No") == CustomDialogResult.Yes)
                {
                    // Deletes every shown allergy, clears the list, then inserts one placeholder
                    // with Id -1 named "None".
                    foreach (var item in this.pmhxMedsAllergyViewModel.AllergyDetails)
                    {
                        this.pmhxMedsAllergyService.DeleteAllergyDetails(((Allergy)item).AllergyId);
                    }
                    this.pmhxMedsAllergyViewModel.AllergyDetails = null;
                    this.pmhxMedsAllergyService.InsertAllergyDetails(this.chartDetails.PRID, -1, "None");
                    this.GetAllergyDetails();
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can execute the none allergy command.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute none allergy command] the specified model; otherwise, <c>false</c>.
        /// </returns>
        private Boolean CanNoneAllergyCommand(PMHXMedsAllergyViewModel model)
        {
            // Here the placeholder is recognised by the name "None" on the first row, not by its
            // Id as in CanAddEditAllergyCommand.
            if (this.pmhxMedsAllergyViewModel.AllergyDetails == null || this.pmhxMedsAllergyViewModel.AllergyDetails.Count == 0)
            {
                return this.pmhxMedsAllergyViewModel.IsAllergyEnable;
            }
            else if (this.pmhxMedsAllergyViewModel.AllergyDetails[0].Name == "None")
            {
                return false;
            }
            return this.pmhxMedsAllergyViewModel.IsAllergyEnable;
        }

        #endregion

        /// <summary>
        /// Used to dispose the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The base class is disposed first, then the last search and medication
                // controllers this instance created, if any.
                base.Dispose(disposing);
                if (medicationSearchController != null)
                {
                    medicationSearchController.Dispose();
                }
                if (pmhxMedsAllergySearchController != null)
                {
                    pmhxMedsAllergySearchController.Dispose();
                }
            }
        }
    }
}
