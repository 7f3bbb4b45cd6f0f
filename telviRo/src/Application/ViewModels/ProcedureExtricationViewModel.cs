/*
 * Edit model for an extrication procedure entry. The constructor loads editable rows for the
 * procedure, its complications and the service settings, builds lookups from them, then binds
 * combo boxes and a multi-select to those rows; each step needs the one before. SaveProcedure
 * links the procedure row to the vitals row it is given, builds its comment, saves it through the
 * vital service and passes on the complications, while RemoveProcedure discards the edits instead.
 * Complications travel as one delimiter-joined string taken from rows whose MEDFIELD is "p".
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace telviRo.Application.ViewModels {
    public class ProcedureExtricationViewModel : ProcedureBaseViewModel {
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// All complication rows for the selected event and PRID, loaded once in RegisterTables and
        /// read by GetFilteredComplication.
        /// </summary>
        private DataTable allComplicationsTable;

        /// <summary>
        /// Scratch value that each GetFilteredComplication call clears and rebuilds.
        /// </summary>
        private string filterComplications = string.Empty;
        /// <summary>
        /// Written into the complication column as the string "4500" when the service setting
        /// PR_COMPLICATION_DEFAULT is 1.
        /// </summary>
        private const int COMPVALUE = 4500; 
        private bool isExtricationCodeVisible;

        /// <summary>
        /// Keys and values are the same names; RegisterLookups upper-cases both, using the key as
        /// the stored name and the value to query the lookup service.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string> { 
            { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS},
            { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE},
            { LookupStringDeclarations.EXTRICTIONPROCODE, LookupStringDeclarations.EXTRICTIONPROCODE}
        };

        /// <summary>
        /// The calls run in dependency order: lookups need the procedure row from RegisterTables,
        /// attached lookups need both tables and lookups, and ShowHideControls reads the services
        /// row.
        /// </summary>
        public ProcedureExtricationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails) {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            RegisterLookups();
            RegisterAttachedLookup();
            ShowHideControls();
        }

        public bool IsExtricationCodeVisible {
            get { return isExtricationCodeVisible; }
            set {
                isExtricationCodeVisible = value;
                RaisePropertyChanged("IsExtricationCodeVisible");
            }
        }

        /// <summary>
        /// Expects vitalsTable to be the TableRow of the vitals entry this procedure belongs to,
        /// whose EVENTID and DT are copied so the procedure saves with the same event and time.
        /// </summary>
        public override void SaveProcedure(object vitalsTable) {
            // A blank complication gets the default first, so with PR_COMPLICATION_DEFAULT at 1 an
            // empty selection saves as 4500, and otherwise it stays empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString())) {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Extrication;
            // User comments come first, then a space, then the generated text, so an empty user
            // comment still leaves a leading space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " "
                                                                                                + CommentGenerator.GetExtricationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS], StringDeclarations.Extrication);
            // The ID column name is passed for both of the last two parameters of SaveVitals.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);
            // Splitting drops the empty piece after the trailing delimiter, so a joined value of
            // A, B and a final delimiter yields just A and B; the list is rebuilt from
            // allComplicationsTable as loaded in RegisterTables.
            var filteredComplications = GetFilteredComplication("p").Split(new[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(filteredComplications, allComplicationsTable, vitalService);
        }

        /// <summary>
        /// Rolls both rows back to the state accepted in RegisterTables and always reports success.
        /// </summary>
        public override bool RemoveProcedure() {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            return true;
        }

        protected override void RegisterTables() {
            var prId = chartDetails.PRID;
            var eventId = chartDetails.SelectedEventId;

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());
            // Loads the procedure row for the selected event and procedure; with eventId 0 it is
            // treated as new and stamped with the current time.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            if (eventId == 0) {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            // Accepting here makes the loaded values, with PRID and time, the baseline that
            // RemoveProcedure's RejectChanges returns to.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            // Complications are loaded for the same event and PRID, limited to the "p" field like
            // every complication lookup in this class.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            var complicationValue = GetFilteredComplication("p");
            // Fills the multi-select column with the joined "p" complications, or with the default
            // when there are none: no matching rows and PR_COMPLICATION_DEFAULT of 1 give "4500",
            // otherwise an empty string.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] =
                                                        string.IsNullOrEmpty(complicationValue) ? GetComplicationDefaultValue() : complicationValue;
            // Every registered row, the services row included, becomes a property on Tables that
            // the view can bind to.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups() {
            // Each lookup is fetched and stored under its upper-cased name.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));
            
            // Crew and authorization lookups are added only when the procedure row loaded.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null) {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list opens with a blank entry whose Value is null, so the
                // combo box can show no choice. Entries filtered by the procedure's PRID follow,
                // then every row of TB_PRPROCEDURE_AUTH sorted by name.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object> { 
                                                                                                        new LookupValue { Display = "" , Value = null} });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION,
                                                                                                        TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));            
            }
            // Runs after the conditional adds, so crew and authorization are exposed together with
            // the fixed lookups.
            LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }
        
        /// <summary>
        /// This procedure has no commands or extra properties to register.
        /// </summary>
        protected override void RegisterCommands() {
        }

        protected override void RegisterProperties() {
        }

        /// <summary>
        /// Binds each named property to a lookup and to the procedure column it sets; for example
        /// EXTRICATIONCODEVALUE picks from the extrication code lookup into NEMSIS3, and
        /// complications use a multi-selection over the COMPLICATION column of the complications
        /// row.
        /// </summary>
        protected override void RegisterAttachedLookup() {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "EXTRICATIONCODEVALUE", LookupStringDeclarations.EXTRICTIONPROCODE, ColumnStringDeclarations.NEMSIS3);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
        }

        /// <summary>
        /// Joins the COMPLICATION value of every row whose MEDFIELD equals medField, each followed
        /// by the delimiter, so matches A and B give A, delimiter, B, delimiter; a null table or
        /// null medField gives an empty string.
        /// </summary>
        private string GetFilteredComplication(string medField) {
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null) {
                foreach (DataRow complication in allComplicationsTable.Rows) {
                    if (complication[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField) {
                        filterComplications += complication[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }                
                }
            }   
            return filterComplications;
        }

        private void ShowHideControls() {
            // The extrication code picker shows only when SHOW_PG8_V3_PROCEDURES is "1" and the
            // lookup has more than one entry; this queries the lookup service again instead of
            // reading the stored lookup.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" 
                && lookupService.GetLookupFor(LookupStringDeclarations.EXTRICTIONPROCODE).Count() > 1) {
                IsExtricationCodeVisible = true;
            } else {
                IsExtricationCodeVisible = false;
            }
        }

        /// <summary>
        /// Returns "4500" only when PR_COMPLICATION_DEFAULT converts to 1; null or empty counts as
        /// 0, any other number gives an empty string, and a non-numeric value makes Convert.ToInt32
        /// throw.
        /// </summary>
        private string GetComplicationDefaultValue() {
            var returnValue = string.Empty;

            var compDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            if ((string.IsNullOrEmpty(compDefault.ToSafeString()) ? 0 : Convert.ToInt32(compDefault) == 1 ? 1 : 0) == 1) {
                returnValue = COMPVALUE.ToSafeString();
            }
            return returnValue;
        }
    }
}
