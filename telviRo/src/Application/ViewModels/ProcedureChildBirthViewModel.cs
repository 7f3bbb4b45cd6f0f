/*
 * Loads the procedure, complication and fetal assessment rows for the chart's selected event,
 * binds each combo box to a lookup and the column that stores its choice, and saves the rows
 * through the vital service. The base's TablesRequired and LookupsRequired dictionaries are the
 * shared state: RegisterTables and RegisterLookups fill them, and the bindings, the visibility
 * checks and SaveProcedure read them. A listener on the action column (FIELD3) keeps the fetal
 * assessment fields in step with the chosen action. SaveProcedure writes the procedure row first,
 * then its complications, then the fetal assessment only when the action is Fetal Assessment,
 * copying PRID and EVENTID from the procedure row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Records one childbirth procedure on the open chart: a PR_PROCEDURES row (crew, action,
    /// success, attempts, fetal heart rate, contraction frequency and duration), its complications
    /// and, for a fetal assessment, a PR_FETAL_ASSESSMENT row (variability, accelerations,
    /// decelerations, contraction strength, DTR). The constructor fills tables, then lookups, then
    /// combo bindings, then visibility, because each step reads what the one before it set.
    /// </summary>
    public class ProcedureChildBirthViewModel : ProcedureBaseViewModel
    {
        /// <summary>
        /// Default complication code. GetComplicationDefaultValue writes it as text, and only when
        /// the services row's PR_COMPLICATION_DEFAULT flag is "1".
        /// </summary>
        private const int COMPVALUE = 4500;
        /// <summary>
        /// Action text stored in FIELD3 that both shows the fetal fields and allows the fetal row
        /// to be saved; the comparison is exact and case-sensitive, so it must match the stored
        /// lookup value character for character.
        /// </summary>
        private const string FetalAssessment = "Fetal Assessment";
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// Every complication row for the selected event and chart. It stays null until
        /// RegisterTables loads it, and SaveProcedure reuses it.
        /// </summary>
        private DataTable allComplicationsTable;
        /// <summary>
        /// Working buffer for GetFilteredComplication, cleared at the start of each call.
        /// </summary>
        private string filterComplications = string.Empty;
        private bool isChildBirthCodeVisible;
        private bool isFetalAssessmentVisible;

        /// <summary>
        /// Keys and values are the same names; RegisterLookups upper-cases the value to query the
        /// lookup service and the key to store the result.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string> {
            { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
            { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
            { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
            { LookupStringDeclarations.CHILDBIRTHACTION, LookupStringDeclarations.CHILDBIRTHACTION },
            { LookupStringDeclarations.CHILDBIRTHVARIABILITY, LookupStringDeclarations.CHILDBIRTHVARIABILITY },
            { LookupStringDeclarations.ACCELERATIONS, LookupStringDeclarations.ACCELERATIONS },
            { LookupStringDeclarations.DECELERATIONS, LookupStringDeclarations.DECELERATIONS },
            { LookupStringDeclarations.CHILDBIRTHUCSTRENGTH, LookupStringDeclarations.CHILDBIRTHUCSTRENGTH },
            { LookupStringDeclarations.CHILDBIRTHDTR, LookupStringDeclarations.CHILDBIRTHDTR },
            { LookupStringDeclarations.CBPROCODE, LookupStringDeclarations.CBPROCODE }
        };

        public ProcedureChildBirthViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            RegisterLookups();
            RegisterAttachedLookup();
            // Runs after the lookups are registered because the childbirth code check counts the
            // entries of the CBPROCODE lookup.
            ShowHideControls();
            // The fetal assessment fields follow the action chosen.
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], (s, e) => ShowHideFetalAssessment(), ColumnStringDeclarations.FIELD3);
        }

        /// <summary>
        /// Gets or sets whether the childbirth code box is shown; in this class it is set only by
        /// ShowHideControls, which the constructor calls.
        /// </summary>
        public bool IsChildBirthCodeVisible
        {
            get { return isChildBirthCodeVisible; }
            set
            {
                isChildBirthCodeVisible = value;
                RaisePropertyChanged("IsChildBirthCodeVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the fetal assessment fields are shown (for the Fetal Assessment
        /// action).
        /// </summary>
        public bool IsFetalAssessmentVisible
        {
            get { return isFetalAssessmentVisible; }
            set
            {
                isFetalAssessmentVisible = value;
                RaisePropertyChanged("IsFetalAssessmentVisible");
            }
        }

        /// <summary>
        /// vitalsTable must be a TableRow with EVENTID and DT, because the procedure row takes both
        /// from it before anything is saved.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // Fills the default complication only when the user left the field empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                // When PR_COMPLICATION_DEFAULT is not "1", this writes an empty string, so the
                // field stays empty.
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            // The vitals row passed in supplies the event id and time.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            // The procedure name is always the fixed Childbirth name, whatever SelectedProcedure
            // held when the row was loaded.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Childbirth;
            // The saved comment is the user's text, one space, then the generated childbirth
            // summary.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " "
                                                                                                + CommentGenerator.GetChildBirthComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], StringDeclarations.Childbirth);
            // The procedure row is saved before the complications and the fetal assessment, and
            // the fetal row copies its PRID and EVENTID from this row.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // The list comes from the complications loaded at construction. For example, "p" rows
            // with complications 12 and 15 give "12", delimiter, "15", delimiter; splitting with
            // RemoveEmptyEntries drops the trailing empty piece and leaves ["12", "15"]. With no
            // "p" rows, the array is empty.
            var filteredComplications = GetFilteredComplication("p").Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(filteredComplications, allComplicationsTable, vitalService);

            // The fetal assessment is kept only for the Fetal Assessment action, under the
            // procedure's event.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() == FetalAssessment)
            {
                // The event id comes from the vitals row through the procedure row. For any other
                // action, the fetal row is not saved here even if it was edited.
                TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];
                TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
                vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT], TableStringDeclarations.PR_FETAL_ASSESSMENT, "SQL_PR_FETAL_ASSESSMENT_ID", "SQL_PR_FETAL_ASSESSMENT_ID");
            }
        }

        /// <summary>
        /// Rolls the editable rows back to the state accepted in RegisterTables and always reports
        /// success.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            // The fetal row is rolled back even when the action never required it to be saved.
            TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT].RejectChanges();
            return true;
        }

        protected override void RegisterTables()
        {
            var prId = chartDetails.PRID;
            var eventId = chartDetails.SelectedEventId;

            // The editable row is loaded for the selected event. An event id of 0 marks a new
            // procedure and gets the current time.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Accepting here makes PRID and, for a new procedure, the current time part of the
            // baseline, so RemoveProcedure's RejectChanges keeps them.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // Settings row: GetComplicationDefaultValue reads PR_COMPLICATION_DEFAULT from it, and
            // ShowHideControls reads SHOW_PG8_V3_PROCEDURES.
            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // Uses the same "p" tag that GetFilteredComplication filters on.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // Loaded for every action, keyed only by event id, so a row is ready if the user
            // switches the action to Fetal Assessment.
            TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT] = vitalService.GetEditableFetalAssessment(eventId);
            TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_FETAL_ASSESSMENT].AcceptChanges();

            // Both arguments are the same chart values used above, so this table covers the same
            // event and chart as the editable rows.
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            var complicationValue = GetFilteredComplication("p");
            // Shows the existing "p" complications, or the configured default when there are none.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] =
                                                        string.IsNullOrEmpty(complicationValue) ? GetComplicationDefaultValue() : complicationValue;
            // Runs last so Tables exposes every row. The COMPLICATION value set after
            // AcceptChanges stays a pending change, and RemoveProcedure's RejectChanges reverts
            // it.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Keys are upper-cased, so lookups are later found by their upper-case names.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));

            // Crew and authorization lookups are added only when a procedure row was loaded.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // Crew entries for this chart, looked up by PRID.
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The blank first entry, whose value is null, lets the user leave authorization
                // unset.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> {
                                                                                                        new LookupValue { Display = "" , Value = null} });
                // Appends the authorization entries filtered by the row's PRID after the blank
                // entry.
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION,
                                                                                                        TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                // Then appends every row of TB_PRPROCEDURE_AUTH sorted by name, so the list runs:
                // blank, filtered entries, all table entries.
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
            }
            // Publishes every collected lookup, including the crew and authorization lookups when
            // they were added, so the bindings can find them by name.
            LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }

        /// <summary>
        /// Left empty: this view model adds no commands of its own.
        /// </summary>
        protected override void RegisterCommands()
        {
        }

        /// <summary>
        /// Left empty: this view model adds no extra properties.
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            // The choice made here is written to FIELD3, the column the constructor's listener
            // watches to show or hide the fetal assessment fields.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "ACTIONVALUE", LookupStringDeclarations.CHILDBIRTHACTION, ColumnStringDeclarations.FIELD3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            // The authorization choice is stored in the CONSULT_EVENTID column, and the childbirth
            // code in NEMSIS3.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CHILDBIRTHCODEVALUE", LookupStringDeclarations.CBPROCODE, ColumnStringDeclarations.NEMSIS3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_FETAL_ASSESSMENT, "VARIABILITYVALUE", LookupStringDeclarations.CHILDBIRTHVARIABILITY, ColumnStringDeclarations.VARIABILITY);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_FETAL_ASSESSMENT, "ACCELERATIONSVALUE", LookupStringDeclarations.ACCELERATIONS, ColumnStringDeclarations.ACCELERATIONS);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_FETAL_ASSESSMENT, "DECELERATIONSVALUE", LookupStringDeclarations.DECELERATIONS, ColumnStringDeclarations.DECELERATIONS);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_FETAL_ASSESSMENT, "STRENGTHVALUE", LookupStringDeclarations.CHILDBIRTHUCSTRENGTH, ColumnStringDeclarations.STRENGTH);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_FETAL_ASSESSMENT, "DTRVALUE", LookupStringDeclarations.CHILDBIRTHDTR, ColumnStringDeclarations.DTR);
            // Complications are a multiple selection held in the single COMPLICATION column of the
            // complications row.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
        }

        /// <summary>
        /// Joins the COMPLICATION values of rows whose MEDFIELD equals medField, each followed by
        /// the delimiter.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            // Cleared first so an earlier call's result is never carried into this one.
            filterComplications = string.Empty;
            // A null table or medField returns an empty string, which makes RegisterTables fall
            // back to the configured default.
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow complication in allComplicationsTable.Rows)
                {
                    if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        // Each value is followed by the delimiter, including the last one, which
                        // is why SaveProcedure splits with RemoveEmptyEntries.
                        filterComplications += complication[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        private void ShowHideControls()
        {
            // The childbirth code box shows only when the services flag is "1" and the code
            // lookup has more than one entry.
            IsChildBirthCodeVisible = TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1"
                && LookupsRequired[LookupStringDeclarations.CBPROCODE.ToUpper()].Count > 1;
            // Sets the fetal visibility once at construction; after that, the FIELD3 listener
            // keeps it current.
            ShowHideFetalAssessment();
        }

        private void ShowHideFetalAssessment()
        {
            // An empty, null or differently spelled action gives false, which hides the fetal
            // fields.
            IsFetalAssessmentVisible = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() == FetalAssessment;
        }

        /// <summary>
        /// Returns COMPVALUE as text when the services row turns on PR_COMPLICATION_DEFAULT, and an
        /// empty string otherwise.
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            // A missing flag, or any value other than "1", leads to an empty result.
            var compDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            // For example, a flag of 1 returns "4500", and a flag of 0 returns "".
            return compDefault.ToSafeString() == "1" ? COMPVALUE.ToSafeString() : string.Empty;
        }
    }
}
