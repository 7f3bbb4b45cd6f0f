/*
 * Backs a critical-care procedure entry screen. It loads the procedure, complication, IABP
 * maintenance, services and data-point rows for the chart's selected event, exposes them with
 * lookups, a command and visibility flags for binding, and writes them back through the vital
 * service. The constructor's register calls run in an order that matters: lookups and visibility
 * read rows that RegisterTables fills, and attached lookups bind to both. Choosing the IABP
 * maintenance action in FIELD3, through the change listener or the command, opens the IABP window
 * and stores a generated comment that SaveProcedure appends to the procedure's comments.
 * SaveProcedure copies event id and date from the vitals row, gives the procedure and IABP rows a
 * shared sequence when none exists, then saves the procedure, its complications and the IABP row
 * in turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Controllers;
using telviRo.Application.Services.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Data.Repositories;

namespace telviRo.Application.ViewModels
{
    public class ProcedureCriticalCareViewModel : ProcedureBaseViewModel
    {
        /// <summary>
        /// Returned as text by GetComplicationDefaultValue when the services row turns the
        /// complication default on.
        /// </summary>
        private const int COMPVALUE = 4500;

        #region Private Variables

        /// <summary>
        /// Factory that builds an IABP maintenance controller for a given IABP row; ShowIABPWindow
        /// invokes it anew each time the window opens.
        /// </summary>
        private Func<TableRow, IabpMaintenanceController> lazyIabpMaintenanceController;
        private ILookupService lookupService;
        private IVitalService vitalService;
        private ChartDetails chartDetails;
        /// <summary>
        /// All complication rows for the selected event and PRID, loaded once in RegisterTables and
        /// filtered by med field in GetFilteredComplication.
        /// </summary>
        private DataTable allComplicationsTable;
        private bool isCriticalCareCodeVisible;
        /// <summary>
        /// Scratch buffer that GetFilteredComplication clears and rebuilds on every call.
        /// </summary>
        private string filterComplications = string.Empty;

        private IView parentView;

        /// <summary>
        /// Comment text from the last IABP window shown; it stays null until then, and string
        /// concatenation in SaveProcedure treats that null as empty.
        /// </summary>
        private string commentIABP;

        #endregion

        public ProcedureCriticalCareViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails, Func<TableRow, IabpMaintenanceController> lazyIabpMaintenanceController, IView parentView)
        {
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.lazyIabpMaintenanceController = lazyIabpMaintenanceController;
            this.parentView = parentView;

            // Tables must be registered first: RegisterLookups reads the procedures and data-point
            // rows, ShowHideControls reads the services row, and RegisterAttachedLookup binds to
            // the tables and lookups.
            RegisterTables();
            RegisterLookups();
            RegisterCommands();
            RegisterProperties();
            ShowHideControls();
            RegisterAttachedLookup();
        }

        #region Public Properties

        public bool IsCriticalCareCodeVisible
        {
            get
            {
                return isCriticalCareCodeVisible;
            }
            set
            {
                isCriticalCareCodeVisible = value;
                RaisePropertyChanged("IsCriticalCareCodeVisible");
            }
        }

        #endregion

        public override void SaveProcedure(object vitalsTable)
        {
            // An empty complication is replaced by the configured default, which may itself be
            // empty.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION].ToSafeString()))
            {
                TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = GetComplicationDefaultValue();
            }

            #region Save Procedure Info

            // vitalsTable must be a TableRow; any other type stores null here, and the event id
            // and date copied next are read from this row.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;

            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.CriticalCare;


            // A sequence is assigned only once; an existing FIELD5 keeps the procedure and its
            // IABP row on the sequence they were loaded with in RegisterTables.
            if (string.IsNullOrEmpty(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].ToSafeString()) == true)
            {
                var seqNumber = vitalService.GetCriticalCareSequence(TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID].SafeConvert<decimal>());
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] = seqNumber;
                TablesRequired[TableStringDeclarations.PR_IABP][ColumnStringDeclarations.SEQ] = seqNumber;
            }

            // The stored comment is the user's text, a space, the comment generated from the
            // procedure and complication rows, then the IABP comment from the last IABP window
            // shown.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.USER_COMMENTS].ToSafeString()
                                                              + " "
                                                              + CommentGenerator.GetCriticalCareComment(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS])
                                                              + commentIABP;

            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            #endregion

            #region Save Complications

            // The list is rebuilt from allComplicationsTable for med field "p"; RemoveEmptyEntries
            // drops the empty piece left by the trailing delimiter that GetFilteredComplication
            // adds after each entry.
            string[] primaryComplication = GetFilteredComplication("p").Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            SaveComplicationsDetails(primaryComplication, allComplicationsTable, vitalService);

            #endregion

            #region Save IABP Maintenance

            // Chained assignment writes 0 to PTA on both the IABP row and the procedures row.
            TablesRequired[TableStringDeclarations.PR_IABP][ColumnStringDeclarations.PTA] = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PTA] = 0;
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_IABP], TableStringDeclarations.PR_IABP, ColumnStringDeclarations.SQL_PR_IABP_ID, ColumnStringDeclarations.SQL_PR_IABP_ID);

            #endregion
        }

        /// <summary>
        /// Rejects pending changes on the three rows this screen edits and saves nothing; the
        /// result is always true.
        /// </summary>
        public override bool RemoveProcedure()
        {
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].RejectChanges();
            TablesRequired[TableStringDeclarations.PR_IABP].RejectChanges();

            return true;
        }

        #region Register Methods

        protected override void RegisterTables()
        {
            // Stays null when the procedure has no FIELD5 sequence, so the IABP row is requested
            // without one.
            decimal? seq = null;

            decimal prId = chartDetails.PRID;
            decimal eventId = chartDetails.SelectedEventId;

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>());

            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;
            // An event id of 0 marks a new entry, which is stamped with the current time.
            if (eventId == 0)
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = DateTime.Now;
            // Accepting here makes the PRID and default date part of the row's baseline, so
            // RemoveProcedure's RejectChanges keeps them.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5] != null)
            {
                seq = TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD5].SafeConvert<decimal>();
            }

            TablesRequired[TableStringDeclarations.TB_DATAPOINTS] = vitalService.DataPoints;
            TablesRequired[TableStringDeclarations.TB_DATAPOINTS].AcceptChanges();

            TablesRequired[TableStringDeclarations.SERVICES] = vitalService.Services;
            TablesRequired[TableStringDeclarations.SERVICES].AcceptChanges();

            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS] = vitalService.GetEditableComplications(eventId, prId, "p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.PRID] = prId;
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS].AcceptChanges();

            allComplicationsTable = vitalService.GetComplications(chartDetails.SelectedEventId, chartDetails.PRID);

            // Shows the joined "p" complications, or the configured default when there are none.
            var complicationsToDisplay = GetFilteredComplication("p");
            TablesRequired[TableStringDeclarations.PR_PROC_COMPLICATIONS][ColumnStringDeclarations.COMPLICATION] = string.IsNullOrEmpty(complicationsToDisplay) ? GetComplicationDefaultValue() : complicationsToDisplay;

            TablesRequired[TableStringDeclarations.PR_IABP] = vitalService.GetEditableIabpMaintenance(prId, seq);
            TablesRequired[TableStringDeclarations.PR_IABP][ColumnStringDeclarations.PRID] = prId;

            // Every collected row is exposed as a bindable table property under its table name.
            TablesRequired.ForEach(t => Tables.AddTableProperty(t.Key, t.Value));
        }

        protected override void RegisterLookups()
        {
            // Keys and lookup names are upper-cased, so each entry in lookupsRequired is
            // registered under its upper-case key.
            lookupsRequired.ForEach(l => LookupsRequired.Add(l.Key.ToUpper(), new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFor(l.Value.ToUpper()))));

            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES] != null)
            {
                // With staff-based hiding on, the action list is the one filtered by this PRID;
                // otherwise the general critical-care action list is used.
                if (TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF].ToSafeString() == "1")
                {
                    LookupsRequired.Add(LookupStringDeclarations.CRITICALACTIONSTAFF, new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetCriticalCareStaffAction(chartDetails.PRID)));
                }
                else
                {
                    LookupsRequired.Add(LookupStringDeclarations.CRITICALACTIONSTAFF, new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetCriticalCareAction()));
                }
                LookupsRequired.Add(LookupStringDeclarations.CREWID, new System.Collections.ObjectModel.ObservableCollection<object>(vitalService.GetProcedureCrewId(chartDetails.PRID)));
                // The authorization list starts with a blank entry so no authorization can be
                // chosen, followed by the filtered lookup and then every row of
                // TB_PRPROCEDURE_AUTH ordered by name.
                LookupsRequired.Add(LookupStringDeclarations.AUTHORIZATION, new System.Collections.ObjectModel.ObservableCollection<object> { new LookupValue { Display = "", Value = null } });
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetFilteredLookupFor(LookupStringDeclarations.AUTHORIZATION, TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID])));
                LookupsRequired[LookupStringDeclarations.AUTHORIZATION].AddRange(new System.Collections.ObjectModel.ObservableCollection<object>(lookupService.GetLookupFromQuery(string.Format(@"select NAME as Display, ID as value from TB_PRPROCEDURE_AUTH order by NAME"))));
                LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
            }

            // CommentGenerator.Lookups is shared; a key already present keeps its existing list
            // and this screen's list is not added.
            LookupsRequired.ForEach(l => { if (!CommentGenerator.Lookups.ContainsKey(l.Key)) { CommentGenerator.Lookups.Add(l.Key, l.Value); } });
        }

        protected override void RegisterCommands()
        {
            CommandsRequired = new Dictionary<string, ICommand>()
            {
                {"IABPCommand", new RelayCommand<BasicVitalsViewModel>(o => ShowIABPWindow(), m => CanOpenIABPWindow()) },
            };

            if (CommandsRequired != null)
            {
                // Each command is exposed as a property whose getter and setter read and write the
                // dictionary entry.
                CommandsRequired.Keys.ForEach(k => Commands.Property(k, () => CommandsRequired[k], c => CommandsRequired[k] = c));
            }
        }

        protected override void RegisterProperties()
        {
            // True when the data-points row has DP_HIDE_FIELDS_BY_STAFF equal to 1; it is
            // evaluated on each read, not once.
            Func<bool> isActionVisible = () =>
            {
                bool val = false;

                if (Tables[TableStringDeclarations.TB_DATAPOINTS] != null)
                {
                    val = TablesRequired[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_HIDE_FIELDS_BY_STAFF].SafeConvert<decimal>() == 1;
                }

                return val;
            };

            // The staff action and plain action selectors are complements, so exactly one is
            // visible; both setters ignore writes.
            Properties.Property(PropertyStringDeclarations.IsCriticalActionStaffVisible, () => isActionVisible(), s => { });

            Properties.Property(PropertyStringDeclarations.IsCriticalActionVisible, () => !isActionVisible(), s => { });
        }

        protected override void RegisterAttachedLookup()
        {
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CREWIDVALUE", LookupStringDeclarations.CREWID, ColumnStringDeclarations.ID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "RESPONSEVALUE", LookupStringDeclarations.RESPONSE, ColumnStringDeclarations.RESPONSE);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "AUTHORIZATIONVALUE", LookupStringDeclarations.AUTHORIZATION, ColumnStringDeclarations.CONSULT_EVENTID);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, "CRITICALCODEVALUE", LookupStringDeclarations.CRITICALCRPROCODE, ColumnStringDeclarations.NEMSIS3);
            AddPropertyForMultipleSelection(Tables, TableStringDeclarations.PR_PROC_COMPLICATIONS, "COMPLICATIONSVALUE", LookupStringDeclarations.COMPLICATIONS, ColumnStringDeclarations.COMPLICATION);
            // The staff and plain action combos both bind FIELD3, so whichever is visible writes
            // the same column.
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, PropertyStringDeclarations.CRITICALACTIONSTAFFVALUE, LookupStringDeclarations.CRITICALACTIONSTAFF, ColumnStringDeclarations.FIELD3);
            AddPropertyForComboBox(Tables, TableStringDeclarations.PR_PROCEDURES, PropertyStringDeclarations.CRITICALACTIONVALUE, LookupStringDeclarations.CRITICALACTION, ColumnStringDeclarations.FIELD3);

            // Any change to FIELD3 calls ShowIABPWindow, so picking the IABP maintenance action
            // opens the window without using the command.
            AddWeakEventListener(TablesRequired[TableStringDeclarations.PR_PROCEDURES], OnActionChanged, ColumnStringDeclarations.FIELD3);
        }

        private void OnActionChanged(object source, PropertyChangedEventArgs args)
        {
            ShowIABPWindow();
        }

        #endregion

        #region Private Methods

        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>
        {
            { LookupStringDeclarations.SUCCESSFUL, LookupStringDeclarations.SUCCESSFUL },
            { LookupStringDeclarations.COMPLICATIONS, LookupStringDeclarations.COMPLICATIONS},
            { LookupStringDeclarations.RESPONSE, LookupStringDeclarations.RESPONSE},
            { LookupStringDeclarations.CRITICALACTION, LookupStringDeclarations.CRITICALACTION},
            { LookupStringDeclarations.CRITICALCRPROCODE, LookupStringDeclarations.CRITICALCRPROCODE}
        };

        private void ShowIABPWindow()
        {
            // Other actions do nothing here, so commentIABP keeps whatever the last IABP window
            // produced.
            if (TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() == StringDeclarations.IABP_Maintenance)
            {
                // The controller is built around the shared IABP row, so edits made in the window
                // go to the row SaveProcedure saves.
                lazyIabpMaintenanceController.Invoke(TablesRequired[TableStringDeclarations.PR_IABP]).ShowAsMainWindow(parentView);
                // The comment is regenerated after every showing from the current IABP and
                // procedure rows.
                commentIABP = CommentGenerator.GetIabpMaintenanceComment(TablesRequired[TableStringDeclarations.PR_IABP], TablesRequired[TableStringDeclarations.PR_PROCEDURES]);
            }
        }

        private void ShowHideControls()
        {
            // The code field is shown only when the services flag is "1" and the code lookup has
            // more than one entry; a lookup with a single entry keeps it hidden.
            if (TablesRequired[TableStringDeclarations.SERVICES][ColumnStringDeclarations.SHOW_PG8_V3_PROCEDURES].ToSafeString() == "1" && lookupService.GetLookupFor(LookupStringDeclarations.CRITICALCRPROCODE).Count() > 1)
            {
                IsCriticalCareCodeVisible = true;
            }
            else
            {
                IsCriticalCareCodeVisible = false;
            }
        }

        private bool CanOpenIABPWindow()
        {
            return TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.FIELD3].ToSafeString() == StringDeclarations.IABP_Maintenance;
        }

        private string GetFilteredComplication(string medField)
        {
            // Resetting first keeps results from earlier calls out of this one.
            filterComplications = string.Empty;
            if (allComplicationsTable != null && medField != null)
            {
                foreach (DataRow dr in allComplicationsTable.Rows)
                {
                    // Example: rows (A, p), (B, x), (C, p) with medField "p" give "A", delimiter,
                    // "C", delimiter; a null table or no match gives an empty string.
                    if (dr[ColumnStringDeclarations.MEDFIELD].ToSafeString() == medField)
                    {
                        filterComplications += dr[ColumnStringDeclarations.COMPLICATION].ToSafeString() + StringDeclarations.StringDelimiter;
                    }
                }
            }
            return filterComplications;
        }

        private string GetComplicationDefaultValue()
        {
            var compValue = string.Empty;
            // Looked up by literal column name on the services row.
            var compDefault = TablesRequired[TableStringDeclarations.SERVICES]["PR_COMPLICATION_DEFAULT"];
            // Only a value that converts to 1 turns the default on: "1" gives "4500", while empty,
            // null or "0" give an empty string; non-numeric text such as "Y" makes Convert.ToInt32
            // throw a FormatException.
            if (string.IsNullOrEmpty(compDefault.ToSafeString()) ? false : Convert.ToInt32(compDefault) == 1 ? true : false)
            {
                compValue = COMPVALUE.ToSafeString();
            }
            return compValue;

        }

        #endregion
    }
}
