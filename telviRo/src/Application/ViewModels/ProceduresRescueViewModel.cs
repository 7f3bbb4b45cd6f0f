/*
 * Backs the rescue procedure screen: it loads one editable procedure row and one complications row
 * for the selected chart event, exposes them and their lookup lists as bindable properties, and
 * writes them back on save. The constructor fixes the order: tables first, then lookups, then the
 * combo box and multi-select bindings, then the rescue code visibility flag. The multi-select
 * columns are held with ';' separators while editing and turned back to ',' just before saving.
 * Complications are handled only for rows whose MEDFIELD is "p". Rows, columns and lookups are
 * reached through the TablesRequired, LookupsRequired, Tables and Lookups collections of the base
 * view model.
 */
using telviRo.Data.Repositories;
using telviRo.Application.Services.Interfaces;
using telviRo.Framework.Dynamic.Models;
using telviRo.Domain;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections.ObjectModel;

namespace telviRo.Application.ViewModels
{
    public class ProceduresRescueViewModel : ProcedureBaseViewModel
    {
        #region -  Variables  -
        /// <summary>
        /// Used as the default complication value, as the text "4500", only when the services row
        /// has PR_COMPLICATION_DEFAULT equal to 1.
        /// </summary>
        private const int COMPVALUE = 4500;
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Every complication row for the selected event and PRID, loaded once in RegisterTables;
        /// it is filtered by MEDFIELD and also handed to SaveComplicationsDetails on save.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Scratch buffer that GetFilteredComplication clears on each call, so nothing is carried
        /// from one call to the next.
        /// </summary>
        private string filterComplications = string.Empty;
        private bool isRescueCodeVisible;

        // The dictionary below plays an important role. Add any new lookup that needs to be displayed in the screen.
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
            {
                {LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS},
                {LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE},
                {LookupStringDeclarations.RESCUETYPES, LookupStringDeclarations.RESCUETYPES},
                {LookupStringDeclarations.HYDRAULICS, LookupStringDeclarations.HYDRAULICS},
                {LookupStringDeclarations.RESCUETOOLS, LookupStringDeclarations.RESCUETOOLS},
                {LookupStringDeclarations.RESCUEREHABS, LookupStringDeclarations.RESCUEREHABS},
                {LookupStringDeclarations.RESCUEACTIVATIONS, LookupStringDeclarations.RESCUEACTIVATIONS},
                {LookupStringDeclarations.RESCUEPROCODE, LookupStringDeclarations.RESCUEPROCODE}
            };
        #endregion

        #region - Constructors -
        /// <summary>
        /// Each step depends on the one before: RegisterLookups checks the procedure row and reads
        /// its PRID, and ShowHideControls reads the services row, so both need RegisterTables to
        /// have run first.
        /// </summary>
        public ProceduresRescueViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;

            RegisterTables();
            RegisterLookups();
            // Binds the combo box and multi-select properties to lookups that RegisterLookups has
            // just published.
            RegisterAttachedLookup();
            ShowHideControls();
        }
        #endregion

        #region - Properties -
        public bool IsRescueCodeVisible
        {
            get
            {
                return this.isRescueCodeVisible;
            }

            set
            {
                this.isRescueCodeVisible = value;
                // Raises the change notification so a bound control shows or hides the rescue code
                // field when the value changes.
                RaisePropertyChanged("IsRescueCodeVisible");
            }
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// The vitals argument is cast to TableRow; the procedure row takes EVENTID and DT from it,
        /// so the saved procedure belongs to the same event and time as those vitals.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // When no complication was chosen, the configured default is used, which is itself
            // empty unless the services flag is set.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            // PROCEDURE, S and U are fixed values on every save, whatever the row held before.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Rescue;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 1;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = 1;
            // Reverses ConvertToMultiSelect: an edited value such as "A;B" is saved as "A,B".
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString().Replace(';', ',');
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1].ToSafeString().Replace(';', ',');
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2].ToSafeString().Replace(';', ',');
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4].ToSafeString().Replace(';', ',');
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString().Replace(';', ',');
            // COMMENTS is the user comments, one space, then the text CommentGenerator builds from
            // the procedure and complication rows; empty user comments leave a leading space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " + CommentGenerator.GetRescueComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS]);
            this.vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // The complication list comes from allComplicationsTable as loaded at construction,
            // not from the edited complications row; RemoveEmptyEntries drops the empty piece
            // after the trailing delimiter.
            string[] complications = this.GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(complications, this.allComplicationsTable, this.vitalService);
        }

        /// <summary>
        /// RejectChanges returns both rows to their last accepted state, dropping every edit made
        /// on the screen; the result is true in every case.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }
        #endregion

        #region - Methods -
        /// <summary>
        /// Loads the rows the screen edits. AcceptChanges marks a baseline, so values set before it
        /// survive RemoveProcedure and values set after it are undone.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal pRId = this.chartDetails.PRID;
            decimal eventId = this.chartDetails.SelectedEventId;

            // This first services row is replaced further down by vitalService.Services.
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object> { });
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventId, this.chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = pRId;

            // An event id of 0 is taken as a new procedure, whose date and time start at the
            // current time.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }

            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            string tableName = TableStringDeclarations.PR_PROCEDURES;
            // Set after AcceptChanges, so the ';' form is a pending change and RemoveProcedure
            // puts the ',' form back.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3] = this.ConvertToMultiSelect(tableName, ColumnStringDeclarations.FIELD3);
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD1] = this.ConvertToMultiSelect(tableName, ColumnStringDeclarations.FIELD1);
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD2] = this.ConvertToMultiSelect(tableName, ColumnStringDeclarations.FIELD2);
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = this.ConvertToMultiSelect(tableName, ColumnStringDeclarations.FIELD4);
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = this.ConvertToMultiSelect(tableName, ColumnStringDeclarations.FIELD5);

            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // Only complications of MEDFIELD "p" are edited here, matching the filter that
            // SaveProcedure uses.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, pRId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = pRId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            string complicationValue = this.GetFilteredComplication("p");
            // The stored complications are used if present, otherwise the default; e.g. with no
            // "p" rows and the flag at 1 this becomes "4500".
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(complicationValue) ? this.GetComplicationDefaultValue() : complicationValue;

            // Each loaded row is exposed through Tables under its table name, for binding and for
            // RegisterAttachedLookup.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Each entry of lookupsRequired is fetched by its value and stored under its key, both
            // upper-cased.
            lookupsRequired.ForEach(l =>
                LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper())))
                );

            // The crew and authorization lists depend on the procedure row, and every lookup is
            // published to Lookups only inside this block.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list starts with a blank entry whose value is null, so a
                // selection can be cleared, then adds the lookups filtered by PRID and the rows of
                // TB_PRPROCEDURE_AUTH sorted by NAME.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { new LookupValue() { Display = "", Value = null } });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(this.lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        protected override void RegisterCommands()
        {
        }

        protected override void RegisterProperties()
        {
        }

        protected override void RegisterAttachedLookup()
        {
            // Combo boxes bind one column to one lookup entry, e.g. CREWIDVALUE selects an ID from
            // the CREWID lookup.
            AddPropertyForComboBox(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "CREWIDVALUE",
            LookupStringDeclarations.CREWID,
            ColumnStringDeclarations.ID);

            AddPropertyForComboBox(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESPONSEVALUE",
            LookupStringDeclarations.RESPONSE,
            ColumnStringDeclarations.RESPONSE);

            // The selected authorization is stored in the CONSULT_EVENTID column.
            AddPropertyForComboBox(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "AUTHORIZATIONVALUE",
            LookupStringDeclarations.AUTHORIZATION,
            ColumnStringDeclarations.CONSULT_EVENTID);

            AddPropertyForComboBox(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESCUECODEVALUE",
            LookupStringDeclarations.RESCUEPROCODE,
            ColumnStringDeclarations.NEMSIS3);


            // Multi-select properties hold several values in one column; this one writes the
            // chosen complications to the complications row.
            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROC_COMPLICATIONS,
            "COMPLICATIONSVALUE",
            LookupStringDeclarations.COMPLICATIONS,
            ColumnStringDeclarations.COMPLICATION);

            // FIELD1 to FIELD5 are the columns converted to ';' form in RegisterTables and back to
            // ',' in SaveProcedure.
            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESCUETYPESVALUE",
            LookupStringDeclarations.RESCUETYPES,
            ColumnStringDeclarations.FIELD3);

            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "HYDRAULICSVALUE",
            LookupStringDeclarations.HYDRAULICS,
            ColumnStringDeclarations.FIELD1);

            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESCUETOOLSVALUE",
            LookupStringDeclarations.RESCUETOOLS,
            ColumnStringDeclarations.FIELD2);

            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESCUEREHABSVALUE",
            LookupStringDeclarations.RESCUEREHABS,
            ColumnStringDeclarations.FIELD4);

            AddPropertyForMultipleSelection(
            Tables,
            TableStringDeclarations.PR_PROCEDURES,
            "RESCUEACTIVATIONSVALUE",
            LookupStringDeclarations.RESCUEACTIVATIONS,
            ColumnStringDeclarations.FIELD5);
        }

        /// <summary>
        /// Reads the column as a string and swaps each ',' for ';', e.g. "A,B" becomes "A;B".
        /// </summary>
        private string ConvertToMultiSelect(string tableName, string columnName)
        {
            return TablesRequired[tableName][columnName].ToSafeString().Replace(',', ';');
        }

        /// <summary>
        /// Joins the COMPLICATION value of each row whose MEDFIELD equals medField, with the
        /// delimiter after each; two rows "X" and "Y" give X, delimiter, Y, delimiter. It returns
        /// an empty string when the table or medField is null or no row matches.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = string.Empty;

            if (this.allComplicationsTable != null && medField != null)
            {
                foreach (DataRow complications in this.allComplicationsTable.Rows)
                {
                    if (complications[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications += complications[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }

            return filterComplications;
        }

        /// <summary>
        /// Returns "4500" when PR_COMPLICATION_DEFAULT reads as 1; an empty value, or "0", gives an
        /// empty string.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string defaultComplicationValue = string.Empty;
            object complicationDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            bool setDefaultComplication = (string.IsNullOrEmpty(complicationDefault.ToSafeString()) ? false : Convert.ToInt32(complicationDefault) == 1) ? true : false;

            if (setDefaultComplication)
            {
                defaultComplicationValue = COMPVALUE.ToSafeString();
            }

            return defaultComplicationValue;
        }

        /// <summary>
        /// The rescue code field shows only when SHOW_PG8_V3_PROCEDURES is "1" and the
        /// RESCUEPROCODE lookup has more than one entry; a single entry hides it. The lookup is
        /// fetched again here rather than read from LookupsRequired.
        /// </summary>
        private void ShowHideControls()
        {
            bool showRescueCode = (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1")
                                  && lookupService.GetLookupFor(LookupStringDeclarations.RESCUEPROCODE).Count() > 1;

            if (showRescueCode)
            {
                IsRescueCodeVisible = true;
            }
            else
            {
                IsRescueCodeVisible = false;
            }
        }
        #endregion
    }
}
