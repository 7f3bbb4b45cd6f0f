/*
 * Loads, edits and saves the intubation record for the chart's selected event. The constructor
 * runs a fixed chain: RegisterTables fetches the editable rows and the "all" tables from the vital
 * service and turns multi-select child records into delimiter-joined strings; RegisterLookups
 * builds the option lists; RegisterProperties and RegisterAttachedLookup bind visibility flags and
 * selections to columns; ShowHideControls and AddEventListener then react to the loaded data.
 * SaveProcedure stamps the procedure with the vitals row's event and time, saves the decision
 * rows, builds the comments text and saves the procedure and intubation rows. It then compares
 * each multi-select string against the records loaded at start to delete or insert child rows. The
 * "all" tables and filter strings carry the loaded state from registration through to the save.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Works through TablesRequired, Tables, LookupsRequired, Lookups and Properties, which are not
    /// declared here and so come from ProcedureBaseViewModel.
    /// </summary>
    public class ProcedureIntubationViewModel : ProcedureBaseViewModel
    {
        private ILookupService lookupService;
        private IVitalService vitalService;
        /// <summary>
        /// Supplies PRID, SelectedEventId and SelectedProcedure, which key every fetch in
        /// RegisterTables and every child-row save.
        /// </summary>
        private ChartDetails chartDetails;

        //We need the Vitals Table to get the correct eventid and dt
        //We also need the Pr_Procecures table
        private DataTable allComplicationsTable;
        /// <summary>
        /// Every complication record for the event and PR, loaded once in RegisterTables;
        /// GetFilteredProcComplication keeps only rows whose MEDFIELD matches, and SaveProcedure
        /// reuses that result as the set that existed before the edit.
        /// </summary>
        private DataTable allProcComplicationsTable;
        /// <summary>
        /// Indication records as loaded; their IDs fill the indicator row's ID column and later
        /// serve as the old set when SaveIndicationDetails compares selections.
        /// </summary>
        private DataTable allIndicationsTable;
        /// <summary>
        /// Reason-fail records as loaded; read at start to prefill the selection and at save as the
        /// old set for SaveReasonFailDetails.
        /// </summary>
        private DataTable allReasonsTable;
        private bool isIndicationsVisible;
        private bool isIntubationCodeVisible;
        /// <summary>
        /// Written as text into the COMPLICATION column by GetProcComplicationDefaultValue when the
        /// services flag asks for a default.
        /// </summary>
        private const int COMPVALUE = 4500;
        /// <summary>
        /// Shared by GetFilteredProcComplication and GetFilteredComplication; each resets it before
        /// building, so it only ever holds the result of the latest call.
        /// </summary>
        private string filterComplications = string.Empty;
        private string filterIndications = string.Empty;
        private string filterReasonFail = string.Empty;

        /// <summary>
        /// Keys and values are the same lookup names; RegisterLookups upper-cases both, using the
        /// key as the list name and the value as the lookup to fetch.
        /// </summary>
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
             {LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS },
             {LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL},
             {LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION, LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION},
             {LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE },
             {LookupStringDeclarations.SECUREDVIA, LookupStringDeclarations.SECUREDVIA},
             {LookupStringDeclarations.CUFFFILLQTY, LookupStringDeclarations.CUFFFILLQTY},
             {LookupStringDeclarations.STYLET, LookupStringDeclarations.STYLET},
             {LookupStringDeclarations.VERIFICATION, LookupStringDeclarations.VERIFICATION},
             {LookupStringDeclarations.LARYGNGOSCOPBLADE, LookupStringDeclarations.LARYGNGOSCOPBLADE},
             {LookupStringDeclarations.INTUBATIONMETHOD, LookupStringDeclarations.INTUBATIONMETHOD},
             {LookupStringDeclarations.INDICATION, LookupStringDeclarations.INDICATION},
             {LookupStringDeclarations.INTUBATIONPROCODE, LookupStringDeclarations.INTUBATIONPROCODE},
             {LookupStringDeclarations.REASONFAIL, LookupStringDeclarations.REASONFAIL}
        };

        /// <summary>
        /// The order matters: RegisterLookups reads PRID from the procedures row that
        /// RegisterTables sets, RegisterAttachedLookup binds tables to lookups so both must exist,
        /// and ShowHideControls and AddEventListener read rows that RegisterTables loaded.
        /// </summary>
        public ProcedureIntubationViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            RegisterTables();
            RegisterLookups();
            RegisterProperties();
            RegisterAttachedLookup();
            ShowHideControls();
            AddEventListener();
        }

        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged, so bound
        /// controls refresh after ShowHideControls runs.
        /// </summary>
        public bool IsIntubationCodeVisible
        {
            get { return this.isIntubationCodeVisible; }
            set
            {
                this.isIntubationCodeVisible = value;
                this.RaisePropertyChanged("IsIntubationCodeVisible");
            }
        }

        /// <summary>
        /// Expects a TableRow holding the vitals event; the save order is procedure row, risk-state
        /// complications, airway complications, intubation row, indications, then reason fails.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // These ids match the ID values that SaveDecisionToManage and SaveAbandoned write, so
            // the re-read below returns those two rows.
            const int Decision = 1;
            const int Abandon = 2;

            //Save the procedure - should save the MDI_PrVITALS table that is passed,the pr_procedure table and the riskState table going forward.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;


            // Links the procedure to the vitals event; if the argument is not a TableRow the cast
            // yields null and this indexing cannot succeed.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            // Overwrites the DT that RegisterTables set to the current time for a new event, so
            // the saved time is the vitals time.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            // Fixes the procedure type regardless of what the loaded row held.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Intubation;

            // Both decision rows are written before being re-read so the comment generator gets
            // them as fresh rows.
            SaveDecisionToManage();
            SaveAbandoned();

            // Taken from the chart details, not from the vitals row, so the decision lookups use
            // the chart's selected event.
            decimal eventId = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION_TO_MANAGE] = vitalService.GetDecisionToManage(eventId, Decision, chartDetails.PRID);
            TablesRequired[TableStringDeclarations.PR_PROC_ABANDON] = vitalService.GetDecisionToManage(eventId, Abandon, chartDetails.PRID);

            //LITECANE-896 Comments should replace ';' with ','
            string field4 = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4].ToSafeString();
            // FIELD4 is held with ';' for the verification multi-select (see ConvertToMultiSelect)
            // and goes back to ',' for storage, for example "2;5" becomes "2,5".
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = field4.Replace(';', ',');
            // Comments become the user's text, a space, then the generated summary; with no user
            // text the value starts with that space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()
                                                                                                + " " + CommentGenerator.GetIntubationComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES]
                                                                                                                                            , TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION]
                                                                                                                                            , TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY]
                                                                                                                                            , TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]
                                                                                                                                            , TablesRequired[TableStringDeclarations.PR_PROC_DECISION_TO_MANAGE]
                                                                                                                                            , TablesRequired[TableStringDeclarations.PR_PROC_ABANDON]);
            //Logic to save the comments .
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            //SAVE RISK STATES
            string[] procComplications = GetFilteredProcComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // The first argument is the "p" set as loaded at start, which is compared against the
            // current COMPLICATION selection inside the base helper.
            SaveComplicationsDetails(procComplications, allProcComplicationsTable, vitalService);

            //Save Complications
            string[] complications = GetFilteredComplication().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // Passes the airway complication IDs as loaded so the helper can tell which selections
            // were added or removed.
            SaveAirwayIntubationComplicationsDetails(complications, allComplicationsTable, vitalService);
            //Save Intubation

            //No pdef logic needed for intubation
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
            // EVENTID is copied from the procedure row, which by now carries the vitals event, so
            // the intubation row follows the same event.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION], TableStringDeclarations.PR_PROC_INTUBATION, ColumnStringDeclarations.SQL_PR_PROC_INTUBATION_ID);

            //Handling of indications multiselect - not available in V2 (as column), but still save the old records
            string[] indications = GetFilteredIndications().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // The old set comes from allIndicationsTable as loaded, not from the edited ID column.
            SaveIndicationDetails(indications, allIndicationsTable, vitalService);

            //Handling of reason fails
            string[] reasonFails = GetFilteredReasonFails().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            //Is this success a yes?
            if (!string.IsNullOrEmpty(Convert.ToString(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S])) &&
                Convert.ToInt32(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S]) == 1)
            {
                // A successful result (S equal to 1) clears the reason-fail selection, so
                // SaveReasonFailDetails sees an empty new list and deletes every loaded reason row
                // without inserting any.
                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = string.Empty;
            }
            SaveReasonFailDetails(reasonFails, allReasonsTable, vitalService);

        }
        /// <summary>
        /// Rolls back only the procedures, airway-complication and intubation rows; the indicator,
        /// reason-fail, complication and decision rows keep their edits, and the result is always
        /// true.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION].RejectChanges();
            return true;
        }

        /// <summary>
        /// Each row is fetched, given its keys, then AcceptChanges is called so those keys belong
        /// to the baseline rather than to the pending edits.
        /// </summary>
        protected override void RegisterTables()
        {
            decimal prId = this.chartDetails.PRID;
            decimal eventId = this.chartDetails.SelectedEventId;

            //Get procedures tables based on SelectedEvent Id and Selected Procedure
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = this.vitalService.GetEditableProcedures(eventId, this.chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;

            // Event id 0 marks a new event, so the time defaults to now until SaveProcedure
            // replaces it with the vitals DT.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            //Get relevnt controls to show/hide -> Data Point
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS] = this.vitalService.DataPoints;
            // The data-point row drives the visibility checks in IsReasonFailVisible,
            // IsIndicationsVisible and RegisterProperties.
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            //Get services table
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            // The services row supplies PR_COMPLICATION_DEFAULT and SHOW_PG8_V3_PROCEDURES.
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            //Pdef of complicatinos
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();
            // Loaded after the editable row so that GetFilteredProcComplication on the next line
            // has data to read.
            allProcComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            string complcationValue = GetFilteredProcComplication("p");
            // With no "p" rows loaded the default applies: a services flag of 1 gives "4500",
            // anything else gives an empty selection.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(complcationValue) ? GetProcComplicationDefaultValue() : complcationValue;

            // Get the corresponding ermsPR_PROC_COMPLICATIONS_AIRWAY table instead of getting all the complications available
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY] = this.vitalService.GetEditableAirwayIntubationComplications(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY].AcceptChanges();
            allComplicationsTable = vitalService.GetAirwayIntubationComplications(chartDetails.SelectedEventId, chartDetails.PRID);
            // The ID column holds every loaded ID joined with the delimiter, for example rows 3
            // and 7 give "3", delimiter, "7", delimiter, each entry ending in the delimiter.
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY][ColumnStringDeclarations.ID] = GetFilteredComplication();

            // Get the ermsPR_PROC_INTUBATION table
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION] = this.vitalService.GetEditableIntubation(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION][ColumnStringDeclarations.PRID] = prId;
            // EVENTID is set here and again at save, because at save the event comes from the
            // procedure row.
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION][ColumnStringDeclarations.EVENTID] = eventId;
            TablesRequired[TableStringDeclarations.PR_PROC_INTUBATION].AcceptChanges();

            // Get the ermsPR_PROC_AIRWAY_INDICATOR table based on SelectedEvent Id and Selected Procedure
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR] = this.vitalService.GetEditableIndications(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.EVENTID] = eventId;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR].AcceptChanges();
            allIndicationsTable = vitalService.GetIndications(chartDetails.SelectedEventId, chartDetails.PRID);
            // Prefills the indication multi-select with every loaded indication ID.
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.ID] = GetFilteredIndications();

            // Get the ermsPR_PROC_AIRWAY_FAIL table based on SelectedEvent Id and Selected Procedure
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL] = vitalService.GetEditableReasonFails(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.EVENTID] = eventId;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL].AcceptChanges();
            allReasonsTable = vitalService.GetReasonFails(chartDetails.SelectedEventId, chartDetails.PRID);
            // Prefills the reason-fail multi-select; ONSUCCESSFULLCHANGED or a successful result
            // at save can clear it.
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = GetFilteredReasonFails();

            // Decisions to Mange &  Abandon
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION] = this.vitalService.GetEditableDECToManage(eventId, prId);
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD] = this.vitalService.GetEditableAbaondoned(eventId, prId);
            // The ',' to ';' conversion of FIELD4 only happens for an Intubation procedure;
            // SaveProcedure always converts back.
            if (chartDetails.SelectedProcedure.ToSafeString() == StringDeclarations.Intubation)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD4] = ConvertToMultiSelect(TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.FIELD4);
            }
            // Runs after every row is loaded so that each one is published to Tables, which the
            // save helpers null-check.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        /// <summary>
        /// Removing before adding leaves a single handler on the S column even if this is called
        /// again.
        /// </summary>
        private void AddEventListener()
        {
            RemoveWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], ONSUCCESSFULLCHANGED, ColumnStringDeclarations.S);
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], ONSUCCESSFULLCHANGED, ColumnStringDeclarations.S);
        }

        /// <summary>
        /// Runs when S changes; hiding the reason-fail section also clears its selection and
        /// notifies the REASONFAILVALUE binding so the checked items disappear, and the visibility
        /// property is re-raised in both cases.
        /// </summary>
        private void ONSUCCESSFULLCHANGED(object sender, PropertyChangedEventArgs e)
        {
            if (!IsReasonFailVisible())
            {
                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = string.Empty;
                Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PROC_AIRWAY_FAIL).RaisePropertyChangedEvent("REASONFAILVALUE");
            }
            this.Properties.RaisePropertyChangedEvent("IsReasonFailVisible");
        }

        /// <summary>
        /// Appends COMPLICATION plus delimiter for each row whose MEDFIELD equals medField; for
        /// rows (p,12), (x,5), (p,30) and "p" the result is "12", delimiter, "30", delimiter. A
        /// null table or medField gives "".
        /// </summary>
        private string GetFilteredProcComplication(string medField)
        {
            filterComplications = string.Empty;
            if (allProcComplicationsTable != null && medField != null)
            {
                foreach (DataRow row in allProcComplicationsTable.Rows)
                {
                    if (row[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                        filterComplications += row[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// An empty flag gives "", a flag of 1 gives COMPVALUE as text, and any other number gives
        /// "".
        /// </summary>
        private string GetProcComplicationDefaultValue()
        {
            string compDefaultValue = string.Empty;
            object compValue = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            if (!string.IsNullOrEmpty(compValue.ToSafeString()) && Convert.ToInt32(compValue) == 1)
            {
                compDefaultValue = COMPVALUE.ToSafeString();
            }
            return compDefaultValue;
        }
        /// <summary>
        /// Unlike the complications filter there is no MEDFIELD check; every loaded row's ID is
        /// appended with a trailing delimiter.
        /// </summary>
        private string GetFilteredIndications()
        {
            filterIndications = string.Empty;
            if (allIndicationsTable != null)
            {
                foreach (DataRow row in allIndicationsTable.Rows)
                {
                    filterIndications += row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterIndications;
        }

        /// <summary>
        /// Joins every loaded reason ID with a trailing delimiter; a null table gives "".
        /// </summary>
        private string GetFilteredReasonFails()
        {
            filterReasonFail = string.Empty;
            if (allReasonsTable != null)
            {
                foreach (DataRow row in allReasonsTable.Rows)
                {
                    filterReasonFail += row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterReasonFail;
        }

        /// <summary>
        /// Each entry is fetched by its upper-cased name and stored under its upper-cased key as an
        /// observable list.
        /// </summary>
        protected override void RegisterLookups()
        {
            this.lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new System.Collections.ObjectModel.ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));

            // This check also covers the final publish, so without a procedures row no lookups,
            // not even those loaded above, reach Lookups.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list starts with a blank entry, then adds entries filtered by
                // the row's PRID, then every TB_PRPROCEDURE_AUTH name in name order.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new System.Collections.ObjectModel.ObservableCollection<object>
                    {
                        new LookupValue { Display = "", Value = null }
                    });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));
                //Intubation fields
                LookupsRequired.Add("MALLAMPATI", new System.Collections.ObjectModel.ObservableCollection<object>
                {
                    new LookupValue{Display ="", Value =null},
                    new LookupValue { Display = "Class I", Value = 1 },
                    new LookupValue { Display = "Class II", Value = 2 },
                    new LookupValue { Display = "Class III", Value = 3 },
                    new LookupValue { Display = "Class IV", Value = 4 },
                });
                // Keyed "LARYNGOGRADE" to match the LARYNGOSCOPICVALUE binding in
                // RegisterAttachedLookup.
                LookupsRequired.Add("LARYNGOGRADE", new System.Collections.ObjectModel.ObservableCollection<object>
                {
                    new LookupValue{Display ="", Value =null},
                    new LookupValue { Display = "Grade I", Value = 1 },
                    new LookupValue { Display = "Grade II", Value = 2 },
                    new LookupValue { Display = "Grade III", Value = 3 },
                    new LookupValue { Display = "Grade IV", Value = 4 },
                });

                // Runs last so the built-in lists above are published along with the fetched ones.
                LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
            }
        }

        protected override void RegisterCommands() { }

        /// <summary>
        /// True only when S is set to 0 and DP_AIRWAY_FAILURE is 1; for example S "0" with the flag
        /// 1 gives true, while an empty S or S "1" gives false.
        /// </summary>
        private bool IsReasonFailVisible()
        {
            bool res = false;
            //Is the success value empty?
            if (!string.IsNullOrEmpty(Convert.ToString(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S])))
            {
                //Is this success a no?
                //Is ermsTB_DATAPOINTS.DP_AIRWAY_FAILURE DP yes?
                if (Convert.ToInt32(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S]) == 0 &&
                    Convert.ToInt32(TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_AIRWAY_FAILURE]) == 1)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// True only when DP_INVASIVE_AIR_INDICATIONS converts to 1.
        /// </summary>
        private bool IsIndicationsVisible()
        {
            if (Convert.ToInt32(TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_INVASIVE_AIR_INDICATIONS]) != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each getter is a lambda over the current rows and each setter does nothing, so these are
        /// read-only flags that change when a change event is raised, as ONSUCCESSFULLCHANGED does.
        /// </summary>
        protected override void RegisterProperties()
        {
            //This will simplify the checking for visibility 
            Func<string, string, bool> isControlVisble = (t, c) => Convert.ToInt32(TablesRequired[t][c]) == 1;
            // Reads the data-point flag as an integer, so only 1 counts as visible.
            Properties.Property<bool>("IsExtIntubationVisible", () => isControlVisble(TableStringDeclarations.TB_DATAPOINTS, "DP_EXTENDED_INTUBATION"), s => { });
            Properties.Property<bool>("IsReasonFailVisible", () => IsReasonFailVisible(), s => { });
            Properties.Property<bool>("IsIndicationsVisible", () => IsIndicationsVisible(), s => { });
        }

        /// <summary>
        /// Each call ties a UI property name to a lookup list and the column that stores the chosen
        /// value; combo boxes store one value, multi-selects store delimited text.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SUCCESSFULVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.S);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            // The authorization choice is stored in CONSULT_EVENTID.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "INTUBATIONCODEVALUE", LookupStringDeclarations.INTUBATIONPROCODE, ColumnStringDeclarations.NEMSIS3);

            // The COMPLICATION column holds the delimited text built in RegisterTables, which
            // SaveProcedure compares against the loaded records.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);

            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "SECUREDVIAVALUE", LookupStringDeclarations.SECUREDVIA, ColumnStringDeclarations.FIELD6);
            // The SUCCESSFUL list is reused for the RSI protocol here and for the Sellick column
            // below.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RSIPROTOCOLVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.FIELD5);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "CUFFFILLQTYVALUE", LookupStringDeclarations.CUFFFILLQTY, ColumnStringDeclarations.CUFF_FILL);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "SELLICKVALUE", LookupStringDeclarations.SUCCESSFUL, ColumnStringDeclarations.SELLICK_MANUEVER);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "STYLETVALUE", LookupStringDeclarations.STYLET, ColumnStringDeclarations.STYLET);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "LARYGNGOSCOPBLADEVALUE", LookupStringDeclarations.LARYGNGOSCOPBLADE, ColumnStringDeclarations.LARYNGOSCOPIC_BLADE);
            // The built-in lists added in RegisterLookups are referenced by key, which must match
            // exactly.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "MALLAMPATIVALUE", "MALLAMPATI", ColumnStringDeclarations.MALLAMPATI);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROC_INTUBATION, "LARYNGOSCOPICVALUE", "LARYNGOGRADE", ColumnStringDeclarations.LARYNGOSCOPIC);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "INTUBATIONMETHODVALUE", LookupStringDeclarations.INTUBATIONMETHOD, ColumnStringDeclarations.FIELD3);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS_AIRWAY, "COMPLIINTUBATIONVALUE", LookupStringDeclarations.COMPLICATIONAIRWAYINTUBATION, ColumnStringDeclarations.ID);
            // This binding is why FIELD4 switches to ';' at load and back to ',' at save.
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROCEDURES, "VERIFICATIONVALUE", LookupStringDeclarations.VERIFICATION, ColumnStringDeclarations.FIELD4);

            //Indications
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR, "INDICATIONVALUE", LookupStringDeclarations.INDICATION, ColumnStringDeclarations.ID);

            // Reason Fail
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_AIRWAY_FAIL, "REASONFAILVALUE", LookupStringDeclarations.REASONFAIL, ColumnStringDeclarations.ID);
        }

        /// <summary>
        /// For example "1,4" becomes "1;4".
        /// </summary>
        private string ConvertToMultiSelect(string tableName, string columnName)
        {
            return TablesRequired[tableName][columnName].ToSafeString().Replace(',', ';');
        }
        /// <summary>
        /// Joins every loaded airway complication ID with a trailing delimiter, with no MEDFIELD
        /// filter, and overwrites the shared filterComplications.
        /// </summary>
        private string GetFilteredComplication()
        {
            filterComplications = string.Empty;
            if (allComplicationsTable != null)
            {
                foreach (DataRow row in allComplicationsTable.Rows)
                {
                    filterComplications += row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// The code field shows only when SHOW_PG8_V3_PROCEDURES is the text "1" and the lookup has
        /// more than one entry; a single entry or a flag of 0 hides it.
        /// </summary>
        private void ShowHideControls()
        {
            var showPG8V3Procedures = TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES];
            if (showPG8V3Procedures.ToSafeString() =="1")
            {
                var intubationRecords = lookupService.GetLookupFor(LookupStringDeclarations.INTUBATIONPROCODE);
                if(intubationRecords.Count()>1)
                    IsIntubationCodeVisible = true;
                else
                    IsIntubationCodeVisible = false;
            }
            else
            {
                IsIntubationCodeVisible = false;
            }
        }

        //string[] oldIndications > This is from the backup table
        //DataTable allIndicationTable > all records from the live table
        //TableRow table to be inserted

        private void SaveIndicationDetails(string[] oldIndications, DataTable allIndicationTable, IVitalService vitalService)
        {
            // New selections come from the ID column; each loaded row whose ID is missing from
            // them is deleted and each selection missing from the old list is inserted, so old
            // "2,5" and new "5,9" delete 2 and insert 9.
            string[] newIndications = null;
            //Values of the ermsPR_PROC_AIRWAY_INDICATOR table (values to be inserted or deleted/restored)
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;

            //UI user selections, which default to the backup value if blank state - multiselect box
            newIndications = TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            if (newIndications != null)
            {
                if (allIndicationsTable != null)
                {
                    if (Tables[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR] != null && oldIndications != null)
                    {
                        foreach (DataRow row in allIndicationTable.Rows)
                        {
                            if (!newIndications.Contains(row[ColumnStringDeclarations.ID].ToSafeString()))
                            {
                                // record needs to be deleted in case the user removes an indication
                                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_INDICATOR_ID] = row[ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_INDICATOR_ID];
                                vitalService.DeleteIndications(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR]);
                            }
                        }

                        foreach (string s in newIndications)
                        {
                            if (!oldIndications.Contains(s))
                            {
                                // The working row is reused for each insert, with only ID changed
                                // for each new selection.
                                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR][ColumnStringDeclarations.ID] = s;
                                vitalService.InsertIndications(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_INDICATOR]);
                            }
                        }
                    }
                }
            }
        }

        private void SaveReasonFailDetails(string[] oldReasons, DataTable allReasonTable, IVitalService vitalService)
        {
            // Same compare as for indications; when the result was successful, SaveProcedure has
            // already emptied the selection, so every loaded reason row is deleted.
            string[] newReasons = null;
            //Values of the ermsPR_PROC_AIRWAY_FAIL table (values to be inserted or deleted/restored)
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            // The working row carries the chart's keys into every delete and insert call below.
            TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;

            //UI user selections, which default to the backup value if blank state - multiselect box
            newReasons = TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            if (newReasons != null)
            {
                if (allReasonTable != null)
                {
                    if (Tables[TableStringDeclarations.PR_PROC_AIRWAY_FAIL] != null && oldReasons != null)
                    {
                        foreach (DataRow row in allReasonTable.Rows)
                        {
                            if (!newReasons.Contains(row[ColumnStringDeclarations.ID].ToSafeString()))
                            {
                                // record needs to be deleted in case the user removes a reason
                                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_FAIL_ID] = row[ColumnStringDeclarations.SQL_PR_PROC_AIRWAY_FAIL_ID];
                                vitalService.DeleteReasons(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]);
                            }
                        }

                        foreach (string s in newReasons)
                        {
                            if (!oldReasons.Contains(s))
                            {
                                // Each new reason is inserted through the same working row with
                                // its ID set.
                                TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL][ColumnStringDeclarations.ID] = s;
                                vitalService.InsertReasons(TablesRequired[TableStringDeclarations.PR_PROC_AIRWAY_FAIL]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets decision type 1 (decision to manage) and saves it.
        /// </summary>
        private void SaveDecisionToManage()
        {
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION][ColumnStringDeclarations.ID] = 1;
            // Deleting before inserting replaces the decision record instead of adding another;
            // nothing is written when Tables has no entry for this row.
            if (Tables[TableStringDeclarations.PR_PROC_DECISION] != null)
            {
                vitalService.DeleteDecisionToManage(TablesRequired[TableStringDeclarations.PR_PROC_DECISION]);
                vitalService.InsertDecisionToManage(TablesRequired[TableStringDeclarations.PR_PROC_DECISION]);
            }
        }

        /// <summary>
        /// Sets decision type 2 (abandoned) and saves it.
        /// </summary>
        private void SaveAbandoned()
        {
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD][ColumnStringDeclarations.EVENTID] = chartDetails.SelectedEventId;
            // ID 2 matches the Abandon constant that SaveProcedure uses to re-read this row.
            TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD][ColumnStringDeclarations.ID] = 2;
            if (Tables[TableStringDeclarations.PR_PROC_DECISION_ABD] != null)
            {
                // Delete then insert, so each save leaves one abandoned record for the event.
                vitalService.DeleteAbandoned(TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD]);
                vitalService.InsertAbandoned(TablesRequired[TableStringDeclarations.PR_PROC_DECISION_ABD]);
            }
        }

    }
}
