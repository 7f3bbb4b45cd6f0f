/*
 * Edits one ventilator procedure on a patient chart and saves it together with its complications,
 * its ventilator settings and, for a settings change, the reasons for that change. The constructor
 * loads every editable row through the vital service, publishes the rows and the lookup lists as
 * dynamic properties for binding, and then wires combo boxes, multi-selects, a listener on the
 * ventilator action and two copy commands. When the action changes, the record that acts as the
 * previous ventilator entry is reloaded into the bound row, and the two commands copy its settings
 * or measurements into the current row. SaveProcedure writes the procedure row first, then diffs
 * the selected complications and rationales against the lists loaded at construction, inserting or
 * deleting entries one at a time.
 */
using telviRo.Data.Repositories;
using System;
using System.Data;
using System.Linq;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Application.Services.Interfaces;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Keeps its editable rows in TablesRequired and its lookup lists in LookupsRequired, both
    /// keyed by name, and exposes them to binding through Tables and Lookups.
    /// </summary>
    public class ProcedureVentilatorViewModel : ProcedureBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Vitals row given at construction; its DT value is used to find the earlier ventilator
        /// event when the action is a settings change.
        /// </summary>
        TableRow vitalTable;
        ILookupService lookupService;
        IVitalService vitalService;
        ChartDetails chartDetails;

        /// <summary>
        /// Complications and rationales as stored when the view model was built; SaveProcedure uses
        /// them as the "before" side of its insert and delete diffs.
        /// </summary>
        DataTable allComplicationsTable = null;
        DataTable allRationaleTable = null;

        /// <summary>
        /// Both flags raise PropertyChanged through their public properties, so set them through
        /// the properties.
        /// </summary>
        bool isRationaleVisible;
        bool isVentilatorCodeVisible;

        /// <summary>
        /// Scratch buffers that GetFilteredComplication and GetFilteredRationale clear and rebuild
        /// on each call.
        /// </summary>
        string filterComplications = System.String.Empty;
        string filterRationale = System.String.Empty;

        /// <summary>
        /// Complication value filled in when the services setting PR_COMPLICATION_DEFAULT is 1 and
        /// no complication is selected.
        /// </summary>
        const int COMPVALUE = 4500;

        /// <summary>
        /// Keys and values are the same; RegisterLookups upper-cases both before loading and
        /// registering each list.
        /// </summary>
        Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
        {
            {LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS},
            {LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE},
            {LookupStringDeclarations.VENTMODE,LookupStringDeclarations.VENTMODE},
            {LookupStringDeclarations.BREATHTYPE, LookupStringDeclarations.BREATHTYPE},
            {LookupStringDeclarations.VENTPROCODE,LookupStringDeclarations.VENTPROCODE}
        };

        #endregion

        #region Constructor

        /// <summary>
        /// The setup calls run in a fixed order: RegisterTables must come first, because
        /// RegisterLookups needs the procedures row and the previous-ventilator model,
        /// AddEventListener needs the ventilator row, and ShowHideControls reads the services row.
        /// </summary>
        public ProcedureVentilatorViewModel(ILookupService lookupService,
                                      IVitalService vitalService,
                                      ChartDetails chartDetails,
                                      TableRow vitalTable)
        {
            //Injected Properties
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.vitalTable = vitalTable;


            //Register all the model which should considered to populate controls
            RegisterTables();

            //Register all lookup for Combo and Autosuggest box
            RegisterLookups();

            //Register lookup dependency
            RegisterAttachedLookup();

            //Event listener
            AddEventListener();

            //Register all ICommands
            RegisterCommands();

            // Needs both the services row and the VENTPROCODE lookup, so it runs last.
            ShowHideControls();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by ShowHideControls during construction.
        /// </summary>
        public bool IsVentilatorCodeVisible
        {
            get { return isVentilatorCodeVisible; }
            set { isVentilatorCodeVisible = value; RaisePropertyChanged("IsVentilatorCodeVisible"); }
        }

        #endregion

        #region IProcedureBase Implementation

        /// <summary>
        /// Saves in this order: procedure row, complications, ventilator row, then rationales. The
        /// ventilator and rationale rows take their EVENTID from the procedure row, which in turn
        /// took it from the vitals row.
        /// </summary>
        public override void SaveProcedure(object vitalsTable)
        {
            // An empty complication selection is replaced by the service default, which may itself
            // be empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            //Save changes to Vitals table
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            // The procedure row takes its event id and timestamp from the vitals row, so the two
            // stay on the same event.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];

            //Save procedure details
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.Ventilator;
            // S and U are always written as 1, and FIELD5 stores the ventilator action (1 or 2 in
            // the VENTACTION lookup).
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.S] = 1;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.U] = 1;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.ACTION];
            // The stored comment is the user's text, one space, then the text generated from the
            // procedure, complication and ventilator rows; with no user comment it begins with a
            // space.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString() + " " +
                CommentGenerator.GetVentilatorComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES],
                                                      TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS],
                                                      TablesRequired[TableStringDeclarations.PR_VENT]);

            // Passes the procedure id column name twice, unlike the ventilator save below, which
            // passes it once.
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES],
                                   TableStringDeclarations.PR_PROCEDURES,
                                   ColumnStringDeclarations.SQL_PR_PROCEDURES_ID,
                                   ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            //Save complication details
            string[] filteredComplication = GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            // The "old" list is rebuilt from the complications loaded at construction, filtered to
            // MEDFIELD "p". For example, stored rows with complications 3 and 7 give "3" +
            // delimiter + "7" + delimiter, which splits into ["3","7"] because empty entries are
            // dropped.
            SaveComplicationsDetails(filteredComplication, allComplicationsTable, this.vitalService);

            //Save ventilator details
            TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.PRID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID];

            // The chained assignment writes 0 to PTA in both the ventilator row and the procedure
            // row.
            TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.PTA] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PTA] = 0;

            TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];
            // Every saved ventilator row is stamped with VERSION 2.
            TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.VERSION] = 2;
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_VENT],
                                TableStringDeclarations.PR_VENT,
                                ColumnStringDeclarations.SQL_PR_VENT_ID);

            //Save Rationale
            if (IsRationaleVisible)
            {
                // Rationales are saved only while IsRationaleVisible is true, which RegisterTables
                // and ONACTIONCHANGED set only when the action is 2 ("Change Settings").
                string[] filteredRationales = GetFilteredRationale().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                SaveRationaleDetails(filteredRationales, allRationaleTable, this.vitalService);
            }

        }

        /// <summary>
        /// Bound flag recomputed from the ventilator ACTION at load time and on every ACTION
        /// change.
        /// </summary>
        public bool IsRationaleVisible
        {
            get { return isRationaleVisible; }
            set { isRationaleVisible = value; RaisePropertyChanged("IsRationaleVisible"); }
        }

        /// <summary>
        /// Reverts the procedure, complication and ventilator rows to their last accepted values
        /// and always reports success. The rationale and previous-ventilator rows are not reverted.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_VENT].RejectChanges();

            return true;
        }
        #endregion

        #region ProceduceBaseViewModel Implementation

        /// <summary>
        /// Loads each editable row for the selected event and PRID, stamps the PRID on it, and
        /// calls AcceptChanges after those stamps. This makes the stamped values the baseline that
        /// RejectChanges in RemoveProcedure returns to.
        /// </summary>
        protected override void RegisterTables() // Call in Constructor
        {
            decimal selectedPRID = chartDetails.PRID;
            decimal selectedEVENTID = chartDetails.SelectedEventId;

            // This first SERVICES row gives GetComplicationDefaultValue a row to read before the
            // row from vitalService.Services replaces it further down.
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            // Procedures Table
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] =
                this.vitalService.GetEditableProcedures(selectedEVENTID,
                                                             chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = selectedPRID;
            // An event id of 0 means a new event, so its time defaults to now; an existing event
            // keeps its stored DT.
            if (selectedEVENTID == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            }
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            // ComplicationTable
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = this.vitalService.GetEditableComplications(selectedEVENTID, selectedPRID, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = selectedPRID;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            // Stores all Complications for this event
            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            // Get Complication Value
            string complication = GetFilteredComplication("p");

            // Selecting Values for Multiselect
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(complication) ? GetComplicationDefaultValue() : complication;

            //Services Table
            TablesRequired[TableStringDeclarations.SERVICES] = this.vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            //Rationale Table
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE] = this.vitalService.GetEditableRationale(selectedEVENTID, selectedPRID);
            // The rationale row's ID column holds the multi-select value as a delimited list of
            // ids, not a single id.
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.PRID] = selectedPRID;
            // PRID is set again in SaveRationaleDetails from chartDetails, and EVENTID from the
            // procedure row, before any insert or delete.
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.EVENTID] = selectedEVENTID; 

            // AcceptChanges runs before the ID list is filled in below, so the loaded selection is
            // left as a pending change on this row.
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE].AcceptChanges();

            //Stores all Rationales for this event
            allRationaleTable = this.vitalService.GetRationales(chartDetails.SelectedEventId, chartDetails.PRID);

            // Selecting Rationales for Multiselect
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.ID] = GetFilteredRationale();

            //Ventilator Table
            TablesRequired[TableStringDeclarations.PR_VENT] = this.vitalService.GetEditableVentilator(selectedEVENTID, selectedPRID);
            TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.PRID] = selectedPRID;
            TablesRequired[TableStringDeclarations.PR_VENT].AcceptChanges();

            //PrPrVent Table
            TablesRequired[TableStringDeclarations.PR_PREVIOUS_VENT] = GetPreviousRecord(false);
            // MODETEXT and BREATHTEXT are display-only columns added empty here; SetLookupDisplay
            // fills them from the lookups.
            TablesRequired[TableStringDeclarations.PR_PREVIOUS_VENT].Add<string>("MODETEXT", string.Empty);
            TablesRequired[TableStringDeclarations.PR_PREVIOUS_VENT].Add<string>("BREATHTEXT", string.Empty);
            TablesRequired[TableStringDeclarations.PR_PREVIOUS_VENT].AcceptChanges();

            // Convert.ToDecimal turns a null ACTION into 0, so a new row with no action starts
            // with rationales hidden.
            IsRationaleVisible = Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.ACTION]) == 2;

            // Publishes every row in TablesRequired as a property of Tables under the same key;
            // the Tables.GetValue calls below read these back.
            TablesRequired.ForEach(t => { Tables.AddTableProperty(t.Key, t.Value); });

        }

        /// <summary>
        /// Copies each property of newTable into the bound model by name, so the bound instance is
        /// updated in place. Properties that exist only on the target, such as MODETEXT and
        /// BREATHTEXT, keep their values.
        /// </summary>
        private void ChangeOldValues(DynamicModel table, TableRow newTable)
        {
            newTable.PropertyNames.ForEach
            (o =>
            {
                table[o] = newTable[o];
            });
        }

        /// <summary>
        /// Chooses the source of the "previous" ventilator record from ACTION. For 2 ("Change
        /// Settings"), it looks up the ventilator procedure recorded at the vitals DT and loads
        /// that event's row. For 1 ("Initiate"), it loads the PTA ventilator row for this PRID.
        /// Anything else, null included (read as 0), loads GetEditableVentilator(null, null).
        /// </summary>
        private TableRow GetPreviousRecord(bool isChangeValue)
        {
            TableRow tableRow = null;

            decimal actionValue = Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.ACTION]);
            if (actionValue == 2)
            {
                object dt = vitalTable[ColumnStringDeclarations.DT];
                decimal? eventId = null;
                if (dt != null)
                {
                    // If no procedure matches the time, eventId stays null but the PRID is still
                    // passed.
                    DataTable dataTable = vitalService.GetEventIDFromProcedures("Ventilator", Convert.ToDateTime(dt), chartDetails.PRID);
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        eventId = Convert.ToDecimal(dataTable.Rows[0][ColumnStringDeclarations.EVENTID]);
                    }
                    tableRow = vitalService.GetEditableVentilator(eventId, chartDetails.PRID);
                }
                else
                {
                    tableRow = vitalService.GetEditableVentilator(null, null);
                }

            }
            else if (actionValue == 1)
            {
                tableRow = vitalService.GetEditablePTAVentilator(chartDetails.PRID);
            }
            else
            {
                tableRow = vitalService.GetEditableVentilator(null, null);
            }

            // With isChangeValue, the already-published model is refreshed in place rather than
            // replaced, and the mode and breath texts are recomputed; RegisterTables passes false
            // because nothing is published yet.
            if (isChangeValue)
            {
                DynamicModel table = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PREVIOUS_VENT);
                ChangeOldValues(table, tableRow);
                SetLookupDisplay();
            }

            return tableRow;
        }

        /// <summary>
        /// Joins the ID of every loaded rationale row, each followed by the delimiter. For example,
        /// ids 5 and 9 give "5" + delimiter + "9" + delimiter. It returns an empty string when the
        /// table is null or has no rows.
        /// </summary>
        private string GetFilteredRationale()
        {
            filterRationale = string.Empty;
            if (allRationaleTable != null)
            {
                foreach (DataRow row in allRationaleTable.Rows)
                {
                    filterRationale = filterRationale + row[ColumnStringDeclarations.ID].ToSafeString() + StringDeclarations.StringDelimiter;
                }
            }
            return filterRationale;


        }

        /// <summary>
        /// The ventilator code control appears only when the services column SHOW_PG8_V3_PROCEDURES
        /// is "1" and the VENTPROCODE lookup has more than one entry.
        /// </summary>
        private void ShowHideControls()
        {
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.VENTPROCODE).Count() > 1)
            {
                IsVentilatorCodeVisible = true;
            }
            else
            {
                IsVentilatorCodeVisible = false;
            }
        }
        /// <summary>
        /// Lists from lookupsRequired are always added. The remaining lists, the publishing to
        /// Lookups and the display-text refresh happen only when a procedures row was loaded, so
        /// without one none of the lookups are published.
        /// </summary>
        protected override void RegisterLookups()
        {
            //Generic lookup registration
            //Use this when we are not updating lookups after bindings
            lookupsRequired.ForEach(l => { LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))); });

            //Simple lookup registration with conditional output
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                //Provider ID     
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new ObservableCollection<object>(this.vitalService.GetProcedureCrewId(chartDetails.PRID)));

                //Authorization
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new ObservableCollection<object>() { new LookupValue() { Display = string.Empty, Value = null } });
                // The authorization list begins with a blank entry, followed by the entries
                // filtered by this row's PRID, then every entry from TB_PRPROCEDURE_AUTH sorted by
                // name.
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].
                AddRange(new ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].
                AddRange(new ObservableCollection<object>(lookupService.GetLookupFromQuery("select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME")));

                //Ventilator Action
                LookupsRequired.Add("VENTACTION", new ObservableCollection<object>()
                                                                            {new LookupValue() {Display = string.Empty, Value = null},
                                                                             new LookupValue() {Display = "Initiate", Value = 1},
                                                                             new LookupValue() {Display = "Change Settings", Value = 2}
                                                                            });

                //Rationale
                string cmdFACID = GetCMDFACID(chartDetails.PRID);
                // Rationale choices are scoped by the CMDFAC_ID of this PRID's main record.
                LookupsRequired.Add(LookupStringDeclarations.RATIONALE, new ObservableCollection<object>(this.vitalService.GetProcedureRationaleId(cmdFACID)));
                LookupsRequired.ForEach(l => { Lookups.AddLookupsProperty(l.Key, l.Value); });

                // Runs after RegisterTables has published PR_PREVIOUS_VENT, which this call reads.
                SetLookupDisplay();

            }

        }

        /// <summary>
        /// Looks up the display text for the previous record's VENT_MODE and BREATH_TYPE by
        /// comparing lookup values as strings; a value with no match gives an empty text.
        /// </summary>
        private void SetLookupDisplay()
        {
            DynamicModel tablePRPRVVENT = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PREVIOUS_VENT);

            LookupValue ventModelvalue = ((IEnumerable<object>)LookupsRequired["VENTMODE"]).Cast<LookupValue>().Where(lk => lk.Value.ToSafeString() == tablePRPRVVENT[ColumnStringDeclarations.VENT_MODE].ToSafeString()).FirstOrDefault();
            LookupValue breathTypevalue = ((IEnumerable<object>)LookupsRequired["BREATHTYPE"]).Cast<LookupValue>().Where(lk => lk.Value.ToSafeString() == tablePRPRVVENT[ColumnStringDeclarations.BREATH_TYPE].ToSafeString()).FirstOrDefault();

            tablePRPRVVENT["MODETEXT"] = ventModelvalue == null ? string.Empty : ventModelvalue.Display;
            tablePRPRVVENT["BREATHTEXT"] = breathTypevalue == null ? string.Empty : breathTypevalue.Display;

        }
        /// <summary>
        /// Reads CMDFAC_ID as a string from the PR main row for the given PRID.
        /// </summary>
        private string GetCMDFACID(decimal? prid)
        {
            TableRow tableRow = vitalService.GetPRMain(prid);
            return tableRow["CMDFAC_ID"].ToSafeString();

        }
        /// <summary>
        /// Listens only for ACTION changes on the ventilator row, removing any existing listener
        /// before adding one.
        /// </summary>
        private void AddEventListener()
        {
            //Weak Event
            RemoveWeakEventListener(TablesRequired[TableStringDeclarations.PR_VENT], ONACTIONCHANGED, ColumnStringDeclarations.ACTION);
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_VENT], ONACTIONCHANGED, ColumnStringDeclarations.ACTION);
        }

        /// <summary>
        /// Runs on every ACTION change. It updates rationale visibility and reloads the previous
        /// record into the bound model through GetPreviousRecord(true).
        /// </summary>
        private void ONACTIONCHANGED(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsRationaleVisible = Convert.ToDecimal(TablesRequired[TableStringDeclarations.PR_VENT][ColumnStringDeclarations.ACTION]) == 2;
            TablesRequired[TableStringDeclarations.PR_PREVIOUS_VENT] = GetPreviousRecord(true);
        }


        /// <summary>
        /// Two commands are created and published on Commands under their dictionary keys. Each
        /// command ignores its parameter, and each key's setter replaces the dictionary entry.
        /// </summary>
        protected override void RegisterCommands()
        {
            // You can add your commands In this collection, to add commands in Dynamic Model
            CommandsRequired = new Dictionary<string, System.Windows.Input.ICommand>
            {
                 { "SettingCommand", new telviRo.Framework.RelayCommand<BasicVitalsViewModel>(o => { SettingCommandAction(); }) },
                 { "MeasureCommand", new telviRo.Framework.RelayCommand<BasicVitalsViewModel>(o => { MeasureCommandAction(); }) }

            };
            // Register your Commands in Dynamic Model, so it will expose as dynamic properties for binding
            if (CommandsRequired != null)
            {
                CommandsRequired.Keys.
                    ForEach(k => { Commands.Property(k, () => { return CommandsRequired[k]; }, c => { CommandsRequired[k] = c; }); });
            }
        }

        /// <summary>
        /// Copies the previous record's settings into the current ventilator row. Mode and breath
        /// type are set through the VENTMODEVALUE and BREATHTYPEVALUE combo properties, which are
        /// given the lookup item whose non-null value matches, or null when none matches. The
        /// numeric settings are copied column by column.
        /// </summary>
        public void SettingCommandAction()
        {
            DynamicModel tablePRPRVVENT = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VENT);
            DynamicModel tablePRPRVVENTPrev = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PREVIOUS_VENT);

            LookupValue ventModelValue = ((IEnumerable<object>)LookupsRequired[LookupStringDeclarations.VENTMODE]).Cast<LookupValue>().Where(l => l.Value != null && l.Value.ToSafeString() == tablePRPRVVENTPrev["VENT_MODE"].ToSafeString()).FirstOrDefault();
            LookupValue breathTypevalue = ((IEnumerable<object>)LookupsRequired[LookupStringDeclarations.BREATHTYPE]).Cast<LookupValue>().Where(l => l.Value != null && l.Value.ToSafeString() == tablePRPRVVENTPrev["BREATH_TYPE"].ToSafeString()).FirstOrDefault();

            Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VENT).SetValue("VENTMODEVALUE", ventModelValue);
            Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VENT).SetValue("BREATHTYPEVALUE", breathTypevalue);

            tablePRPRVVENT["RATE"] = tablePRPRVVENTPrev["RATE"];
            tablePRPRVVENT["TV"] = tablePRPRVVENTPrev["TV"];
            tablePRPRVVENT["INSP_PRESSURE"] = tablePRPRVVENTPrev["INSP_PRESSURE"];
            tablePRPRVVENT["PEEP"] = tablePRPRVVENTPrev["PEEP"];
            tablePRPRVVENT["FIO2"] = tablePRPRVVENTPrev["FIO2"];
            tablePRPRVVENT["ITIME"] = tablePRPRVVENTPrev["ITIME"];
            tablePRPRVVENT["PRESSURE_SUPPORT"] = tablePRPRVVENTPrev["PRESSURE_SUPPORT"];
            tablePRPRVVENT["FLOW_RATE"] = tablePRPRVVENTPrev["FLOW_RATE"];
            tablePRPRVVENT["SENSITIVITY"] = tablePRPRVVENTPrev["SENSITIVITY"];
            tablePRPRVVENT["MEAN_AIRWAY_PRESSURE"] = tablePRPRVVENTPrev["MEAN_AIRWAY_PRESSURE"];
            tablePRPRVVENT["DELTAP"] = tablePRPRVVENTPrev["DELTAP"];
            tablePRPRVVENT["HERTZ"] = tablePRPRVVENTPrev["HERTZ"];
            tablePRPRVVENT["INO"] = tablePRPRVVENTPrev["INO"];

        }
        /// <summary>
        /// Copies only the measured values (PIP, auto PEEP, plateau pressure, MV, I:E ratio,
        /// measured rate) from the previous record into the current ventilator row, leaving the
        /// settings untouched.
        /// </summary>
        private void MeasureCommandAction()
        {
            DynamicModel tablePRPRVVENT = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_VENT);
            DynamicModel tablePRPRVVENTPrev = Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_PREVIOUS_VENT);

            tablePRPRVVENT["PIP"] = tablePRPRVVENTPrev["PIP"];
            tablePRPRVVENT["AUTO_PEEP"] = tablePRPRVVENTPrev["AUTO_PEEP"];
            tablePRPRVVENT["PLAT_PRESSURE"] = tablePRPRVVENTPrev["PLAT_PRESSURE"];
            tablePRPRVVENT["MV"] = tablePRPRVVENTPrev["MV"];
            tablePRPRVVENT["IE_RATIO"] = tablePRPRVVENTPrev["IE_RATIO"];
            tablePRPRVVENT["RESP_RATEM"] = tablePRPRVVENTPrev["RESP_RATEM"];
        }
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Each call binds a property on a table to a lookup and a column. The two multi-select
        /// bindings use columns that hold delimited id lists, in the format built by
        /// GetFilteredComplication and GetFilteredRationale.
        /// </summary>
        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "VENTCODEVALUE", LookupStringDeclarations.VENTPROCODE, ColumnStringDeclarations.NEMSIS3);
            
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_VENT_CHANGE_RATIONALE, "RATIONALEVALUE", LookupStringDeclarations.RATIONALE, ColumnStringDeclarations.ID);
            
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_VENT, "VENTACTIONVALUE", "VENTACTION", ColumnStringDeclarations.ACTION);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_VENT, "VENTMODEVALUE", LookupStringDeclarations.VENTMODE, ColumnStringDeclarations.VENT_MODE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_VENT, "BREATHTYPEVALUE", LookupStringDeclarations.BREATHTYPE, ColumnStringDeclarations.BREATH_TYPE);
        }


        /// <summary>
        /// Joins the COMPLICATION of each loaded row whose MEDFIELD equals medField, each followed
        /// by the delimiter. It returns an empty string when medField is null, the table is null,
        /// or no row matches.
        /// </summary>
        private string GetFilteredComplication(string medField)
        {
            filterComplications = System.String.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow row in allComplicationsTable.Rows)
                {
                    if (row[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications = filterComplications + row[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        /// <summary>
        /// Returns COMPVALUE as text when the services setting PR_COMPLICATION_DEFAULT is 1; an
        /// empty or other setting gives an empty string. For example, 1 gives "4500" and 0 gives
        /// "".
        /// </summary>
        private string GetComplicationDefaultValue()
        {
            string complicationValue = string.Empty;
            object complicationDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];

            if (!string.IsNullOrEmpty(complicationDefault.ToSafeString()) && System.Convert.ToInt32(complicationDefault) == 1)
            {
                complicationValue = COMPVALUE.ToSafeString();
            }

            return complicationValue;
        }

        /// <summary>
        /// Diffs the old rationale ids against the delimited list now in the row's ID column. For
        /// old [A,B] and new [B,C], it deletes A and inserts C. An empty selection splits to an
        /// empty array, so every stored rationale is deleted.
        /// </summary>
        private void SaveRationaleDetails(string[] oldRationales, DataTable allRationaleTable, IVitalService vitalService)
        {
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.PRID] = chartDetails.PRID;
            TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID];

            string id = TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.ID].ToSafeString();
            // Split never returns null, so an empty ID gives an empty array rather than skipping
            // the block.
            string[] newRationales = id.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            if (newRationales != null && allRationaleTable != null && Tables[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE] != null && oldRationales != null)
            {
                // Deleted
                foreach (DataRow row in allRationaleTable.Rows)
                {
                    // Each deletion reuses the shared rationale row, pointing its SQL id at the
                    // stored row before the delete call.
                    if (!(newRationales.Contains(row[ColumnStringDeclarations.ID].ToSafeString())))
                    {
                        TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.SQL_PR_VENT_CHANGE_RATIONALE_ID] =
                        row[ColumnStringDeclarations.SQL_PR_VENT_CHANGE_RATIONALE_ID];

                        vitalService.DeleteRationales(TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE]);
                    }
                }

                // Inserted
                foreach (string rationale in newRationales)
                {
                    if (!(oldRationales.Contains(rationale)))
                    {
                        // The ID column is overwritten with each inserted id, so after the loop it
                        // holds the last inserted id rather than the delimited list.
                        TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE][ColumnStringDeclarations.ID] = rationale;

                        vitalService.InsertRationales(TablesRequired[TableStringDeclarations.PR_VENT_CHANGE_RATIONALE]);
                    }

                }
            }

        }
        #endregion

    }

}
