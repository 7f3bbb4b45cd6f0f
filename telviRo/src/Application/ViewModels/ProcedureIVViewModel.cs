/*
 * Backs the IV-initiation procedure form. The constructor loads rows from the vital service into
 * TablesRequired, builds lookup collections, binds form properties to table columns, decides
 * whether the IV code field shows, and defaults the IV type. The order of these steps matters,
 * because each later step reads what an earlier one stored. SaveProcedure copies the event id and
 * time from the vitals row, builds the comment text, saves the procedure row and then saves the
 * complications filtered to medfield "p". RemoveProcedure rolls both editable rows back to their
 * loaded state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using telviRo.Data.Repositories;

namespace telviRo.Application.ViewModels
{
    public class ProcedureIVViewModel : ProcedureBaseViewModel
    {
        #region Constants
        /// <summary>
        /// String form "4500" becomes the COMPLICATION value when the services row's
        /// PR_COMPLICATION_DEFAULT flag converts to 1; it is not explained further here.
        /// </summary>
        private const int COMPVALUE = 4500;
        #endregion

        #region Member Variables
        /// <summary>
        /// Scratch buffer that is reset and rebuilt by every GetFilteredComplication call, so only
        /// the latest call's result is ever in it.
        /// </summary>
        private string filterComplications = string.Empty;

        private ILookupService lookupService;

        private IVitalService vitalService;

        /// <summary>
        /// Supplies PRID, SelectedEventId and SelectedProcedure, which RegisterTables and
        /// RegisterLookups read to pick the rows and lookups to load.
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// Object of DataTable which holds all complications.
        /// </summary>
        private DataTable allComplicationsTable;

        /// <summary>
        /// Keys and values are identical. RegisterLookups upper-cases both, stores each result
        /// under the key and uses the value to query the lookup service, giving six lookup
        /// collections.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
                                                                 {
                                                                    { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
                                                                    { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
                                                                    { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
                                                                    { LookupStringDeclarations.IVSITE, LookupStringDeclarations.IVSITE },
                                                                    { LookupStringDeclarations.IVTYPE, LookupStringDeclarations.IVTYPE },
                                                                    { LookupStringDeclarations.IVPROCODE, LookupStringDeclarations.IVPROCODE },
                                                                 };

        private bool isIVCodeVisible;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor steps run in order, and each step depends on the state left by the step
        /// before it.
        /// </summary>
        public ProcedureIVViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;

            // Must run first: it fills TablesRequired, including the PR_PROCEDURES and SERVICES
            // rows that every later step reads.
            this.RegisterTables();

            // Needs the PR_PROCEDURES row from RegisterTables and fills the Lookups collections
            // used by the binding and IV type steps.
            this.RegisterLookups();

            this.RegisterAttachedLookup();

            // Reads the SERVICES row and the IVPROCODE lookup to set IsIVCodeVisible.
            this.ShowHideControls();
            
            // Runs last because it takes its default from the IVTYPE collection published during
            // RegisterLookups.
            this.SetIVType();
        }
        #endregion

        #region Property

        /// <summary>
        /// Raises a change notification so a bound control picks up the visibility chosen by
        /// ShowHideControls.
        /// </summary>
        public bool IsIVCodeVisible
        {
            get
            {
                return this.isIVCodeVisible;
            }

            set
            {
                this.isIVCodeVisible = value;
                this.RaisePropertyChanged("IsIVCodeVisible");
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// vitalsTable is taken with an "as TableRow" cast; it becomes the PR_VITALS entry and is
        /// the source of the procedure's event id and time.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // When no complication is chosen, the agency default is used instead, which may itself
            // be an empty string.
            if (string.IsNullOrEmpty(this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = this.GetComplicationDefaultValue();
            }

            this.TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;

            // Copying EVENTID and DT from the vitals row ties the procedure to the same event and
            // moment as those vitals.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] =
                this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] =
                this.TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];

            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.InitiateIV;

            // The stored comment is the user's text, a space, then the generated IV text. For
            // example, "left arm" becomes "left arm <generated text>", and an empty user text
            // still leaves a leading space.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()
+ " "
                + CommentGenerator.GetIVComment(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);

            // The procedure row is saved before the complications, and the same id column name is
            // passed for both id arguments.
            this.vitalService.SaveVitals(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // The list is rebuilt from allComplicationsTable, loaded in RegisterTables, for
            // medfield "p". RemoveEmptyEntries drops the empty piece left after the trailing
            // delimiter.
            var complications = this.GetFilteredComplication("p").Split(
                new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            this.SaveComplicationsDetails(complications, this.allComplicationsTable, this.vitalService);
        }

        /// <summary>
        /// Rolls back to the state fixed by the AcceptChanges calls in RegisterTables, so the
        /// seeded PRID and DT stay in place; the method always returns true.
        /// </summary>
        public override bool RemoveProcedure()
        {
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();

            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }

        #endregion

        #region Private Methods

        #region Override Methods
        /// <summary>
        /// This method will register all the tables used in the view.
        /// </summary>
        protected override void RegisterTables()
        {
            var prId = this.chartDetails.PRID;
            var selectedEventId = this.chartDetails.SelectedEventId;

            // SERVICES is first loaded with an empty filter, and the entry is replaced at the step
            // below that assigns vitalService.Services.
            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            // Registering the Ems_Chart tables.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(
                    selectedEventId,
                    this.chartDetails.SelectedProcedure.ToSafeString());     

            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;

            // An event id of 0 gets the current local time in DT; other ids keep the DT loaded
            // with the row.
            if (selectedEventId == 0)
            {
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            // Accepting here makes the seeded PRID and DT part of the baseline, so they do not
            // count as pending edits and survive RemoveProcedure.
            this.TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            this.TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            this.TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // Loads the editable complications row for medfield "p", the same filter used when
            // saving.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(selectedEventId, prId, "p");
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // Loads every complication for the event and PRID; the filtering by medfield happens
            // later, in GetFilteredComplication.
            this.allComplicationsTable = this.vitalService.GetComplications(this.chartDetails.SelectedEventId, this.chartDetails.PRID);

            var complication = this.GetFilteredComplication("p");

            // Set after AcceptChanges, so this value is a pending change. For example, "p" rows
            // holding A and B give "A", delimiter, "B", delimiter; when no "p" rows exist, the
            // agency default is used.
            this.TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(complication) ? this.GetComplicationDefaultValue() : complication;

            // Publishes every TablesRequired entry on the Tables model so the view can bind to it.
            this.TablesRequired.ForEach(t => this.Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        /// This method will register all the lookups used in the view.
        /// </summary>
        protected override void RegisterLookups()
        {
            //Registering the lookups.
            this.lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()).Cast<object>())));

            // The crew and authorization lookups, and the publishing of all LookupsRequired
            // entries to Lookups, happen only inside this check, so none are published when the
            // procedure row is missing.
            if (this.TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // Crew choices are limited to those returned for the chart's PRID.
                this.LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(this.vitalService.GetProcedureCrewId(this.chartDetails.PRID)));

                // A leading entry with an empty display and a null value lets the authorization
                // box be left unset.
                this.LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { new LookupValue { Display = string.Empty, Value = null } });

                // Note: Infirmary is considered to be authorization only.
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(
                    this.lookupService.GetFilteredLookupFor(
                        LookupStringDeclarations.AUTHORIZATION,
                        this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID]).Cast<object>());

                // Query rows are appended after the PRID-filtered entries without removing
                // duplicates, so the blank entry stays first.
                this.LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(
                    this.lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME").Cast<object>());

                // Adding lookups to Lookups dynamic model.
                this.LookupsRequired.ForEach(l => this.Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        /// <summary>
        /// This method will assign lookup value to the control.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            // Each call pairs a property name with a table, a lookup and a column; here, crew
            // selection is stored in the ID column of PR_PROCEDURES.
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            // The authorization choice is stored in CONSULT_EVENTID.
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "IVCODEVALUE", LookupStringDeclarations.IVPROCODE, ColumnStringDeclarations.NEMSIS3);

            // Complications use multiple selection over the COMPLICATION column, which holds a
            // delimited string rather than a single value.
            this.AddPropertyForMultipleSelection(this.Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);

            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "IVSITEVALUE", LookupStringDeclarations.IVSITE, ColumnStringDeclarations.FIELD1);
            // IV site goes to FIELD1 and IV type to FIELD3, the column that SetIVType defaults.
            this.AddPropertyForComboBox(this.Tables, TableStringDeclarations.PR_PROCEDURES, "IVTYPEVALUE", LookupStringDeclarations.IVTYPE, ColumnStringDeclarations.FIELD3);
        }

        /// <summary>
        /// The IV form has no commands of its own.
        /// </summary>
        protected override void RegisterCommands()
        {
        }

        /// <summary>
        /// The IV form has no computed properties of its own.
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Sets the IV type to the first available IV type when none is selected.
        /// </summary>
        private void SetIVType()
        {
            // Runs only when FIELD3 is empty, and takes the Value of the first IVTYPE entry; this
            // needs at least one LookupValue in that collection.
            if (string.IsNullOrEmpty(this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString()))
            {
                this.TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] =
                    (this.Lookups.GetValue<ObservableCollection<object>>(LookupStringDeclarations.IVTYPE).FirstOrDefault() as LookupValue).Value.ToSafeString();
            }
        }

        /// <summary>
        /// Get filtered complications for a particular medField.
        /// </summary>
        /// <param name="medField">Type of MedField.</param>
        /// <returns>Delimited string of complications.</returns>
        private string GetFilteredComplication(string medField)
        {
            // Resetting first keeps results from an earlier call from piling up in the shared
            // field.
            this.filterComplications = string.Empty;

            // A null table or a null medField gives an empty string.
            if (this.allComplicationsTable != null && medField != null)
            {
                foreach (DataRow dr in this.allComplicationsTable.Rows)
                {
                    // This is an exact, case-sensitive string match on MEDFIELD.
                    if (dr[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        // Every match is followed by the delimiter, so a non-empty result always
                        // ends with one; callers split it with RemoveEmptyEntries.
                        this.filterComplications = this.filterComplications + dr[ColumnStringDeclarations.COMPLICATION].ToSafeString()
                            + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return this.filterComplications;
        }

        /// <summary>
        /// Gets default value of complication defined for current agency.
        /// </summary>
        /// <returns>Default value of complication, or an empty string if none is defined.</returns>
        private string GetComplicationDefaultValue()
        {
            string defaultValue = string.Empty;

            // The flag is read from the SERVICES row registered in RegisterTables.
            object complicationDefault = this.TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            // An empty flag gives an empty default. A non-empty value is passed to
            // Convert.ToInt32, which throws on non-numeric text; only 1 yields "4500".
            if (!string.IsNullOrEmpty(complicationDefault.ToSafeString())
                && Convert.ToInt32(complicationDefault) == 1)
            {
                defaultValue = COMPVALUE.ToSafeString();
            }

            return defaultValue;
        }

        /// <summary>
        /// Code in the ViewModel to show or hide a control.
        /// </summary>
        private void ShowHideControls()
        {
            // The field is shown only when the flag is exactly "1" and IVPROCODE has more than one
            // entry. For example, "1" with two codes shows it, while "1" with one code hides it.
            // The lookup service is queried again here instead of using the collection built in
            // RegisterLookups.
            if (this.TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1"
                && this.lookupService.GetLookupFor(LookupStringDeclarations.IVPROCODE).Count() > 1)
            {
                this.IsIVCodeVisible = true;
            }
            else
            {
                this.IsIVCodeVisible = false;
            }
        }

        #endregion

        #endregion
    }
}
