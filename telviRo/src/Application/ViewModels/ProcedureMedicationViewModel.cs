/*
 * Edits the medication entries recorded for one procedure event. The entries live in an in-memory
 * Medications list, while one shared editor row (the PR_PROCEDURES and PR_PROC_COMPLICATIONS table
 * rows) holds whichever entry is being typed or reviewed. Selecting an entry copies it into the
 * editor. Before the editor is reused, OnMedicationChanged compares it with that entry and flags
 * unsaved edits, which are written back to the list only, after a prompt when switching entries.
 * SaveProcedure later copies each entry into the same row in turn and inserts, updates or deletes
 * it through the vital service, diffing its complications.
 */
namespace telviRo.Application.ViewModels
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Services.Interfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// Procedure Medication ViewModel
    /// </summary>
    public class ProcedureMedicationViewModel : ProcedureBaseViewModel
    {
        /// <summary>
        /// Private variable to store ObservableCollection instance that stores collection of Medications
        /// </summary>
        private ObservableCollection<Medications> medications;

        /// <summary>
        /// Private variable to store Medications instance that stores selected Medication from
        /// Medication list
        /// </summary>
        private Medications selectedMedications;

        /// <summary>
        /// Private variables to store IsEnabledWastedYes value 
        /// </summary>
        private bool isEnabledWastedYes;

        /// <summary>
        /// Private variables to store IsEnabledWastedNo value
        /// </summary>
        private bool isEnabledWastedNo;
        
        /// <summary>
        /// Private variables to store IsEnabledDelete value
        /// </summary>
        private bool isEnabledDelete;

        /// <summary>
        /// Private variables to store IsMedicationCodeVisible value
        /// </summary>
        private bool isMedicationCodeVisible;

        /// <summary>
        /// Compzero default Complication
        /// </summary>
        private const int COMPVALUE = 4390;

        /// <summary>
        /// Lookup Service Interface instance declaration
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// Vital Service Interface instance declaration
        /// </summary>
        private IVitalService vitalService;

        /// <summary>
        /// Charts Details Instance declaration
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// MessageBox Service Interface instance declaration
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// variable to store maximum sequence value
        /// </summary>
        private decimal? maxSequence = default(decimal);

        /// <summary>
        /// variable to store maximum medfield value
        /// </summary>
        private int maxMedfield = 96;

        /// <summary>
        /// variable to store filtered medications
        /// </summary>
        private ICollectionView filteredMedications;

        /// <summary>
        /// variable to store complications table instance
        /// </summary>
        private DataTable allComplicationsTable;

        /// <summary>
        /// variable to store selected complications string values
        /// </summary>
        private string filterComplications = string.Empty;

        /// <summary>
        /// variable to store last selected medication object instance
        /// </summary>
        private Medications lastSelectedMedication = null;

        /// <summary>
        /// variable to store whether selected row value has been changed
        /// </summary>
        private bool dirtyRow = false;

        /// <summary>
        /// variable to store clear attribute value
        /// </summary>
        private bool cleared = false;

        /// <summary>
        /// variable to store whether record has been saved
        /// </summary>
        private bool isRecordSaved = false;

        /// <summary>
        /// Lookups data to be loaded
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
            {
                { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
                { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
                { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
                { LookupStringDeclarations.MEDICATION, LookupStringDeclarations.MEDICATION },
                { LookupStringDeclarations.MEDICATIONUNIT, LookupStringDeclarations.MEDICATIONUNIT },
                { LookupStringDeclarations.MEDICATIONROUTE, LookupStringDeclarations.MEDICATIONROUTE },
                { LookupStringDeclarations.MEDICATIONCOMPLICATION, LookupStringDeclarations.MEDICATIONCOMPLICATION },
                { LookupStringDeclarations.MEDICATIONPROCODE, LookupStringDeclarations.MEDICATIONPROCODE }
            };

        /// <summary>
        /// Toolbox Event Handler Definition
        /// </summary>
        /// <param name="sender"></param>
        public delegate void ToolboxEventHandler(object sender);

        /// <summary>
        /// Toolbox Event Handler Instance
        /// </summary>
        public event ToolboxEventHandler ToolboxOpen;

        /// <summary>
        /// Initializes a new instance of the ProcedureMedicationViewModel class.
        /// </summary>
        /// <param name="lookupService">Lookup Service Instance</param>
        /// <param name="vitalService">Vital service Instance</param>
        /// <param name="chartDetails">Chart details Instance</param>
        /// <param name="messageBoxService">Message box service Instance</param>
        public ProcedureMedicationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails, IMessageBoxService messageBoxService)
        {
            // The four services are stored before any Register call, because each Register method
            // and GetMedicationDetails reads them through these fields.
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.messageBoxService = messageBoxService;

            // Order matters here. RegisterTables fills TablesRequired, and RegisterLookups reads
            // its PRID for the authorization filter. RegisterAttachedLookup binds combo boxes to
            // the lookups and tables just registered, and ShowHideControls reads the SERVICES row
            // loaded first.
            this.RegisterTables();
            this.RegisterLookups();
            this.RegisterCommands();
            this.RegisterAttachedLookup();
            this.ShowHideControls();

            // Column S of the loaded procedure row seeds the wasted toggle. "1" sets
            // IsEnabledWastedYes, and any other text, including empty, sets IsEnabledWastedNo;
            // GetMedicationDetails repeats the same check after loading the entries.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S].ToSafeString() == "1")
            {
                this.IsEnabledWastedYes = true;
            }
            else
            {
                this.IsEnabledWastedNo = true;
            }

            // Delete starts disabled and is enabled only by OnMedicationSelected once an existing
            // entry has been loaded into the editor.
            this.IsEnabledDelete = false;

            // Entries are loaded last because the query uses the EVENTID and PRID already placed
            // in the procedure row, and the per-entry complications come from the table read in
            // RegisterTables.
            this.GetMedicationDetails();
        }

        /// <summary>
        /// Gets or sets and Sets Medications list
        /// </summary>
        public ObservableCollection<Medications> Medications
        {
            get
            {
                return this.medications;
            }

            set
            {
                // Replacing the collection does not rebuild filteredMedications;
                // GetMedicationDetails assigns both together, and DeleteMedicationCommand
                // refreshes the view built from the original list.
                this.medications = value;
                this.RaisePropertyChanged("Medications");
            }
        }

        /// <summary>
        /// Gets or sets and Sets SelectedMedication Value
        /// </summary>
        public Medications SelectedMedication
        {
            get
            {
                return this.selectedMedications;
            }

            set
            {
                // SelectedMedication is the property name OnMedicationSelected is registered
                // against in RegisterAttachedLookup, so setting it to null in NewMedicationCommand
                // and SaveMedicationCommand also goes through that handler.
                this.selectedMedications = value;
                this.RaisePropertyChanged("SelectedMedication");
            }
        }

        /// <summary>
        /// Gets or sets and Sets IsEnabledWastedYes value
        /// </summary>
        public bool IsEnabledWastedYes
        {
            get
            {
                return this.isEnabledWastedYes;
            }

            set
            {
                // IsEnabledWastedYes is the property name OnMedicationWastedChanged is registered
                // against; that handler reads this flag to decide which editor fields to blank and
                // whether column S becomes 1 or 0.
                this.isEnabledWastedYes = value;
                this.RaisePropertyChanged("IsEnabledWastedYes");
            }
        }

        /// <summary>
        /// Gets or sets and Sets IsEnabledWastedNo value
        /// </summary>
        public bool IsEnabledWastedNo
        {
            get
            {
                return this.isEnabledWastedNo;
            }

            set
            {
                // No listener is registered for this name in RegisterAttachedLookup; only
                // IsEnabledWastedYes is read when the editor is normalized for saving.
                this.isEnabledWastedNo = value;
                this.RaisePropertyChanged("IsEnabledWastedNo");
            }
        }

        /// <summary>
        /// Gets or sets and Sets IsEnabledDelete value
        /// </summary>
        public bool IsEnabledDelete
        {
            get
            {
                return this.isEnabledDelete;
            }

            set
            {
                // Turned on only by OnMedicationSelected for a loaded entry; NewMedicationCommand
                // and DeleteMedicationCommand turn it off again.
                this.isEnabledDelete = value;
                this.RaisePropertyChanged("IsEnabledDelete");
            }
        }

        /// <summary>
        /// Gets or sets and Sets IsMedicationCodeVisible Value
        /// </summary>
        public bool IsMedicationCodeVisible
        {
            get
            {
                return this.isMedicationCodeVisible;
            }

            set
            {
                // Set once during construction by ShowHideControls from the service flag and the
                // size of the procedure-code lookup.
                this.isMedicationCodeVisible = value;
                this.RaisePropertyChanged("IsMedicationCodeVisible");
            }
        }
        
        /// <summary>
        /// Save logic for Procedure Screen
        /// </summary>
        /// <param name="vitalsTable">vitals table instance</param>
        public override void SaveProcedure(object vitalsTable)
        {
            // An empty complication column gets the service default, which is COMPVALUE as text
            // when PR_COMPLICATION_DEFAULT is 1 and an empty string otherwise, so the column can
            // still end up empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // The vitals row passed in becomes the PR_VITALS entry, and its EVENTID and DT are
            // copied onto the procedure row, so every medication saved below shares the caller's
            // event and time.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            // PROCEDURE is set here, but FillMedicationRowDetails overwrites it for each entry
            // with "Medication" or "Wasted Medication" depending on the entry's wasted flag.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Medication;

            // With entries in the list, the editor is first flushed into the list and then every
            // entry is written. With an empty list, the else branch saves the editor row itself as
            // one new medication.
            if (this.Medications != null && this.Medications.Count > 0)
            {
                if (this.SelectedMedication != null)
                {
                    // Unlike switching entries, pending editor edits are saved here without a
                    // prompt. OnMedicationChanged sets dirtyRow by comparing the editor with the
                    // selected entry, and crew or authorization differences found by
                    // IsCrewIdAuthCommentsChanged also force the save.
                    this.OnMedicationChanged(this.SelectedMedication);
                    if (this.dirtyRow || this.IsCrewIdAuthCommentsChanged(this.SelectedMedication))
                    {
                        this.SaveMedicationCommand("ProcedureMedicationViewModel");
                    }
                }
                else
                {
                    // With nothing selected, the comparison runs against lastSelectedMedication.
                    // When that is also null, any non-empty editor field marks the row dirty, and
                    // SaveMedicationCommand, finding SelectedMedication null, appends the editor
                    // as a new Added entry.
                    this.OnMedicationChanged(this.lastSelectedMedication);
                    if (this.dirtyRow)
                    {
                        this.SaveMedicationCommand("ProcedureMedicationViewModel");
                    }
                }

                // No entry is written when any entry in the list, including ones marked Deleted,
                // has an empty CrewId. A failed crew check inside SetMedicationForSave above may
                // already have shown its own message.
                if (this.ValidateCrewId())
                {
                    // All entries share one procedure row and one complications row, so each
                    // iteration overwrites both through FillMedicationRowDetails before saving.
                    // Entries whose Record is neither Added, Modified nor Deleted fall to the
                    // default case and are not written.
                    foreach (Medications medication in this.Medications)
                    {
                        this.FillMedicationRowDetails(medication);

                        switch (medication.Record)
                        {
                            case DataRowState.Added:
                                {
                                    // The id copied from the entry is cleared so the insert
                                    // carries no existing procedure id; this call passes the id
                                    // column name twice, while the Modified branch passes it once.
                                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = null;
                                    // COMMENTS is rebuilt as USER_COMMENTS, a space, and the text
                                    // CommentGenerator builds from the current procedure and
                                    // complication rows. Example: with USER_COMMENTS empty the
                                    // column starts with a single space followed by the generated
                                    // text.
                                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetMedicationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                                    // For a new entry the complications are inserted before the
                                    // procedure row is saved. SaveMedicationComplicationDetails
                                    // takes PRID, EVENTID and the MedField in FIELD4 from the
                                    // procedure row, not its id, so this order works.
                                    this.SaveMedicationComplicationDetails(this, medication);
                                    this.vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
                                    break;
                                }

                            case DataRowState.Modified:
                                {
                                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetMedicationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                                    // For an existing entry the procedure row is updated first,
                                    // then its complications are diffed against those stored under
                                    // the same MedField by UpdateComplication.
                                    this.vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
                                    this.SaveMedicationComplicationDetails(this, medication);
                                    break;
                                }

                            case DataRowState.Deleted:
                                {
                                    // The delete uses the procedure row just filled from the
                                    // entry, including its SQL_PR_PROCEDURES_ID; afterwards every
                                    // stored complication under the entry's MedField is deleted
                                    // one by one.
                                    this.vitalService.DeleteMedications(TablesRequired[TableStringDeclarations.PR_PROCEDURES]);
                                    this.SaveMedicationComplicationDetails(this, medication);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
            }
            else
            {
                // With no entries in the list, the editor's own values are normalized in place and
                // saved as one new medication, with FIELD4 and SEQ taken one past maxMedfield and
                // maxSequence.
                this.FillMedicationRowDetails(null);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetMedicationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                this.vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
                // Passing null makes SaveMedicationComplicationDetails split the COMPLICATION
                // column and go through UpdateComplication, which inserts each code not already
                // stored under the new MedField.
                this.SaveMedicationComplicationDetails(this, null);
            }
        }
        
        /// <summary>
        /// Function to validate CrewId
        /// </summary>
        /// <returns>Return if Crew Id is valid</returns>
        private bool ValidateCrewId()
        {
            // Returns false at the first entry whose CrewId text is empty and true for an empty
            // list. Example: entries with CrewId "12" and "" give false, so SaveProcedure writes
            // nothing.
            foreach (Medications medication in this.Medications)
            {
                if (medication.CrewId.ToSafeString().Length <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Procedure Revert Logic
        /// </summary>
        /// <returns>Return boolean value after updating service record</returns>
        public override bool RemoveProcedure()
        {
            // Both shared rows are told to reject their changes; they were last accepted in
            // RegisterTables. The Medications list is left as it is, and the method always returns
            // true.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }

        /// <summary>
        /// Registers tables to be loaded
        /// </summary>
        protected override void RegisterTables()
        {
            // PRID and the selected event id key every load below. When the event id is 0, the
            // procedure row's DT is stamped with DateTime.Now.
            decimal prID = this.chartDetails.PRID;
            decimal eventID = this.chartDetails.SelectedEventId;

            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventID, this.chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prID;
            if (eventID == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            // Accepting changes after PRID and DT are set keeps those defaults from counting as
            // pending edits, so RemoveProcedure's RejectChanges returns the row to them.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // The complications row is loaded with the "p" key, given PRID and accepted. Its
            // COMPLICATION column is then replaced with the delimiter-joined codes stored under
            // MedField "p", after AcceptChanges, so that value stays a pending change.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(eventID, prID, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prID;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            // allComplicationsTable holds every stored complication for the event and PRID. It
            // feeds the per-entry complication strings, the old-versus-new diff and the deletes,
            // and it is read only here, so rows inserted or deleted during SaveProcedure are not
            // reflected in it.
            this.allComplicationsTable = this.vitalService.GetComplications(this.chartDetails.SelectedEventId, this.chartDetails.PRID);
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetFilteredComplication("p");

            // Every TablesRequired row is exposed through Tables under the same key.
            // ClearMedicationDetails, OnMedicationSelected and OnMedicationWastedChanged write to
            // the editor through these Tables entries, while the dirty checks read the
            // TablesRequired rows.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        /// Registers lookup values to be loaded
        /// </summary>
        protected override void RegisterLookups()
        {
            // Each lookup is fetched by its upper-cased name and stored under its upper-cased key;
            // keys and names in lookupsRequired are the same constants.
            this.lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));

            // The crew and authorization lookups, and the publishing of all lookups to Lookups,
            // happen only when the procedure row loaded; otherwise none of LookupsRequired is
            // exposed for binding.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                this.LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(this.vitalService.GetProcedureCrewId(this.chartDetails.PRID)));

                // The authorization list begins with a blank item whose Value is null, so no
                // authorization can be chosen. It then gets the items filtered by the row's PRID
                // and all rows of the query ordered by NAME; duplicates between the two sources
                // are kept.
                this.LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { new LookupValue { Display = "", Value = null } });
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));

                this.LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }
        
        /// <summary>
        /// Registers commands available in the screen
        /// </summary>
        protected override void RegisterCommands()
        {
            // Commands
            this.CommandsRequired = new Dictionary<string, ICommand>()
                    {
                        { "MedicationNewCommand", new RelayCommand<object>(o => this.NewMedicationCommand(ViewModelsResource.Medication)) },
                        { "MedicationDeleteCommand", new RelayCommand<object>(o => this.DeleteMedicationCommand(ViewModelsResource.Medication)) },
                        { "MedicationSaveCommand", new RelayCommand<object>(o => this.SaveMedicationCommand(ViewModelsResource.Medication)) },
                        { "MedicationUndoCommand", new RelayCommand<object>(o => this.UndoMedicationCommand(ViewModelsResource.Medication)) },
                        { "MedicationClearCommand", new RelayCommand<object>(o => this.ClearMedicationCommand(ViewModelsResource.Medication)) },
                        { "MedicalInfusionCommand", new RelayCommand<object>(o => this.MedicalInfusionCommand(ViewModelsResource.Medication)) }
                    };

            if (this.CommandsRequired != null)
            {
                // Each command is exposed on Commands under its key, with a getter and setter that
                // read and write CommandsRequired, so the view binds to commands by these key
                // names.
                this.CommandsRequired.Keys.ForEach(k => Commands.Property(k, () => this.CommandsRequired[k], c => this.CommandsRequired[k] = c));
            }
        }

        /// <summary>
        /// Registers properties available in the screen
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Register Attached Lookup
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            // Adding Binding Properties
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] = null;
            // ID holds the crew id and CONSULT_EVENTID the authorization, as the combo-box calls
            // below show; both are nulled before their bound properties are created.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID] = null;

            // Each call ties a named property on the PR_PROCEDURES model to a lookup and a column.
            // Crew maps to ID, successful to S, response to RESPONSE, authorization to
            // CONSULT_EVENTID, medication to FIELD3, unit to FIELD6, route to FIELD2 and procedure
            // code to NEMSIS3. The dirty checks and FillMedicationRowDetails read these same
            // columns back.
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONVALUE", LookupStringDeclarations.MEDICATION, ColumnStringDeclarations.FIELD3);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONUNITVALUE", LookupStringDeclarations.MEDICATIONUNIT, ColumnStringDeclarations.FIELD6);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONROUTEVALUE", LookupStringDeclarations.MEDICATIONROUTE, ColumnStringDeclarations.FIELD2);
            this.AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "MEDICATIONPROCODEVALUE", LookupStringDeclarations.MEDICATIONPROCODE, ColumnStringDeclarations.NEMSIS3);
            // Complications are multi-select: MEDICATIONCOMPLICATIONSVALUE takes an IEnumerable of
            // lookup items and is tied to the single COMPLICATION column, which elsewhere is read
            // as a delimiter-separated string.
            this.AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "MEDICATIONCOMPLICATIONSVALUE", LookupStringDeclarations.MEDICATIONCOMPLICATION, ColumnStringDeclarations.COMPLICATION);

            // Adding Weak events
            this.AddWeakEventListener(this, this.OnMedicationSelected, "SelectedMedication");
            // OnMedicationSelected listens for SelectedMedication and OnMedicationWastedChanged
            // for IsEnabledWastedYes; the constructor sets the wasted flags only after these are
            // registered.
            this.AddWeakEventListener(this, this.OnMedicationWastedChanged, "IsEnabledWastedYes");
        }

        /// <summary>
        /// Function to show hide controls based on requirement
        /// </summary>
        private void ShowHideControls()
        {
            // The code column shows only when the service flag SHOW_PG8_V3_PROCEDURES is "1" and
            // the procedure-code lookup has more than one item. Example: flag "1" with a one-item
            // lookup keeps it hidden.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && this.lookupService.GetLookupFor(LookupStringDeclarations.MEDICATIONPROCODE).Count() > 1)
            {
                this.IsMedicationCodeVisible = true;
            }
            else
            {
                this.IsMedicationCodeVisible = false;
            }
        }

        /// <summary>
        /// Method to add new medication
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void NewMedicationCommand(string procedure)
        {
            // Below five entries, unsaved editor content is checked and, if dirty, offered for
            // saving into the selected entry or as a new one. At five or more, there is no prompt
            // and the editor is cleared anyway, discarding typed values. The count includes
            // entries marked Deleted.
            if (this.Medications.Count < 5)
            {
                this.OnMedicationChanged(this.SelectedMedication);
                if (this.dirtyRow)
                {
                    if (this.SelectedMedication != null)
                    {
                        this.PromptAndSaveMedication(this.SelectedMedication);
                    }
                    else
                    {
                        this.PromptAndSaveMedication(null);
                    }
                }
            }

            // dirtyRow is reset and the editor cleared before the selection is dropped, so the
            // handler behind SelectedMedication compares against an empty editor.
            // lastSelectedMedication is cleared last, so later content counts as a new entry.
            this.dirtyRow = false;
            this.ClearMedicationDetails();
            this.SelectedMedication = null;
            this.lastSelectedMedication = null;
            this.IsEnabledDelete = false;
        }

        /// <summary>
        /// Method to delete Medication
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void DeleteMedicationCommand(string procedure)
        {
            if (this.SelectedMedication != null)
            {
                // Deletion only changes state: the entry stays in Medications so SaveProcedure can
                // delete it, and the filter set in GetMedicationDetails hides Deleted entries once
                // the view refreshes. An Added entry marked Deleted also reaches the delete branch
                // in SaveProcedure.
                this.SelectedMedication.Record = DataRowState.Deleted;
                this.filteredMedications.Refresh();
                this.IsEnabledDelete = false;
            }

            this.ClearMedicationDetails();
        }

        /// <summary>
        /// Method to undo Medication
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void UndoMedicationCommand(string procedure)
        {
            // Undo clears the editor and, when an entry is selected, reloads it by calling
            // OnMedicationSelected directly with this as the source; with no selection the editor
            // is just left empty.
            this.ClearMedicationDetails();

            if (this.SelectedMedication != null)
            {
                this.OnMedicationSelected(this, null);
            }
        }

        /// <summary>
        /// Method To Open Medical Infusion Pump
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void MedicalInfusionCommand(string procedure)
        {
            // ToolboxOpen is raised with "Medication" as the sender. Afterwards, any dose left in
            // chartDetails.Dose is copied into FIELD1 and then cleared, so the same dose is not
            // applied a second time.
            if (this.ToolboxOpen != null)
            {
                this.ToolboxOpen("Medication");
            }

            if (this.chartDetails.Dose != null)
            {
                DynamicModel proceduresTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES);
                if (proceduresTable != null)
                {
                    proceduresTable.SetValue<string>("FIELD1", this.chartDetails.Dose);
                    this.chartDetails.Dose = null;
                }
            }
        }
        
        /// <summary>
        /// Method To Clear medication fields
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void ClearMedicationCommand(string procedure)
        {
            // cleared makes the next OnMedicationChanged compare against the entry even though
            // every field is now empty, so clearing a saved entry counts as a change. Any entry
            // not in the Added state is marked Modified at once.
            this.cleared = true;
            this.ClearMedicationDetails();

            if (this.SelectedMedication != null && this.SelectedMedication.Record != DataRowState.Added)
            {
                this.SelectedMedication.Record = DataRowState.Modified;
            }
        }

        /// <summary>
        /// Method To Save Medication
        /// </summary>
        /// <param name="procedure">Holds procedure value</param>
        private void SaveMedicationCommand(string procedure)
        {
            // Saving writes the editor into the selected entry or appends a new one. Only on
            // success, when a crew id is chosen, is the editor cleared and the selection dropped,
            // so a missing crew id leaves the typed values in place.
            if (this.SetMedicationForSave(this.SelectedMedication))
            {
                this.ClearMedicationDetails();

                this.SelectedMedication = null;
            }
        }

        /// <summary>
        /// Method To Get Medication Details
        /// </summary>
        private void GetMedicationDetails()
        {
            // Entries are read for the procedure row's EVENTID and PRID, converted to decimals; a
            // null value converts to 0.
            this.Medications = this.vitalService.GetMedications(Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID]), Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID]));
            // Each entry's complications are rebuilt from allComplicationsTable by its MedField.
            // Example: stored rows with MedField "x" and codes 10 and 12 give "10", delimiter,
            // "12", delimiter, with a trailing delimiter.
            this.Medications.ForEach(m => m.SelectedComplications = this.GetFilteredComplication(m.MedField));

            // The default collection view of the list hides Deleted entries;
            // DeleteMedicationCommand refreshes it after marking an entry.
            this.filteredMedications = CollectionViewSource.GetDefaultView(this.Medications);
            this.filteredMedications.Filter = new Predicate<object>(o => !((o as Medications).Record == DataRowState.Deleted));

            this.ClearMedicationDetails();

            // The wasted flag is seeded again from column S, as in the constructor, after the
            // editor has been cleared.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S].ToSafeString() == "1")
            {
                this.IsEnabledWastedYes = true;
            }
            else
            {
                this.IsEnabledWastedNo = true;
            }

            // The sequence and MedField counters move past the highest stored values only when
            // entries exist; otherwise they keep their starting values 0 and 96.
            if (this.Medications != null && this.Medications.Count > 0)
            {
                this.GetMedicationSequence(this.Medications);
            }
        }
        
        /// <summary>
        /// Method To Clear Medication Details
        /// </summary>
        private void ClearMedicationDetails()
        {
            // Blanks the editor through the bound Tables models and leaves S, the crew id, the
            // authorization, FIELD4 and the procedure code untouched. If either model is missing,
            // nothing is cleared.
            DynamicModel proceduresTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES);
            DynamicModel complicationsTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROC_COMPLICATIONS);
            if (proceduresTable != null && complicationsTable != null)
            {
                proceduresTable.SetValue<string>("FIELD1", string.Empty);
                proceduresTable.SetValue<LookupValue>("MEDICATIONROUTEVALUE", null);
                proceduresTable.SetValue<LookupValue>("MEDICATIONVALUE", null);
                proceduresTable.SetValue<string>("FIELD5", string.Empty);
                proceduresTable.SetValue<string>("FIELD9", string.Empty);
                proceduresTable.SetValue<LookupValue>("MEDICATIONUNITVALUE", null);
                proceduresTable.SetValue<string>("FIELD7", string.Empty);
                proceduresTable.SetValue<string>("FIELD8", string.Empty);
                proceduresTable.SetValue<string>("COMMENTS", string.Empty);
                proceduresTable.SetValue<LookupValue>("RESPONSEVALUE", null);

                // Complications are not emptied but reset to one item whose Value is the service
                // default, which is either COMPVALUE as text or an empty string.
                LookupValue lookupValue = new LookupValue();
                lookupValue.Value = this.GetComplicationDefaultValue();
                complicationsTable.SetValue<IEnumerable>("MEDICATIONCOMPLICATIONSVALUE", new object[] { lookupValue });
            }
        }
        
        /// <summary>
        /// Method To Get Medication Sequence
        /// </summary>
        /// <param name="medications">Medication collection instance</param>
        private void GetMedicationSequence(ObservableCollection<Medications> medications)
        {
            foreach (Medications medication in medications)
            {
                // Tracks the largest Sequence. Because maxSequence starts at 0 and is never reset,
                // sequences 1, 3 and 2 leave it at 3, and a second call can only raise it further.
                if (medication.Sequence != null && medication.Sequence >= this.maxSequence)
                {
                    this.maxSequence = medication.Sequence;
                }

                // MedField is a one-character string turned into its character code;
                // Convert.ToChar throws for a string of any other length. The largest code found,
                // when at least the current maxMedfield, becomes the new maxMedfield.
                if (medication.MedField != null && !string.IsNullOrEmpty(medication.MedField) && Convert.ToChar(medication.MedField) >= this.maxMedfield)
                {
                    this.maxMedfield = Convert.ToChar(medication.MedField);
                }
            }
        }

        /// <summary>
        /// Method To Get Filtered Complications
        /// </summary>
        /// <param name="medField">medField value</param>
        /// <returns>Returns Filtered complications</returns>
        private string GetFilteredComplication(string medField)
        {
            // The shared filterComplications field is reset and rebuilt on each call. Each row
            // whose MEDFIELD matches adds its COMPLICATION plus the delimiter, so the result ends
            // with a delimiter. A null medField or a missing table returns an empty string.
            this.filterComplications = string.Empty;
            if (this.allComplicationsTable != null && medField != null)
            {
                foreach (DataRow allComplicationRow in this.allComplicationsTable.Rows)
                {
                    if (allComplicationRow[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        this.filterComplications += allComplicationRow[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return this.filterComplications;
        }

        /// <summary>
        /// Function to get complication default value
        /// </summary>
        /// <returns>Returns compzero default value</returns>
        private string GetComplicationDefaultValue()
        {
            string defaultComplication = string.Empty;

            var value = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            // The service setting counts as on only when it converts to the integer 1, and empty
            // text gives 0. Example: 1 returns COMPVALUE as text, while 0 or 2 returns an empty
            // string. Non-numeric text makes Convert.ToInt32 throw.
            var booleanValue = string.IsNullOrEmpty(value.ToSafeString()) ? 0 : (Convert.ToInt32(value) == 1) ? 1 : 0;

            if (booleanValue == 1)
            {
                // "Comp=0"
                defaultComplication = COMPVALUE.ToSafeString();
            }

            return defaultComplication;
        }

        /// <summary>
        /// Method when Medication selected for editing
        /// </summary>
        /// <param name="source">
        /// Arise source when an event is triggered
        /// </param>
        /// <param name="e">Holds event name</param>
        private void OnMedicationSelected(object source, PropertyChangedEventArgs e)
        {
            // Runs on SelectedMedication changes and from UndoMedicationCommand, with this view
            // model as the source; the new selection is read from that source.
            ProcedureMedicationViewModel procedureMedication = source as ProcedureMedicationViewModel;

            // Before loading the new selection, the editor is compared with the entry it last
            // mirrored, and unsaved edits are offered for saving into that entry. With no previous
            // entry, any editor content is offered as a new entry; isRecordSaved is set around
            // that prompt so a reentrant call does not prompt again.
            if (this.lastSelectedMedication != null)
            {
                this.OnMedicationChanged(this.lastSelectedMedication);
                if (this.dirtyRow)
                {
                    this.PromptAndSaveMedication(lastSelectedMedication);
                }
            }
            else
            {
                this.OnMedicationChanged(this.lastSelectedMedication);
                if (this.dirtyRow && !this.isRecordSaved)
                {
                    this.isRecordSaved = true;
                    this.PromptAndSaveMedication(null);
                    this.isRecordSaved = false;
                }
            }
            DynamicModel proceduresTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES);
            DynamicModel complicationsTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROC_COMPLICATIONS);
            // Loading happens only for a non-null selection, so a selection cleared to null leaves
            // the editor and lastSelectedMedication as they were.
            if (proceduresTable != null && complicationsTable != null && procedureMedication.SelectedMedication != null)
            {
                // The editor is cleared first so that fields the entry lacks do not keep the
                // previous entry's values. lastSelectedMedication then records which entry the
                // editor mirrors for the next dirty check.
                this.ClearMedicationDetails();

                this.lastSelectedMedication = procedureMedication.SelectedMedication;

                proceduresTable.SetValue<string>("FIELD1", procedureMedication.SelectedMedication.Dose);
                // Entries store display text for lookup fields, so the matching item is found by
                // Display for route, medication and unit. Response, crew id and authorization are
                // matched by Value compared as strings. No match sets the property to null.
                proceduresTable.SetValue<LookupValue>("MEDICATIONROUTEVALUE", LookupsRequired[LookupStringDeclarations.MEDICATIONROUTE].Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Route));
                proceduresTable.SetValue<LookupValue>("MEDICATIONVALUE", LookupsRequired[LookupStringDeclarations.MEDICATION].Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Medication));
                // FIELD4 carries the entry's MedField, the key under which its complications are
                // stored; ClearMedicationDetails does not reset it, so it persists until another
                // entry is loaded.
                proceduresTable.SetValue<string>("FIELD4", procedureMedication.SelectedMedication.MedField);
                proceduresTable.SetValue<string>("FIELD5", procedureMedication.SelectedMedication.Lot);
                proceduresTable.SetValue<string>("FIELD9", procedureMedication.SelectedMedication.Concentration);
                proceduresTable.SetValue<LookupValue>("MEDICATIONUNITVALUE", LookupsRequired[LookupStringDeclarations.MEDICATIONUNIT].Cast<LookupValue>().FirstOrDefault(l => l.Display == procedureMedication.SelectedMedication.Unit));
                proceduresTable.SetValue<string>("FIELD7", procedureMedication.SelectedMedication.Witness1);
                proceduresTable.SetValue<string>("FIELD8", procedureMedication.SelectedMedication.Witness2);
                proceduresTable.SetValue<string>(ColumnStringDeclarations.COMMENTS, procedureMedication.SelectedMedication.Comments);
                proceduresTable.SetValue<LookupValue>("RESPONSEVALUE", LookupsRequired[LookupStringDeclarations.RESPONSE].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == procedureMedication.SelectedMedication.Response.ToSafeString()));
                proceduresTable.SetValue<string>(ColumnStringDeclarations.S, procedureMedication.SelectedMedication.Wasted);
                proceduresTable.SetValue<LookupValue>("CREWIDVALUE", LookupsRequired[LookupStringDeclarations.CREWID].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals(procedureMedication.SelectedMedication.CrewIdValue.ToSafeString())));
                proceduresTable.SetValue<LookupValue>("AUTHORIZATIONVALUE", LookupsRequired[LookupStringDeclarations.AUTHORIZATION].Cast<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString() == procedureMedication.SelectedMedication.Authorization.ToSafeString()));

                // The bound complication list is rebuilt from the entry's delimiter-joined codes;
                // null is passed when the entry has none.
                complicationsTable.SetValue<IEnumerable>("MEDICATIONCOMPLICATIONSVALUE", this.SetMedicationComplication(procedureMedication));

                // The wasted toggle follows the entry: "1" sets IsEnabledWastedYes and any other
                // value sets IsEnabledWastedNo.
                if (procedureMedication.SelectedMedication.Wasted == "1")
                {
                    procedureMedication.IsEnabledWastedYes = true;
                }
                else
                {
                    procedureMedication.IsEnabledWastedNo = true;
                }

                // Delete becomes available only while an existing entry is loaded in the editor.
                procedureMedication.IsEnabledDelete = true;
            }
        }

        /// <summary>
        /// Method to set Medication Complications
        /// </summary>
        /// <param name="procedureMedication">procedureMedication Instance</param>
        /// <returns>Returns Medication Complication Instance</returns>
        private IEnumerable SetMedicationComplication(ProcedureMedicationViewModel procedureMedication)
        {
            IEnumerable medicationComplicationValue = null;
            // Splits the entry's codes on the delimiter, trims each one and maps it to the
            // complication lookup item whose Value compares equal; unknown codes are dropped.
            // Example: codes 10 and 99, where only 10 is in the lookup, give one item. The result
            // is null when the entry has no codes.
            if (!string.IsNullOrEmpty(procedureMedication.SelectedMedication.SelectedComplications.ToSafeString()))
            {
                string[] complications = procedureMedication.SelectedMedication.SelectedComplications.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                if (complications != null && complications.Length > 0)
                {
                    medicationComplicationValue = (from v in complications.Select(v => v.Trim()) select LookupsRequired[LookupStringDeclarations.MEDICATIONCOMPLICATION].FirstOrDefault(l => (l as LookupValue).Value.Compare(v))).Where(l => l != null).ToArray();
                }
            }

            return medicationComplicationValue;
        }

        /// <summary>
        /// Method when Medication changed
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        private void OnMedicationChanged(Medications selectedMedication)
        {
            // Sets dirtyRow only and never prompts or saves. With an entry, the editor is compared
            // with it; with none, any content counts as a new unsaved medication.
            if (selectedMedication != null)
            {
                // An empty editor counts as a change only after ClearMedicationCommand set
                // cleared; otherwise empty fields mean the editor was reset, not edited. cleared
                // is consumed here, so it affects one check only.
                if (this.cleared || this.IsNotEmptyMedicationField())
                {
                    this.cleared = false;
                    // Text fields are checked first, then complications, route, medication, unit
                    // and response, and the first difference wins. Example: the same dose with a
                    // different unit reaches IsField6DirtyRow and sets dirtyRow.
                    if (this.IsDataChanged(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else if (this.IsComplicationDirtyRow(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else if (this.IsField2DirtyRow(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else if (this.IsField3DirtyRow(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else if (this.IsField6DirtyRow(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else if (this.IsResponseDirtyRow(selectedMedication))
                    {
                        this.dirtyRow = true;
                    }
                    else
                    {
                        this.dirtyRow = false;
                    }
                }
                else
                {
                    this.dirtyRow = false;
                }
            }
            else if (this.IsNotEmptyMedicationField())
            {
                // There is no entry to compare with, so any non-empty editor field means the data
                // was typed but not yet saved.
                this.dirtyRow = true;
            }
            else
            {
                this.dirtyRow = false;
            }
        }

        /// <summary>
        /// Method to check response is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns response is dirty or not</returns>
        private bool IsResponseDirtyRow(Medications selectedMedication)
        {
            bool isDirty = false;

            // An empty RESPONSE column counts as dirty only when the entry holds a non-zero
            // response; null and 0 are both treated as no response.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE].ToSafeString()))
            {
                if (selectedMedication.Response != Convert.ToDecimal(((LookupValue)LookupsRequired[ColumnStringDeclarations.RESPONSE].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE])).Value))
                {
                    isDirty = true;
                }
            }
            else if (selectedMedication.Response != null && selectedMedication.Response != 0)
            {
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Method to check unit is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns unit is dirty or not</returns>
        private bool IsField6DirtyRow(Medications selectedMedication)
        {
            bool isDirty = false;

            // Compares the entry's unit text with the Display of the unit lookup item whose Value
            // is the FIELD6 value. An empty FIELD6 is dirty only when the entry has a unit.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6].ToSafeString()))
            {
                if (selectedMedication.Unit != ((LookupValue)LookupsRequired[LookupStringDeclarations.MEDICATIONUNIT].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6])).Display)
                {
                    isDirty = true;
                }
            }
            else if (!string.IsNullOrEmpty(selectedMedication.Unit))
            {
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Method to check medication is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns medication is dirty or not</returns>
        private bool IsField3DirtyRow(Medications selectedMedication)
        {
            bool isDirty = false;
            // Same rule for the medication: FIELD3 is matched to a lookup item by Value, and that
            // item's Display is compared with the entry's Medication text.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
            {
                if (selectedMedication.Medication != ((LookupValue)LookupsRequired[LookupStringDeclarations.MEDICATION].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3])).Display)
                {
                    isDirty = true;
                }
            }
            else if (!string.IsNullOrEmpty(selectedMedication.Medication))
            {
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Method to check route is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns route is dirty or not</returns>
        private bool IsField2DirtyRow(Medications selectedMedication)
        {
            bool isDirty = false;
            // Same rule for the route: FIELD2 is matched to a route lookup item by Value, and that
            // item's Display is compared with the entry's Route text.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2].ToSafeString()))
            {
                if (selectedMedication.Route != ((LookupValue)LookupsRequired[LookupStringDeclarations.MEDICATIONROUTE].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2])).Display)
                {
                    isDirty = true;
                }
            }
            else if (!string.IsNullOrEmpty(selectedMedication.Route))
            {
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Method to check complication is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns complication is dirty or not</returns>
        private bool IsComplicationDirtyRow(Medications selectedMedication)
        {
            bool isDirty = false;
            // Entry strings built by GetFilteredComplication end with a delimiter, so their last
            // character is dropped before comparing with the COMPLICATION column. Example: an
            // entry "10" plus delimiter against the column "10" is clean; an empty column against
            // an entry with codes is dirty.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                if (selectedMedication.SelectedComplications.ToSafeString().EndsWith(StringDeclarations.StringDelimiter))
                {
                    if (selectedMedication.SelectedComplications.ToSafeString().Substring(0, selectedMedication.SelectedComplications.Length - 1) != TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString())
                    {
                        isDirty = true;
                    }
                }
                else if (selectedMedication.SelectedComplications.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString())
                {
                    isDirty = true;
                }
            }
            else if (!string.IsNullOrEmpty(selectedMedication.SelectedComplications.ToSafeString()))
            {
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Method to check data is dirty or not
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns data is dirty or not</returns>
        private bool IsDataChanged(Medications selectedMedication)
        {
            // Compares the free-text columns and S as strings, so null and empty text are equal:
            // FIELD1 dose, FIELD9 concentration, FIELD5 lot, FIELD7 and FIELD8 witnesses, COMMENTS
            // and S for wasted.
            return selectedMedication.Dose.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1].ToSafeString()
                    || selectedMedication.Concentration.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9].ToSafeString()
                    || selectedMedication.Lot.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString()
                    || selectedMedication.Witness1.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7].ToSafeString()
                    || selectedMedication.Witness2.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8].ToSafeString()
                    || selectedMedication.Comments.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS].ToSafeString()
                    || selectedMedication.Wasted.ToSafeString() != TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S].ToSafeString();
        }

        /// <summary>
        /// Method to check whether fields has data or not
        /// </summary>
        /// <returns>Returns data present or not</returns>
        private bool IsNotEmptyMedicationField()
        {
            // True when any editable procedure column holds text. S, ID, CONSULT_EVENTID, FIELD4
            // and the complications are not considered, so the default complication set by
            // ClearMedicationDetails alone does not make the editor dirty.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS].ToSafeString())
                || !string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE].ToSafeString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method To Prompt and save medication
        /// </summary>
        /// <param name="selectedMedication">Represents selected medication instance</param>
        private void PromptAndSaveMedication(Medications selectedMedication)
        {
            // Asks a yes/no question. On No, nothing is saved and the editor is left as it is; on
            // Yes, a failed crew check in SetMedicationForSave shows its own message.
            if (this.messageBoxService.ShowYesNo(StringDeclarations.SaveMedicationConfirmation, MessageDeclarations.SaveMedication, CustomDialogIcon.Question) == CustomDialogResult.Yes)
            {
                this.SetMedicationForSave(selectedMedication);
            }
        }

        /// <summary>
        /// Save medication complication details
        /// </summary>
        /// <param name="model">Represents current instance of procedure medication view model</param>
        /// <param name="medication">Represents medication instance</param>
        private void SaveMedicationComplicationDetails(object model, Medications medication = null)
        {
            string[] oldComplications = null;
            string[] selectedComplications = null;

            // An empty complication column gets the same service default as in SaveProcedure
            // before the row is used below.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // PRID and EVENTID come from the procedure row, which SaveProcedure has just filled
            // for this entry.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];

            // The codes come from the entry's string when it has one, else from the COMPLICATION
            // column. Empty pieces caused by trailing delimiters are dropped.
            if (medication != null && medication.SelectedComplications != null && !string.IsNullOrEmpty(medication.SelectedComplications))
            {
                selectedComplications = medication.SelectedComplications.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                selectedComplications = TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Old codes are those stored under the MedField in FIELD4, read from
            // allComplicationsTable as it was loaded in RegisterTables.
            oldComplications = this.GetFilteredComplication(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4].ToSafeString()).Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            // MEDFIELD is set from FIELD4 so inserts carry the entry's key and the matching in
            // UpdateComplication and the delete loop uses it.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.MEDFIELD] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4].ToSafeString();

            if (selectedComplications != null)
            {
                if (medication != null)
                {
                    switch (medication.Record)
                    {
                        // A new entry inserts one complications row per selected code, overwriting
                        // COMPLICATION before each insert. Example: codes 10 and 12 give two
                        // inserts.
                        case DataRowState.Added:
                            {
                                foreach (string complication in selectedComplications)
                                {
                                    TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = complication;
                                    this.vitalService.InsertComplications(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                                }

                                break;
                            }

                        case DataRowState.Modified:
                            {
                                // An existing entry keeps stored codes that are still selected and
                                // only deletes or inserts the differences.
                                this.UpdateComplication(oldComplications, selectedComplications);
                                break;
                            }

                        case DataRowState.Deleted:
                            {
                                // A deleted entry removes every stored complication under its
                                // MedField, setting the row id from each match before its delete
                                // call.
                                foreach (DataRow complication in this.allComplicationsTable.Rows)
                                {
                                    if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.MEDFIELD].ToSafeString())
                                    {
                                        TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID] = complication[ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID];
                                        this.vitalService.DeleteComplications(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                                    }
                                }

                                break;
                            }

                        default:
                            {
                                break;
                            }
                    }
                }
                else
                {
                    // Without an entry, as in the single-editor save of SaveProcedure, the same
                    // diff against stored codes is used.
                    this.UpdateComplication(oldComplications, selectedComplications);
                }
            }
        }

        /// <summary>
        /// Method to update complications
        /// </summary>
        /// <param name="oldComplications">Represents old complications</param>
        /// <param name="selectedComplications">Represents selected complications</param>
        private void UpdateComplication(string[] oldComplications, string[] selectedComplications)
        {
            // Runs only when the complications table was loaded and a complications model is
            // bound. String.Split never returns null, so oldComplications is set whenever this is
            // called from SaveMedicationComplicationDetails.
            if (this.allComplicationsTable != null && Tables[TableStringDeclarations.PR_PROC_COMPLICATIONS] != null)
            {
                if (oldComplications != null)
                {
                    // The first pass deletes stored rows under this MedField whose code is no
                    // longer selected, using each row's SQL id.
                    foreach (DataRow complication in this.allComplicationsTable.Rows)
                    {
                        if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.MEDFIELD].ToSafeString()
                            && !selectedComplications.Contains(complication[ColumnStringDeclarations.COMPLICATION].ToSafeString()))
                        {
                            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID] = complication[ColumnStringDeclarations.SQL_PR_PROC_COMPLICATIONS_ID];
                            this.vitalService.DeleteComplications(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        }
                    }

                    // The second pass inserts the selected codes that were not stored before.
                    // Example: stored 10 and 12 with 12 and 15 selected deletes 10, inserts 15 and
                    // leaves 12 untouched.
                    foreach (string complication in selectedComplications)
                    {
                        if (!oldComplications.Contains(complication))
                        {
                            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = complication;
                            this.vitalService.InsertComplications(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method To Set Medication For Save
        /// </summary>
        /// <param name="selectedMedication">Represents selected medication instance</param>
        /// <returns>Returns if medication set for save or not</returns>
        private bool SetMedicationForSave(Medications selectedMedication)
        {
            // rowCount is the step added to maxSequence when a new entry is appended.
            int rowCount = 1;
            this.dirtyRow = false;
            // Response and authorization are read as nullable decimals from RESPONSE and
            // CONSULT_EVENTID. crewId is the Display of the crew lookup item matching column ID,
            // or null.
            decimal? response = this.GetMedicationResponse();
            decimal? authorization = this.GetMedicationAuthorization();
            string crewId = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID], LookupStringDeclarations.CREWID);

            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // Nothing is written without a crew id: the crew message is shown and false is
            // returned, with dirtyRow already reset above.
            if (!string.IsNullOrEmpty(crewId.ToSafeString()))
            {
                if (selectedMedication == null)
                {
                    // For a new entry, the editor is first normalized to the wasted flag, blanking
                    // route, response and complications or the witnesses. The MedField and
                    // sequence counters then advance. Example: maxSequence 3 becomes 4, and the
                    // new entry gets Sequence 4.
                    this.OnMedicationWastedChanged(this, null);
                    this.GetMedicationMedField();
                    this.maxSequence = this.maxSequence + rowCount;

                    // The new entry stores display text for route, medication, unit and crew, and
                    // raw text for the rest; Record Added sends it to the insert branch of
                    // SaveProcedure.
                    this.Medications.Add(new Medications
                    {
                        Dose = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1].ToSafeString(),
                        Route = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2], LookupStringDeclarations.MEDICATIONROUTE),
                        Medication = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3], LookupStringDeclarations.MEDICATION),
                        MedField = Convert.ToChar(this.maxMedfield).ToSafeString(),
                        Concentration = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9].ToSafeString(),
                        Lot = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString(),
                        Unit = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6], LookupStringDeclarations.MEDICATIONUNIT),
                        Witness1 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7].ToSafeString(),
                        Witness2 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8].ToSafeString(),
                        Comments = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS].ToSafeString(),
                        Response = response,
                        Wasted = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S].ToSafeString(),
                        SelectedComplications = TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString(),
                        Sequence = this.maxSequence,
                        Authorization = authorization,
                        CrewId = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID], LookupStringDeclarations.CREWID),
                        Record = DataRowState.Added
                    });
                }
                else
                {
                    // An existing entry is overwritten field by field from the editor, while its
                    // MedField and Sequence keep their stored values.
                    selectedMedication.Dose = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1].ToSafeString();
                    selectedMedication.Route = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2], LookupStringDeclarations.MEDICATIONROUTE);
                    selectedMedication.Medication = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3], LookupStringDeclarations.MEDICATION);
                    selectedMedication.Concentration = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9].ToSafeString();
                    selectedMedication.Lot = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString();
                    selectedMedication.Unit = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6], LookupStringDeclarations.MEDICATIONUNIT);
                    selectedMedication.Witness1 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7].ToSafeString();
                    selectedMedication.Witness2 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8].ToSafeString();
                    selectedMedication.Comments = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS].ToSafeString();
                    selectedMedication.Response = response;
                    selectedMedication.Wasted = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S].ToSafeString();
                    selectedMedication.SelectedComplications = TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString();
                    selectedMedication.Authorization = authorization;
                    selectedMedication.CrewId = this.GetNullOrDisplayUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID], LookupStringDeclarations.CREWID);
                    // Entries still Added stay Added so they are still inserted; every other state
                    // becomes Modified.
                    if (selectedMedication.Record != DataRowState.Added)
                    {
                        selectedMedication.Record = DataRowState.Modified;
                    }
                }
            }
            else
            {
                this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.CrewId, CustomDialogIcon.Information);
                return false;
            }

            this.dirtyRow = false;
            return true;
        }

        /// <summary>
        /// Returns Medication Authorization
        /// </summary>
        /// <returns>Returns authorization value</returns>
        private decimal? GetMedicationAuthorization()
        {
            decimal? authorization = default(decimal?);
            // An empty CONSULT_EVENTID gives null; otherwise the text is converted, and
            // non-numeric text makes Convert.ToDecimal throw.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID].ToSafeString()))
            {
                authorization = new decimal?(Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID].ToSafeString()));
            }

            return authorization;
        }

        /// <summary>
        /// Returns Medication Response
        /// </summary>
        /// <returns>Returns response value</returns>
        private decimal? GetMedicationResponse()
        {
            decimal? response = default(decimal?);
            // An empty RESPONSE gives null; otherwise its text is converted to a decimal the same
            // way.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE].ToSafeString()))
            {
                response = new decimal?(Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE].ToSafeString()));
            }

            return response;
        }

        /// <summary>
        /// Method when Wasted value changed
        /// </summary>
        /// <param name="source">
        /// Arise source when an event is triggered
        /// </param>
        /// <param name="e">Holds event name</param>
        private void OnMedicationWastedChanged(object source, PropertyChangedEventArgs e)
        {
            // Called through the IsEnabledWastedYes listener and directly from
            // SetMedicationForSave and FillMedicationRowDetails, with this as the source; any
            // other source does nothing.
            ProcedureMedicationViewModel procedureMedication = source as ProcedureMedicationViewModel;
            if (procedureMedication != null)
            {
                DynamicModel proceduresTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROCEDURES);
                DynamicModel complicationsTable = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROC_COMPLICATIONS);
                if (proceduresTable != null)
                {
                    // When wasted, route, response and complications are cleared on the model and
                    // S is set to 1. Otherwise the two witness fields are cleared and S is set to
                    // 0. S is written to the TablesRequired row, not through the model.
                    if (procedureMedication.IsEnabledWastedYes)
                    {
                        proceduresTable.SetValue<LookupValue>("MEDICATIONROUTEVALUE", null);
                        proceduresTable.SetValue<LookupValue>("RESPONSEVALUE", null);
                        if (complicationsTable != null)
                        {
                            complicationsTable.SetValue<IEnumerable>("MEDICATIONCOMPLICATIONSVALUE", null);
                        }

                        TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 1;
                    }
                    else
                    {
                        proceduresTable.SetValue<string>("FIELD7", string.Empty);
                        proceduresTable.SetValue<string>("FIELD8", string.Empty);
                        TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Method to get medication procedure medfield
        /// </summary>
        private void GetMedicationMedField()
        {
            // Advances maxMedfield by one character code, except that 111 jumps by two and 122
            // wraps back to 97. Example: 96 gives 97, 111 gives 113, and 122 gives 97.
            if (this.maxMedfield == 111)
            {
                this.maxMedfield += 2;
            }
            else if (this.maxMedfield == 122)
            {
                this.maxMedfield = 97;
            }
            else
            {
                this.maxMedfield += 1;
            }
        }

        /// <summary>
        /// Copy from Medication screen to Table row
        /// </summary>
        /// <param name="medication">Represents medication instance</param>
        private void FillMedicationRowDetails(Medications medication)
        {
            // rowCount is the offset used for the new-row FIELD4 and SEQ values in the else
            // branch.
            int rowCount = 1;
            if (medication != null)
            {
                // Copies one list entry into the shared rows for saving. Display texts go back
                // through the lookups to stored values, an unknown display gives null, and empty
                // strings become null.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = medication.Id;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = GetNullOrValue(medication.Dose);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = this.GetNullOrValueUsingLookup(medication.Medication, LookupStringDeclarations.MEDICATION);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = GetNullOrValue(medication.MedField);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9] = GetNullOrValue(medication.Concentration);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = GetNullOrValue(medication.Lot);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = this.GetNullOrValueUsingLookup(medication.Unit, LookupStringDeclarations.MEDICATIONUNIT);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = GetNullOrValue(medication.Witness1);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = GetNullOrValue(medication.Witness2);
                // COMMENTS is blanked here and rebuilt by SaveProcedure from USER_COMMENTS and the
                // generated text.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = string.Empty;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE] = medication.Response;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SEQ] = medication.Sequence;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] = this.GetNullOrValueUsingLookup(medication.CrewId, LookupStringDeclarations.CREWID);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID] = medication.Authorization;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = GetNullOrValue(medication.Wasted);
                // A wasted entry is saved as "Wasted Medication" with FIELD2 forced to 0 in place
                // of the route.
                if (GetNullOrValue(medication.Wasted).GetDecimal() == decimal.One)
                {
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = "Wasted Medication";
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = 0;
                }
                else
                {
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = "Medication";
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = this.GetNullOrValueUsingLookup(medication.Route, LookupStringDeclarations.MEDICATIONROUTE);
                }

                // The entry's complication string, trailing delimiter included, is placed in the
                // column that SaveMedicationComplicationDetails falls back to.
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetNullOrValue(medication.SelectedComplications);
            }
            else
            {
                // Without an entry, the editor's own values are normalized in place: the wasted
                // handler is applied and lookup-backed columns are mapped to matching lookup
                // values.
                this.OnMedicationWastedChanged(this, null);
                if (this.isEnabledWastedYes)
                {
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = "Wasted Medication";
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = 0;
                }
                else
                {
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = "Medication";
                    TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = this.GetNullOrValueUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2], LookupStringDeclarations.MEDICATIONROUTE);
                }

                // SQL_PR_PROCEDURES_ID is cleared so the editor is saved as a new procedure row.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SQL_PR_PROCEDURES_ID] = null;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1]);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = this.GetNullOrValueUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3], LookupStringDeclarations.MEDICATION);
                // FIELD4 and SEQ are computed one past the counters without changing them.
                // Example: maxMedfield 96 and maxSequence 0 give FIELD4 from code 97 and SEQ 1.
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = Convert.ToChar(this.maxMedfield + rowCount).ToSafeString();
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD9]);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5]);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = this.GetNullOrValueUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6], LookupStringDeclarations.MEDICATIONUNIT);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7]);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8]);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = string.Empty;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.RESPONSE].GetNullableDecimal();
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.SEQ] = this.maxSequence + rowCount;
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID] = this.GetNullOrValueUsingLookup(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID], LookupStringDeclarations.CREWID);
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID].GetNullableDecimal();
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetNullOrValue(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION]);
            }
        }
        
        /// <summary>
        /// Method to check whether crew id, auth comments are changed
        /// </summary>
        /// <param name="selectedMedication">Represents saved medication instance</param>
        /// <returns>Returns IsCrewIdAuthCommentsChanged Value</returns>
        private bool IsCrewIdAuthCommentsChanged(Medications selectedMedication)
        {
            // Checks the crew id and the authorization, which OnMedicationChanged does not
            // compare, and returns at the first difference found.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID].ToSafeString()))
            {
                if (selectedMedication.CrewId != ((LookupValue)LookupsRequired[LookupStringDeclarations.CREWID].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.ID])).Value.ToSafeString())
                {
                    return true;
                }
            }
            else if (string.IsNullOrEmpty(selectedMedication.Route))
            {
                return true;
            }

            // An empty CONSULT_EVENTID counts as a change only when the entry holds a non-zero
            // authorization.
            if (!string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID].ToSafeString()))
            {
                if (selectedMedication.Authorization != Convert.ToDecimal(((LookupValue)LookupsRequired[LookupStringDeclarations.AUTHORIZATION].Cast<LookupValue>().FirstOrDefault(l => l.Value == TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.CONSULT_EVENTID])).Value))
                {
                    return true;
                }
            }
            else if (selectedMedication.Authorization != null && selectedMedication.Authorization != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns value based on table row has value or not
        /// </summary>
        /// <param name="obj">Reperents an object that passed</param>
        /// <returns>Returns object value</returns>
        private static object GetNullOrValue(object obj)
        {
            // Maps any value whose text is empty to null, so empty editor fields are stored as
            // null. Other values are returned unchanged, not converted to strings.
            if (string.IsNullOrEmpty(obj.ToSafeString()))
            {
                return null;
            }
            else
            {
                return obj;
            }
        }

        /// <summary>
        /// Returns value based on lookup is null
        /// </summary>
        /// <param name="obj">Reperents an object that passed</param>
        /// <param name="lookupName">Represents lookup name</param>
        /// <returns>Returns object value</returns>
        private object GetNullOrValueUsingLookup(string obj, string lookupName)
        {
            // Turns a display text into its lookup Value. Example: a display matching an item
            // returns that item's Value, while empty or unknown text returns null.
            if (string.IsNullOrEmpty(obj))
            {
                return null;
            }
            else
            {
                if (LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Display == obj) == null)
                {
                    return null;
                }
                else
                {
                    return LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Display == obj).Value;
                }
            }
        }

        /// <summary>
        /// Returns value based on lookup is null
        /// </summary>
        /// <param name="tableColumn">Reperents an object that passed</param>
        /// <param name="lookupName">Represents lookup name</param>
        /// <returns>Returns object value</returns>
        private object GetNullOrValueUsingLookup(object tableColumn, string lookupName)
        {
            // Matches by Value using Compare, so a column already holding a stored value maps to
            // the lookup's own Value object, or to null when absent.
            if (string.IsNullOrEmpty(tableColumn.ToSafeString()))
            {
                return null;
            }
            else
            {
                if (LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)) == null)
                {
                    return null;
                }
                else
                {
                    return LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)).Value;
                }
            }
        }

        /// <summary>
        /// Returns value based on lookup is null
        /// </summary>
        /// <param name="tableColumn">Reperents an object that passed</param>
        /// <param name="lookupName">Represents lookup name</param>
        /// <returns>Returns object value</returns>
        private string GetNullOrDisplayUsingLookup(object tableColumn, string lookupName)
        {
            // The reverse mapping: the stored value is matched by Value, and that item's Display
            // is returned, or null for empty or unknown values.
            if (string.IsNullOrEmpty(tableColumn.ToSafeString()))
            {
                return null;
            }
            else
            {
                if (LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)) == null)
                {
                    return null;
                }
                else
                {
                    return LookupsRequired[lookupName].Cast<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableColumn)).Display;
                }
            }
        }
    }
}
