/*
 * Drives the editing of one cardiac procedure entry. On construction it loads the record, patient,
 * procedure, data-point, services and complication rows through vitalService, builds the list and
 * multi-select lookups through lookupService, binds procedure columns to those lookups and sets
 * which input groups are visible. The action held in the procedure's FIELD3 column controls the
 * rest: a weak listener on that column calls OnActionChanged, which empties the columns whose
 * meaning depends on the action, refills the type, energy and CPR-type lists, and resets the
 * visibility flags. FIELD4, FIELD5 and FIELD6 each back more than one input, so their content only
 * makes sense together with FIELD3. SaveProcedure copies event id and time from the vitals row,
 * builds the comment, restores the FIELD5 separators and writes the procedure and complications,
 * while RemoveProcedure discards the edits instead.
 */
namespace telviRo.Application.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework.Dynamic.Models;

    /// <summary>
    /// Represents the contract for the Pt CardiacViewModel.
    /// </summary>
    public class ProcedureCardiacViewModel : ProcedureBaseViewModel
    {
        /// <summary>
        /// The Is Lead change Visible Indicator.
        /// </summary>
        private bool isVisibleLeadChange;

        /// <summary>
        /// The Is Visible Type Visible Indicator.
        /// </summary>
        private bool isVisibleType;

        /// <summary>
        /// The Is Visible Energy Setting Visible Indicator.
        /// </summary>
        private bool isVisibleEnergySetting;

        /// <summary>
        /// The Is Visible Defib Type Visible Indicator.
        /// </summary>
        private bool isVisibleDefibType;

        /// <summary>
        /// The Is Visible Pacing Mode Visible Indicator.
        /// </summary>
        private bool isVisiblePacingMode;

        /// <summary>
        /// The Is Visible HR Visible Indicator.
        /// </summary>
        private bool isVisibleHR;

        /// <summary>
        /// The Is Visible Compression Rate Visible Indicator.
        /// </summary>
        private bool isVisibleCompressionRate;

        /// <summary>
        /// The Is Visible Mechanical Type Visible Indicator.
        /// </summary>
        private bool isVisibleMechanicalType;

        /// <summary>
        /// the flag for visibility of CardiacCode
        /// </summary>
        private bool isCardiacCodeVisible;

        /// <summary>
        /// The filter complications
        /// </summary>
        private string filterComplications = string.Empty;

        /// <summary>
        /// The Compression Value
        /// </summary>
        private const int COMPVALUE = 4500;

        /// <summary>
        /// LookupService instance.
        /// </summary>
        private ILookupService lookupService;

        /// <summary>
        /// VitalsService instance.
        /// </summary>
        private IVitalService vitalService;

        /// <summary>
        /// The Chart Details instance.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The complications data table
        /// </summary>
        private DataTable allComplicationsTable;

        /// <summary>
        /// Indicates whether lookup has been updated or not
        /// </summary>
        private bool isLookupUpdated;

        /// <summary>
        /// The lookups required by this view model.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
            { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
            { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
            { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
            { LookupStringDeclarations.LEAD, LookupStringDeclarations.LEAD },
            { LookupStringDeclarations.DEFIBTYPE, LookupStringDeclarations.DEFIBTYPE },
            { LookupStringDeclarations.HR, LookupStringDeclarations.HR },
            { LookupStringDeclarations.PACINGMODE, LookupStringDeclarations.PACINGMODE },
            { LookupStringDeclarations.COMPRESSIONRATE, LookupStringDeclarations.COMPRESSIONRATE },
            { LookupStringDeclarations.CARDIACPROCODE, LookupStringDeclarations.CARDIACPROCODE }
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureCardiacViewModel" /> class.
        /// </summary>
        /// <param name="lookupService">Lookup service instance.</param>
        /// <param name="vitalService">Vitals service instance.</param>
        /// <param name="chartDetails">Chart Details instance.</param>        
        public ProcedureCardiacViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            // The services and chart details must be stored before any Register call, since each
            // of those methods reads from vitalService, lookupService or chartDetails.
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            // Order matters: RegisterLookups reads the PR_PROCEDURES and TB_DATAPOINTS rows that
            // RegisterTables stores, and RegisterAttachedLookup binds table columns to lookup
            // lists, so both must exist before it runs.
            this.RegisterTables();
            this.RegisterLookups();
            this.RegisterAttachedLookup();
            // ShowHideControls reads the SERVICES row and the CARDIACPROCODE lookup, so it can
            // only run after RegisterTables.
            this.ShowHideControls();
            this.isLookupUpdated = true;
            // Called with null source and arguments to set the initial visibility flags for the
            // action loaded from the record; it first resets isLookupUpdated to false, so
            // UpdateCardiacLookup runs again here after the run RegisterLookups may already have
            // made.
            this.OnActionChanged(null, null);
        }

        /// <summary>
        /// Represents the contract for the IsCardiacCodeVisible.
        /// </summary>        
        public bool IsCardiacCodeVisible
        {
            get
            {
                return this.isCardiacCodeVisible;
            }

            set
            {
                // Set only by ShowHideControls during construction; nothing else in this class
                // changes it afterwards.
                this.isCardiacCodeVisible = value;
                this.RaisePropertyChanged("IsCardiacCodeVisible");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleLeadChange.
        /// </summary>
        public bool IsVisibleLeadChange
        {
            get
            {                
                return this.isVisibleLeadChange;
            }

            set
            {
                this.isVisibleLeadChange = value;
                this.RaisePropertyChanged("IsVisibleLeadChange");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleType.
        /// </summary>
        public bool IsVisibleType
        {
            get
            {
                return this.isVisibleType;
            }

            set
            {
                this.isVisibleType = value;
                this.RaisePropertyChanged("IsVisibleType");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleEnergySetting.
        /// </summary>
        public bool IsVisibleEnergySetting
        {
            get
            {
                return this.isVisibleEnergySetting;
            }

            set
            {
                this.isVisibleEnergySetting = value;
                this.RaisePropertyChanged("IsVisibleEnergySetting");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleDefibType.
        /// </summary>
        public bool IsVisibleDefibType
        {
            get
            {
                return this.isVisibleDefibType;
            }

            set
            {
                this.isVisibleDefibType = value;
                this.RaisePropertyChanged("IsVisibleDefibType");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisiblePacingMode.
        /// </summary>
        public bool IsVisiblePacingMode
        {
            get
            {
                return this.isVisiblePacingMode;
            }

            set
            {
                this.isVisiblePacingMode = value;
                this.RaisePropertyChanged("IsVisiblePacingMode");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleHR.
        /// </summary>
        public bool IsVisibleHR
        {
            get
            {
                return this.isVisibleHR;
            }

            set
            {
                this.isVisibleHR = value;
                this.RaisePropertyChanged("IsVisibleHR");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleCompressionRate.
        /// </summary>
        public bool IsVisibleCompressionRate
        {
            get
            {
                return this.isVisibleCompressionRate;
            }

            set
            {
                this.isVisibleCompressionRate = value;
                this.RaisePropertyChanged("IsVisibleCompressionRate");
            }
        }

        /// <summary>
        /// Gets or sets the value for the IsVisibleMechanicalType.
        /// </summary>
        public bool IsVisibleMechanicalType
        {
            get
            {
                return this.isVisibleMechanicalType;
            }

            set
            {
                this.isVisibleMechanicalType = value;
                this.RaisePropertyChanged("IsVisibleMechanicalType");
            }
        }

        /// <summary>
        /// Method to SaveProcedure
        /// </summary>
        /// <param name="vitalsTable">Table with vitals to save</param>
        public override void SaveProcedure(object vitalsTable)
        {
            // Setting Default complication properties
            if (string.IsNullOrEmpty(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                // An empty complication list gets the configured default at save time, which is
                // either an empty string or the COMPVALUE text; this must happen before the
                // comment is built, because GetCardiacComment reads the complications row.
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            // Callers must pass a TableRow here; any other object becomes null under the as
            // conversion, and reading EVENTID from it on the next line would then throw.
            this.TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            // Copying EVENTID and DT ties the procedure to the same event and time as the vitals
            // row it is saved with.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];

            // PROCEDURE is overwritten with the cardiac constant on every save, whatever the
            // loaded row held.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Cardiac;
            // COMMENTS is rebuilt on each save as the user's own text, a space, then the generated
            // text from the procedure and complication rows; with empty user comments the result
            // starts with a single space. It is built while FIELD5 still uses semicolons, because
            // the separator swap only happens on the next line.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetCardiacComment(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
            // Reverses the load-time conversion in RegisterTables: FIELD5 is held with semicolons
            // while editing and written with commas, so "a;b" is saved as "a,b".
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString().Replace(";", ",");
            // Writes the procedure row; the same identity column name is passed for both key
            // arguments.
            vitalService.SaveVitals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // The complication names to save come from allComplicationsTable as loaded in
            // RegisterTables, filtered to rows whose MEDFIELD is "p" and split on StringDelimiter;
            // RemoveEmptyEntries drops the empty item left by the trailing delimiter, so
            // "X<d>Z<d>" gives exactly two names.
            string[] filterComplicationArray = this.GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // Runs only after the procedure row has been written, passing the filtered names, the
            // full complications table and the vital service to the base-class helper.
            SaveComplicationsDetails(filterComplicationArray, this.allComplicationsTable, this.vitalService);
        }  

        /// <summary>
        /// Method to ShowHideControls
        /// </summary>        
        private void ShowHideControls()
        {
            // The cardiac code picker is shown only when the services flag reads exactly "1" and
            // the CARDIACPROCODE lookup has more than one entry; with a single entry, or a flag
            // that is empty or "0", it stays hidden.
            if (this.TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACPROCODE).Count() > 1)
            {
                this.IsCardiacCodeVisible = true;
            }
            else
            {
                this.IsCardiacCodeVisible = false;
            }
        }

        /// <summary>
        /// Remove procedure by rejecting the changes
        /// </summary>
        /// <returns>Returns the success status of the operation.</returns>
        public override bool RemoveProcedure()
        {
            // RejectChanges is called on both editable rows and nothing is sent to vitalService,
            // so removing only drops the edits held by this view model.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            // Success is always reported; this method has no failure path.
            return true;
        }

        /// <summary>
        /// Method to RegisterTables
        /// </summary>
        protected override void RegisterTables()
        {
            // Falls back to 0 when PR_MAIN holds no PTID, in which case GetPTMain is asked for
            // patient id 0.
            decimal ptId = 0;
            decimal prId = this.chartDetails.PRID;
            decimal selectedEventId = this.chartDetails.SelectedEventId;

            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            this.TablesRequired[TableStringDeclarations.PR_MAIN] = this.vitalService.GetPRMain(prId);
            // Accepting changes right after loading marks the fetched values as the row's
            // unchanged state.
            TablesRequired[TableStringDeclarations.PR_MAIN].AcceptChanges();
            string ptIdFromTable = TablesRequired[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].ToSafeString();
            if (!string.IsNullOrEmpty(ptIdFromTable))
            {
                // Convert.ToDecimal throws a FormatException if PTID holds non-numeric text.
                ptId = Convert.ToDecimal(ptIdFromTable);
            }

            this.TablesRequired[TableStringDeclarations.PT_MAIN] = this.vitalService.GetPTMain(ptId);
            TablesRequired[TableStringDeclarations.PT_MAIN].AcceptChanges();
            // Fetches the editable procedure row for the selected event and procedure; a
            // SelectedEventId of 0 is treated further down as a new entry.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(selectedEventId, this.chartDetails.SelectedProcedure.ToSafeString());
            //setting prid candidate key by patient record id for empty record.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            // Commas in FIELD5 become semicolons for editing and SaveProcedure turns them back;
            // the swap runs for every action, not only the ones that use FIELD5 as a
            // multi-selection.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString().Replace(",", ";");
            // Event id 0 marks a new entry, so its time defaults to the current time; existing
            // entries keep their stored DT.
            if (selectedEventId == 0)
            {
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            // Accepting here makes the PRID, FIELD5 and DT adjustments part of the unchanged
            // state, so GetOriginalValue on FIELD3 in UpdateCardiacLookup returns the action as
            // loaded, and that decides which columns survive an action change.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // RegisterLookups reads this data points row to decide how the action list is built.
            this.TablesRequired[TableStringDeclarations.TB_DATAPOINTS] = this.vitalService.DataPoints;
            this.TablesRequired[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            this.TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // The complications row is fetched with the same "p" selector that
            // GetFilteredComplication later uses to pick names out of allComplicationsTable.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(selectedEventId, prId, "p");

            //setting prid candidate key by patient record id for empty record.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // The full complications table is kept in a field because SaveProcedure filters it
            // again at save time.
            this.allComplicationsTable = this.vitalService.GetComplications(this.chartDetails.SelectedEventId, this.chartDetails.PRID);
            string filterComplicationList = this.GetFilteredComplication("p");            
            // COMPLICATION is set after AcceptChanges, so it stays a pending change: it holds the
            // "p" names joined with the delimiter or, when there are none, the value from
            // GetComplicationDefaultValue.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(filterComplicationList) ? this.GetComplicationDefaultValue() : filterComplicationList;

            // Publishing to Tables happens last, so every row is already loaded and normalised
            // when it is added.
            this.TablesRequired.ForEach(t => this.Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        /// Method to RegisterLookups
        /// </summary>
        protected override void RegisterLookups()
        {
            // Every name in lookupsRequired is loaded in upper case and stored under its
            // upper-cased key, each in its own observable collection.
            this.lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));
            // The remaining lists and the publishing to Lookups depend on the procedure row; if it
            // is null nothing below runs and no lookup is published.
            if (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {                
                // OnActionChanged reads the CARDIACACTION list on every call, and that list is
                // only created inside this block, so it depends on a data points row being
                // present.
                if (this.TablesRequired[TableStringDeclarations.TB_DATAPOINTS] != null)
                {                   
                    // When DP_HIDE_FIELDS_BY_STAFF is 1, the action list is a blank entry followed
                    // by the filtered CARDIACACTIONONE list for this record's PRID; otherwise it
                    // is the full CARDIACACTION lookup. The cast requires the stored flag to be a
                    // boxed int.
                    if ((int)TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF] == 1)
                    {
                        LookupsRequired.Add(LookupStringDeclarations.CARDIACACTION, new ObservableCollection<object>());
                        LookupsRequired[LookupStringDeclarations.CARDIACACTION].AddRange(new List<object>() { new LookupValue() { Display = "", Value = "" } });
                        LookupsRequired[LookupStringDeclarations.CARDIACACTION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor("CARDIACACTIONONE", this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));                        
                    }
                    else 
                    {
                        LookupsRequired.Add(LookupStringDeclarations.CARDIACACTION, new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACACTION)));
                    }
                }

                // Crew ids come from the vital service for the current record rather than from the
                // lookup service.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(this.chartDetails.PRID)));
                // The type, energy-setting and CPR-type lists start with only a blank placeholder
                // whose value is -1; UpdateCardiacLookup clears and refills them for actions that
                // need them, and for any other action it leaves them as they are.
                LookupsRequired.Add(LookupStringDeclarations.CARDIACTYPE, new ObservableCollection<object>() { new LookupValue() { Display = "", Value = -1 } });
                LookupsRequired.Add(LookupStringDeclarations.CARDIACENERGYSETTING, new ObservableCollection<object>() { new LookupValue() { Display = "", Value = -1 } });
                LookupsRequired.Add(LookupStringDeclarations.CARDIACCPRTYPE, new ObservableCollection<object>() { new LookupValue() { Display = "", Value = -1 } });
                // The authorization list is ordered as a blank entry with a null value, then the
                // filtered AUTHORIZATION lookup for this PRID, then every row of the authorization
                // query sorted by name.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object>() { new LookupValue() { Display = "", Value = null } });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFromQuery(@"select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                // Runs while isLookupUpdated is still false, so the lists for the loaded action
                // are filled before being published; it also empties the dependent columns that
                // the loaded action does not keep, after the AcceptChanges in RegisterTables.
                this.UpdateCardiacLookup();

                // Publishing comes after UpdateCardiacLookup, so each list is added with the
                // entries for the loaded action already in place.
                this.LookupsRequired.ForEach(l => this.Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        /// <summary>
        /// Method to RegisterCommands
        /// </summary>
        protected override void RegisterCommands()
        {
        }

        /// <summary>
        /// Method to RegisterProperties
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Method to register attached lookups.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            // Each call binds a named value property to a lookup list and a column of a row.
            // Columns are shared: FIELD5 backs LEADVALUE, CARDIACENERGYSETTINGVALUE and
            // CARDIACCPRTYPEVALUE; FIELD6 backs CARDIACTYPEVALUE, PACINGMODEVALUE and
            // COMPRESSIONRATEVALUE; FIELD4 backs DEFIBTYPEVALUE and HRVALUE, so what a column
            // means depends on the action in FIELD3.
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            // Complications and leads use multi-selection bindings, while every other property
            // here is a single-choice combo box.
            this.AddPropertyForMultipleSelection(this.Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CARDIACACTIONVALUE", LookupStringDeclarations.CARDIACACTION, ColumnStringDeclarations.FIELD3);            
            // The lead selection reads FIELD5 in the semicolon form produced in RegisterTables.
            this.AddPropertyForMultipleSelection(this.Tables, TableStringDeclarations.PR_PROCEDURES, "LEADVALUE", LookupStringDeclarations.LEAD, ColumnStringDeclarations.FIELD5);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CARDIACENERGYSETTINGVALUE", LookupStringDeclarations.CARDIACENERGYSETTING, ColumnStringDeclarations.FIELD5);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CARDIACTYPEVALUE", LookupStringDeclarations.CARDIACTYPE, ColumnStringDeclarations.FIELD6);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CARDIACCPRTYPEVALUE", LookupStringDeclarations.CARDIACCPRTYPE, ColumnStringDeclarations.FIELD5);            
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "DEFIBTYPEVALUE", LookupStringDeclarations.DEFIBTYPE, ColumnStringDeclarations.FIELD4);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "HRVALUE", LookupStringDeclarations.HR, ColumnStringDeclarations.FIELD4);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "PACINGMODEVALUE", LookupStringDeclarations.PACINGMODE, ColumnStringDeclarations.FIELD6);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "COMPRESSIONRATEVALUE", LookupStringDeclarations.COMPRESSIONRATE, ColumnStringDeclarations.FIELD6);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CARDIACCODEVALUE", LookupStringDeclarations.CARDIACPROCODE, ColumnStringDeclarations.NEMSIS3);

            // A weak listener on FIELD3 calls OnActionChanged whenever the action changes, which
            // empties dependent columns and updates the lists and the visibility flags.
            this.AddWeakEventListener(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], this.OnActionChanged, ColumnStringDeclarations.FIELD3);
        }

        /// <summary>
        /// Method to method to handle the changed event of variuos property values.
        /// </summary>
        /// <param name="source">Source of the event.</param>
        /// <param name="args">Event Args instance for the event.</param> 
        private void OnActionChanged(object source, PropertyChangedEventArgs args)
        {
            // Clearing the flag is what lets UpdateCardiacLookup run again for the new action;
            // that method sets the flag back to true when it has finished.
            this.isLookupUpdated = false;
            this.UpdateCardiacLookup();                    
            // All eight flags are reset before the switch so that only the groups for the current
            // action end up visible; each setter raises a notification even when the value does
            // not change.
            this.IsVisibleLeadChange = false;
            this.IsVisibleType = false;
            this.IsVisibleEnergySetting = false;
            this.IsVisibleDefibType = false;
            this.IsVisibleHR = false;
            this.IsVisiblePacingMode = false;
            this.IsVisibleCompressionRate = false;
            this.IsVisibleMechanicalType = false;

            // The switch only runs when FIELD3 matches the Display text of an entry in the action
            // list, so matching is by display text; an empty action or one not in the list leaves
            // every group hidden.
            if (this.LookupsRequired[LookupStringDeclarations.CARDIACACTION].Cast<LookupValue>().FirstOrDefault(l => l.Display == this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()) != null)
            {
                // Internal and External Pacing show the same three groups, and Cardioversion
                // differs from Defibrillation only by the defib type group.
                switch (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                {
                    case "12-Lead EKG":
                        this.IsVisibleLeadChange = true;
                        break;
                    case "Cardioversion":
                        this.IsVisibleType = true;
                        this.IsVisibleEnergySetting = true;
                        break;
                    case "CPR":
                        this.IsVisibleMechanicalType = true;
                        break;
                    case "Defibrillation":
                        this.IsVisibleType = true;
                        this.IsVisibleEnergySetting = true;
                        this.IsVisibleDefibType = true;
                        break;
                    case "Internal Pacing":
                        this.IsVisibleEnergySetting = true;
                        this.IsVisibleHR = true;
                        this.IsVisiblePacingMode = true;
                        break;
                    case "External Pacing":
                        this.IsVisibleEnergySetting = true;
                        this.IsVisibleHR = true;
                        this.IsVisiblePacingMode = true;
                        break;
                    case "Mechanical CPR":
                        this.IsVisibleMechanicalType = true;
                        this.IsVisibleCompressionRate = true;
                        break;
                }
            }
        }

        /// <summary>
        /// get Filtered Complication based on the user selected drug Mode
        /// </summary>
        /// <param name="medField">the medField value for complication</param>
        /// <returns>the filtered Complication</returns>
        private string GetFilteredComplication(string medField)
        {
            // The result is rebuilt from empty on every call and is also kept in
            // filterComplications.
            this.filterComplications = string.Empty;
            // filtered the complications array based on the med field value
            if (this.allComplicationsTable != null && medField != null)
            {
                // Every row whose MEDFIELD equals medField adds its COMPLICATION followed by the
                // delimiter; for example rows (p, X), (m, Y), (p, Z) with medField "p" give
                // "X<d>Z<d>". A null table, a null medField or no matching row gives an empty
                // string.
                foreach (DataRow row in this.allComplicationsTable.Rows)
                {
                    if (row[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        this.filterComplications += row[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return this.filterComplications;
        }

        /// <summary>
        /// Returns COMPVALUE as text when the services setting PR_COMPLICATION_DEFAULT is 1, and an
        /// empty string when that setting is empty or any other number; a non-numeric setting makes
        /// Convert.ToInt32 throw. RegisterTables and SaveProcedure both call it when no
        /// complication is set.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string comp = string.Empty;
            object showComp = this.TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];                                
            if (string.IsNullOrEmpty(showComp.ToSafeString()) ? false : Convert.ToInt32(showComp) == 1)
            {
                comp = COMPVALUE.ToSafeString();
            }

            return comp;
        }
        
        /// <summary>
        /// Empties the procedure columns whose meaning depends on the action and reloads the lists
        /// the action needs, doing the work once per reset of isLookupUpdated. FIELD1, FIELD2,
        /// FIELD7 and FIELD8 are emptied in every case. Columns that would still be valid are kept
        /// only while FIELD3 equals the value GetOriginalValue reports for the loaded row; after
        /// switching away from the loaded action they are emptied too.
        /// </summary>
        private void UpdateCardiacLookup()
        {
            // The isLookupUpdated guard stops a second run until OnActionChanged clears the flag
            // again.
            if (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() != null && !this.isLookupUpdated)
            {
                switch (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString())
                {
                    case "12-Lead EKG":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                        // Leads in FIELD5 survive only while the action is still the loaded one: a
                        // record loaded as 12-Lead EKG keeps its leads, but one loaded as
                        // Cardioversion and switched here loses its energy value from FIELD5.
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        break;
                    case "Cardioversion":
                        // Cardioversion uses the cardioversion type list, and its energy list is
                        // emptied and then refilled by patient age in
                        // GetDefibCardiacEnergySetting.
                        this.LookupsRequired[LookupStringDeclarations.CARDIACTYPE].Clear();
                        this.LookupsRequired[LookupStringDeclarations.CARDIACTYPE].AddRange(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACCARDIOVERSIONTYPE));
                        
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].Clear();
                        this.GetDefibCardiacEnergySetting();
                        
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                        // Energy in FIELD5 and type in FIELD6 are kept only while the action
                        // matches the loaded one; FIELD4 is always emptied because Cardioversion
                        // shows no defib type group.
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        break;
                    case "CPR":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        // CPR swaps in the plain CPR type list, replacing whatever the list held
                        // for an earlier action.
                        this.LookupsRequired[LookupStringDeclarations.CARDIACCPRTYPE].Clear();
                        this.LookupsRequired[LookupStringDeclarations.CARDIACCPRTYPE].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACCPRTYPE)));
                        break;
                    case "Defibrillation":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        // Defibrillation uses FIELD4 for the defib type as well, so FIELD4, FIELD5
                        // and FIELD6 are kept together only while the action matches the loaded
                        // one.
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        
                        this.LookupsRequired[LookupStringDeclarations.CARDIACTYPE].Clear();
                        // Defibrillation shares the cardioversion type list and the age-based
                        // energy list.
                        this.LookupsRequired[LookupStringDeclarations.CARDIACTYPE].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACCARDIOVERSIONTYPE)));
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].Clear();
                        this.GetDefibCardiacEnergySetting();
                        break;
                    case "Internal Pacing":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                            // Heart rate in FIELD4 and pacing mode in FIELD6 mean the same for
                            // both pacing actions, so they are kept when the loaded action was
                            // External Pacing, while energy in FIELD5 is still emptied because the
                            // energy lists differ. Loaded External Pacing switched to Internal
                            // keeps FIELD4 and FIELD6; loaded Cardioversion switched to Internal
                            // empties all three.
                            if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals("External Pacing"))
                            {
                                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                            }
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                                                
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].Clear();
                        // Internal pacing has its own energy list, loaded by name from the lookup
                        // service.
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACENERGYSETTINGFORINTERNALPACING)));
                        break;
                    case "External Pacing":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                            // Mirrors the Internal Pacing case: heart rate and pacing mode survive
                            // only when the loaded action was Internal Pacing.
                            if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals("Internal Pacing"))
                            {
                                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                            }
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                                                
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].Clear();
                        this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACENERGYSETTINGFOREXTERNALPACING)));
                        break;
                    case "Mechanical CPR":
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                        // Mechanical CPR keeps its type in FIELD5 and compression rate in FIELD6
                        // only while the action matches the loaded one.
                        if (!this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].GetOriginalValue(ColumnStringDeclarations.FIELD3).ToSafeString().Equals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
                        {
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        }

                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        this.LookupsRequired[LookupStringDeclarations.CARDIACCPRTYPE].Clear();
                        // The CPR type list is refilled with the mechanical CPR entries, replacing
                        // the plain CPR ones if they were loaded earlier.
                        this.LookupsRequired[LookupStringDeclarations.CARDIACCPRTYPE].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACMECHANICALCPRTYPE)));
                        break;
                    default:
                        // Any other action, including an empty one, empties every dependent column
                        // and leaves all lists as they were.
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD6] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD7] = string.Empty;
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD8] = string.Empty;
                        break;
                }

                // Marked done only after a run, so later calls skip the work until OnActionChanged
                // clears the flag.
                this.isLookupUpdated = true;
            }
        }

        /// <summary>
        /// Method to set CardiacEnergySetting for Cardioversion and Defibrillation based on the patient age
        /// </summary>
        private void GetDefibCardiacEnergySetting()
        {
            // Age comes from the patient row; a null row or empty AGE counts as 0, so the patient
            // is treated as 18 or younger. Age 18 or unknown uses the lookup for 18 and below, age
            // 19 uses the fixed list below. A non-numeric AGE makes Convert.ToInt32 throw.
            if ((this.TablesRequired[TableStringDeclarations.PT_MAIN] != null && !string.IsNullOrEmpty(this.TablesRequired[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE].ToSafeString()) ? Convert.ToInt32(this.TablesRequired[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.AGE]) : 0) <= 18)
            {
                // Entries are appended, so the energy list has to be cleared first, as
                // UpdateCardiacLookup does before each call.
                this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFor(LookupStringDeclarations.CARDIACENERGYSETTINGFOR18ANDBELOW)));

                // Scans every lookup list, not only the energy one, casting each item to
                // LookupValue; any entry whose value text is "&lt;5" gets the display text "<5
                // Joules".
                foreach (var lookup in this.LookupsRequired)
                {
                    for (int i = 0; i < lookup.Value.Count; i++)
                    {
                        if (((LookupValue)lookup.Value[i]).Value.ToSafeString() == "&lt;5")
                        {
                            ((LookupValue)lookup.Value[i]).Display = "<5 Joules";
                        }
                    }
                }
            }
            else
            {
                // Patients over 18 get a fixed list: a blank entry with a null value, then 50,
                // 100, 120, 150, 200, 300 and 360 Joules with matching integer values.
                this.LookupsRequired[LookupStringDeclarations.CARDIACENERGYSETTING].AddRange(new ObservableCollection<object>() { new LookupValue() { Display = "", Value = null }, new LookupValue() { Display = "50 Joules", Value = 50 }, new LookupValue() { Display = "100 Joules", Value = 100 }, new LookupValue() { Display = "120 Joules", Value = 120 }, new LookupValue() { Display = "150 Joules", Value = 150 }, new LookupValue() { Display = "200 Joules", Value = 200 }, new LookupValue() { Display = "300 Joules", Value = 300 }, new LookupValue() { Display = "360 Joules", Value = 360 } });
            }
        }
    }
}
