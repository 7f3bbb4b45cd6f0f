/*
 * Builds and saves a pertinent-negative procedure for the chart's selected event. At construction,
 * RegisterTables loads the editable procedure row, a template entry row and the list of pertinent
 * entries. It then creates one entry row per pertinent entry, keyed PR_NEGATIVE plus "_" plus the
 * entry ID, and fills in any CODE already saved for that event. SaveProcedure turns the chosen
 * codes into a comment on the procedure row, stamps both kinds of row with the event ID and date
 * of the passed vitals row, and saves the procedure first, then each entry. RemoveProcedure rolls
 * the procedure row back to the state accepted at load.
 */
namespace telviRo.Application.ViewModels
{
    using System;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using telviRo.Framework.Dynamic.Models;

    /// <summary>
    /// Pertinent negative procedure VM
    /// </summary>
    public class ProcedurePertinentViewModel : ProcedureBaseViewModel
    {
        #region Private Fields
        ILookupService lookupService;
        IVitalService vitalService;
        ChartDetails chartDetails;
        DataTable pertinentTable;
        /// <summary>
        /// Key and lookup name are the same here; RegisterLookups uppercases both, so
        /// LookupsRequired is read with the uppercased name.
        /// </summary>
        Dictionary<string, string> lookupsRequired = new Dictionary<string, string>()
        {
            { LookupStringDeclarations.PERTINENTPROCEDURE, LookupStringDeclarations.PERTINENTPROCEDURE }
        };

        /// <summary>
        /// Gets the PertinentTable
        /// </summary>
        public DataTable PertinentTable { get { return pertinentTable; } }

        /// <summary>
        /// Gets the model of each entry's PR_NEGATIVE row (its NAME and CODE), in the order of
        /// PertinentTable, for the view to list and choose a code for.
        /// </summary>
        public IEnumerable<object> PertinentNegatives
        {
            // Reads the per-entry rows RegisterTables placed in Tables, one per row of
            // pertinentTable and in the same order; for an entry with ID 5 the key is PR_NEGATIVE
            // plus "_5".
            get { return pertinentTable.Rows.Cast<DataRow>().Select(r => Tables.GetValue<object>(TableStringDeclarations.PR_NEGATIVE + "_" + r["ID"].ToSafeString())).ToArray(); }
        }
        #endregion

        #region Initialize ViewModel
        public ProcedurePertinentViewModel(ILookupService lookupService, IVitalService vitalService, ChartDetails chartDetails)
        {
            // The services and chart details are stored before the Register calls because
            // RegisterLookups uses lookupService and RegisterTables uses vitalService and
            // chartDetails.
            this.lookupService = lookupService;
            this.vitalService = vitalService;
            this.chartDetails = chartDetails;
            this.RegisterLookups();
            this.RegisterTables();
            this.RegisterProperties();
            this.RegisterAttachedLookup();
            this.AddEventListener();
        }

        /// <summary>
        /// Add Event Listener
        /// </summary>
        private void AddEventListener()
        {
        }

        #endregion

        /// <summary>
        /// Saves the pertinent negative procedure and its entries
        /// </summary>
        /// <param name="vitalsTable">Passed Vitals Table to get EventID</param>
        public override void SaveProcedure(object vitalsTable)
        {
            // Collects "NAME: Display," for each entry whose CODE matches a lookup value; entries
            // with no code or an unmatched code add nothing.
            StringBuilder comment = new StringBuilder();

            //Negative Procedure
            foreach (DataRow row in pertinentTable.Rows)
            {
                string id = TableStringDeclarations.PR_NEGATIVE + "_" + row["ID"].ToSafeString();
                string displayValue = GetDisplayValue(LookupStringDeclarations.PERTINENTPROCEDURE, TablesRequired[id][ColumnStringDeclarations.CODE].ToSafeString());
                string negativeName = TablesRequired[id][ColumnStringDeclarations.NAME].ToSafeString();

                if (!string.IsNullOrEmpty(displayValue))
                {
                    comment.Append(negativeName + ": " + displayValue + ",");
                }
            }

            // The vitals row passed by the caller supplies the EVENTID and DT copied onto the
            // procedure row and onto every entry row.
            TablesRequired[TableStringDeclarations.PR_VITALS] = vitalsTable as TableRow;
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.DT];
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PROCEDURE] = StringDeclarations.PertinentNegativeProcedure;
            // Drops the trailing comma, so "A: Yes,B: No," becomes "A: Yes,B: No"; if no entry had
            // a display value, COMMENTS is set to an empty string.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.COMMENTS] = string.IsNullOrEmpty(comment.ToSafeString()) ? string.Empty : comment.ToSafeString().Substring(0, comment.Length - 1);
            vitalService.SaveVitals(TablesRequired[TableStringDeclarations.PR_PROCEDURES], TableStringDeclarations.PR_PROCEDURES, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID, ColumnStringDeclarations.SQL_PR_PROCEDURES_ID);

            // Every entry row is saved, including those left without a code, and each gets the
            // vitals EVENTID before the save.
            foreach (DataRow row in pertinentTable.Rows)
            {
                string id = TableStringDeclarations.PR_NEGATIVE + "_" + row["ID"].ToSafeString();
                TablesRequired[id][ColumnStringDeclarations.EVENTID] = TablesRequired[TableStringDeclarations.PR_VITALS][ColumnStringDeclarations.EVENTID];
                vitalService.SavePRNegative(TablesRequired[id], TableStringDeclarations.PR_NEGATIVE, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID, ColumnStringDeclarations.SQL_PR_NEGATIVE_ID);
            }
        }

        /// <summary>
        /// Get the display value for a matching code
        /// </summary>
        /// <param name="lookUpTableName">LookUpName to search</param>
        /// <param name="value">code to search</param>
        /// <returns>If found return display else empty string</returns>
        private string GetDisplayValue(string lookUpTableName, string value)
        {
            // Returns an empty string when the code is empty or the lookup was never registered.
            // Otherwise it compares each lookup Value, as a string, with the code, so a code "1"
            // matches a Value of 1.
            if (!string.IsNullOrEmpty(value) && this.LookupsRequired.ContainsKey(lookUpTableName))
            {
                LookupValue lookup = this.LookupsRequired[lookUpTableName].FirstOrDefault(l => (l as LookupValue).Value.ToSafeString() == value) as LookupValue;
                if (lookup == null)
                {
                    return string.Empty;
                }

                return lookup.Display;
            }

            return string.Empty;
        }

        /// <summary>
        /// Registers the ICommands
        /// </summary>
        protected override void RegisterCommands()
        {
        }

        /// <summary>
        /// Registers the table properties
        /// </summary>
        protected override void RegisterProperties()
        {
        }

        /// <summary>
        /// Aborts the procedure page changes
        /// </summary>
        /// <returns>True if success, else false</returns>
        public override bool RemoveProcedure()
        {
            // Because RegisterTables accepted the row after setting PRID and DT, rejecting changes
            // keeps those values and discards only edits made since.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].RejectChanges();
            return true;
        }

        /// <summary>
        /// Registers the db table
        /// </summary>
        protected override void RegisterTables()
        {
            decimal prId = chartDetails.PRID;
            decimal eventId = chartDetails.SelectedEventId;

            DataTable dt = null;
            // The procedure row is fetched for the selected event and procedure, then its PRID is
            // set from the chart.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES] = vitalService.GetEditableProcedures(eventId, chartDetails.SelectedProcedure.ToSafeString());
            TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.PRID] = prId;

            // With no selected event (ID 0), the procedure date starts at the current time.
            if (eventId == 0)
            {
                TablesRequired[TableStringDeclarations.PR_PROCEDURES][ColumnStringDeclarations.DT] = System.DateTime.Now;
            }

            // Makes the PRID and DT just set the row's baseline, so RemoveProcedure does not undo
            // them.
            TablesRequired[TableStringDeclarations.PR_PROCEDURES].AcceptChanges();

            TablesRequired[TableStringDeclarations.PR_NEGATIVE] = vitalService.GetTableRow(TableStringDeclarations.PR_NEGATIVE, new Dictionary<string, object>());

            // dt holds the entry rows already saved for this PRID and event; pertinentTable is the
            // list of entries to show, one per row.
            dt = vitalService.GetPertinentProcedureRecord(prId, eventId);
            pertinentTable = vitalService.GetPertinentProcedureRecordFromTable();

            // Exposes the rows registered so far, the procedure row and the template entry row, as
            // table properties; the per-entry rows are added one by one in the loop below.
            this.TablesRequired.ForEach(t =>
            {
                Tables.AddTableProperty(t.Key, t.Value);
            });

            DataRow[] vitalRow = null;
            foreach (DataRow pertinentRow in pertinentTable.Rows)
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Looks up the saved row with the same ID; when one matches, the first match
                    // supplies SQL_PR_NEGATIVE_ID and CODE, otherwise both stay null.
                    vitalRow = dt.Select("ID = '" + pertinentRow["ID"].ToSafeString() + "'");
                    vitalRow = (vitalRow != null && vitalRow.Length != 0) ? vitalRow : null;
                }

                // Each entry works on its own copy of the template row, so entries never share
                // column values.
                TableRow tr = this.TablesRequired[TableStringDeclarations.PR_NEGATIVE].Copy();

                tr["SQL_PR_NEGATIVE_ID"] = vitalRow != null ? vitalRow[0]["SQL_PR_NEGATIVE_ID"] : null;
                tr["PROC_ID"] = pertinentRow["ID"];
                tr["NAME"] = pertinentRow["NAME"];
                tr["CODE"] = vitalRow != null ? vitalRow[0]["CODE"] : null;
                tr["PRID"] = prId;
                // Every entry row is tagged with the same element value, "eProcedures.03".
                tr["ELEMENT"] = "eProcedures.03";

                string tempTableName = TableStringDeclarations.PR_NEGATIVE + "_" + pertinentRow["ID"].ToSafeString();
                this.TablesRequired[tempTableName] = tr;

                // Accepting changes makes the loaded values the row's baseline.
                this.TablesRequired[tempTableName].AcceptChanges();

                Tables.AddTableProperty(tempTableName, TablesRequired[tempTableName]);

                // Adds a combo box property named after the entry key plus "VALUE", tied to the
                // entry's CODE column and the pertinent-procedure lookup.
                this.AddPropertyForComboBox(Tables, tempTableName, tempTableName + "VALUE", LookupStringDeclarations.PERTINENTPROCEDURE, ColumnStringDeclarations.CODE);

                vitalRow = null;
            }

        }

        /// <summary>
        /// Registers the lookups
        /// </summary>
        protected override void RegisterLookups()
        {
            // Each lookup list is copied into an ObservableCollection under its uppercased key and
            // then published through Lookups.
            lookupsRequired.ForEach(l => this.LookupsRequired.Add(l.Key.ToUpper(), new ObservableCollection<object>(this.lookupService.GetLookupFor(l.Value.ToUpper()))));
            this.LookupsRequired.ForEach(l => Lookups.AddLookupsProperty(l.Key, l.Value));
        }
        protected override void RegisterAttachedLookup()
        {
        }

    }
}
