/*
 * Runs the complaint-history chart pages by keeping the page's table rows, lookups and view model
 * in step with the database as fields change. AttachEvent receives the shared rows, lookups, view
 * model and chart service, registers computed visibility properties, and hooks weak
 * property-change listeners onto the rows. Single-row tables save through OnChanged_SaveTableRow,
 * which starts a thread that runs SaveTableRowThread. Multi-row tables save through
 * OnChanged_SaveDataTable, which compares the semicolon-separated selection with the DataTable
 * cached in multiSelectedValues and then deletes, updates or inserts rows. PR_FACTORS changes are
 * queued and drained by a 100 ms timer. AttachEvent must run before any handler fires, because
 * every handler reads the fields it sets.
 */
namespace telviRo.Application.Controllers
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data.Metadata;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Dynamic.Views;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements the controller behavior for the Complaint History.
    /// </summary>
    public class ComplaintHistoryController : Controller
    {
        #region Fileds(Private)

        /// <summary>
        /// The lock for table row saves
        /// </summary>
        private static readonly object saveTableRowLock = new object();

        /// <summary>
        /// The lock for data table saves
        /// </summary>
        private static readonly object saveDataTableLock = new object();

        /// <summary>
        /// The view model
        /// </summary>
        private ChartViewModel viewModel;

        /// <summary>
        /// The tables
        /// </summary>
        /// <example>
        /// <code>
        /// key = "PR_INJURY" then value = new TableRow() from PR_INJURY
        /// </code>
        /// </example>
        private Dictionary<string, TableRow> tables;

        /// <summary>
        /// The lookups
        /// </summary>
        /// <example>
        /// <code>
        /// key = "TB_BILILNG_TYPES_CUSTOM" then value = an observablecollection from TB_BILILNG_TYPES_CUSTOM
        /// </code>
        /// </example>
        private Dictionary<string, System.Collections.ObjectModel.ObservableCollection<object>> lookups;

        /// <summary>
        /// The chart service
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// The multi selected values
        /// </summary>
        /// <example>
        /// <code>
        /// key = "PR_INJURY_SYSTEM" then value = tablerow from PR_INJURY_SYSTEM
        /// </code>
        /// </example>
        private Dictionary<string, DataTable> multiSelectedValues = new Dictionary<string, DataTable>();

        /// <summary>
        /// The chart details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The table definitions
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<telviRo.Framework.Dynamic.Views.DynamicTableDefinition> tableDefinitions;

        /// <summary>
        /// The timer
        /// </summary>
        private Timer timer;

        /// <summary>
        /// The local criteria of the selected crew member
        /// </summary>
        private Dictionary<string, object> localCriteria;

        /// <summary>
        /// The PR factors queue
        /// </summary>
        private Queue<object> pr_factorsQueue = new Queue<object>();

        /// <summary>
        /// Is anatomy visible
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> iSVisibleAnatomy = alltables =>
        {
            // The category table comes from the shared context rather than from the tables
            // argument. While it has not been loaded, the anatomy section stays hidden.
            if (FenveVoContext.Current.PRCategory != null)
            {
                // Finds the category row whose ID equals PR_MAIN's CATEGORY, with both sides
                // compared as strings after ToSafeString. When no row matches, show is null.
                var show = FenveVoContext.Current.PRCategory.Rows.Cast<System.Data.DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].ToSafeString() == alltables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY].ToSafeString());
                // Only a SHOW_ANALOC value of exactly 1 shows the anatomic location section. A
                // value of 0, any other number, or no matching category row hides it.
                if (show != null && show["SHOW_ANALOC"].GetDecimal() == 1)
                {
                    return true;
                }
            }

            // Reached when the category table is missing, no row matches, or the flag is not 1.
            return false;
        };

        /// <summary>
        /// Is visible RSQ911 Mission Code
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> iSVISIBLERSQ911MISSIONCODE = alltables =>
        {
                // The answer comes straight from a flag on the shared context. The tables argument
                // is not read, so the result can only change when that context flag changes.
                if (FenveVoContext.Current.IsVisibleRsq911Missioncode)
                {
                    return true;
                }
            // A false context flag hides the mission code field.
            return false;
        };

        /// <summary>
        /// Is visible mechanism
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> iSVisibleMechanism = alltables =>
        {
            // Works like the anatomy check but reads the mechanism flag. While the shared category
            // table is not loaded, the mechanism section stays hidden.
            if (FenveVoContext.Current.PRCategory != null)
            {
                // Matches the category row to PR_MAIN's CATEGORY by string comparison. No match
                // leaves show null.
                var show = FenveVoContext.Current.PRCategory.Rows.Cast<System.Data.DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].ToSafeString() == alltables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY].ToSafeString());
                // SHOW_MECH must equal 1 exactly. For example, a category with SHOW_MECH 1 shows
                // the mechanism fields, and one with 0 hides them.
                if (show != null && show["SHOW_MECH"].GetDecimal() == 1)
                {
                    return true;
                }
            }

            // Reached for a missing table, an unmatched category, or a flag other than 1.
            return false;
        };

        /// <summary>
        /// Duration of complaint(PR_MAIN/PROBLEM) visible as per pref file.
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> isVisibleComDuration = alltables =>
        {
            // The datapoint DP_COMPDURATION decides in three modes: "0" hides the field, "1" shows
            // it, and "2" defers to the service setting. Any other value, including empty, falls
            // through to false.
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "0")
            {
                return false;
            }
        
            // Mode "1" shows the duration field whatever the service setting says.
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "1")
            {
                return true;
            }

            // Mode "2" hands the decision to the service-level PR_COMPDURATION. For example,
            // DP_COMPDURATION "2" with PR_COMPDURATION "1" shows the field, while PR_COMPDURATION
            // "0" or empty hides it.
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_COMPDURATION].ToSafeString() == "2")
            {
                if (alltables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_COMPDURATION].ToSafeString() == "0")
                {
                    return false;
                }

                if (alltables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_COMPDURATION].ToSafeString() == "1")
                {
                    return true;
                }

                // A service value other than "0" or "1" hides the field in mode "2".
                return false;
            }

            // An empty or unrecognized datapoint value hides the duration field.
            return false;
        };

        /// <summary>
        /// Are cardiac arrest times enabled
        /// PR_CARDIAC_ARREST 
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool> isenabled = alltables =>
        {
            // When the datapoint marks cardiac arrest times as unknown ("1"), the times are
            // treated as disabled. Any other value, including empty, leaves them enabled.
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CARDIACARREST_TIMES_UNKNOWN].ToSafeString() == "1")
            {
                return false;
            }

            return true;
        };

        /// <summary>
        /// Is unknown checked
        /// PR_CARDIAC_ARREST
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool, bool, bool> ischecked = (alltables, value, ischeck) =>
        {
            // Returns true only when both flags are true. SetCardiacArrestTimesUnknown passes two
            // flags: whether the time column is empty, and whether its UNK_ column is "1". So an
            // unknown box shows checked only for an empty time whose flag is set.
            if (value && ischeck)
            {
                return true;
            }

            return false;
        };

        /// <summary>
        /// Is Unknown Field value
        /// PR_CARDIAC_ARREST
        /// </summary>
        private Func<Dictionary<string, TableRow>, bool, bool> isunknown = (alltables, value) =>
        {
            // Returns false only when the datapoint says times are unknown and the passed value is
            // true. For example, datapoint "1" with an empty DT_ALS (value true) gives false,
            // while a recorded time or datapoint "0" gives true.
            if (alltables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CARDIACARREST_TIMES_UNKNOWN].ToSafeString() == "1" && value == true)
            {
                return false;
            }

            return true;
        };

        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object lockObjectPr_Factors= new object();

        #endregion Fileds

        #region Methods(Public)

        /// <summary>
        /// Attaches the event.
        /// </summary>
        /// <param name="pageGroup">The page group.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="model">The model.</param>
        /// <param name="tableDefinitions">The table definitions.</param>
        /// <param name="tables">The tables.</param>
        /// <param name="lookups">The lookups.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="chartDetails">The chart details.</param>
        public void AttachEvent(string pageGroup, string pageName, ChartViewModel model, Dictionary<string, System.Collections.ObjectModel.ObservableCollection<telviRo.Framework.Dynamic.Views.DynamicTableDefinition>> tableDefinitions, Dictionary<string, TableRow> tables, Dictionary<string, System.Collections.ObjectModel.ObservableCollection<object>> lookups, IChartService chartService, ChartDetails chartDetails)
        {
            // These fields are shared by every handler in the class and are replaced on each call.
            // Handlers therefore act on the rows, lookups and service of the most recent
            // AttachEvent.
            this.viewModel = model;
            this.tables = tables;
            this.lookups = lookups;
            this.chartService = chartService;
            this.chartDetails = chartDetails;
            // Only the definitions of the requested page group are kept for later lookups by
            // alias. A page group missing from the dictionary throws KeyNotFoundException here,
            // before any listener is attached.
            this.tableDefinitions = tableDefinitions[pageGroup];
            // Runs before any listener is attached. It only does work on page 3.10, where it
            // rebuilds the names lookup for the chart.
            this.ResetNamesLookup(pageName);

            // Each computed property is registered once per view model; a later call finds the
            // name, compared ignoring case, and skips registration. The getter therefore keeps the
            // tables dictionary captured on the first registration.
            if (viewModel.Properties.Properties.Where(p => p.Name.Equals("ISVisibleAnatomicLocation", StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                // The getter re-evaluates iSVisibleAnatomy on every read, so the value follows the
                // current category. The setter does nothing, so the property is read-only in
                // effect.
                viewModel.Properties.Property("ISVisibleAnatomicLocation", () => this.iSVisibleAnatomy(tables), source => { });
            }

            if (viewModel.Properties.Properties.Where(p => p.Name.Equals("ISVisibleMechanism", StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                // Same once-only registration for the mechanism visibility. The getter reads the
                // shared category table on each call.
                viewModel.Properties.Property("ISVisibleMechanism", () => this.iSVisibleMechanism(tables), source => { });
            }


            if (viewModel.Properties.Properties.Where(p => p.Name.Equals("ISVISIBLERSQ911MISSIONCODE", StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                // Registered once like the others; its getter only reads the context flag.
                viewModel.Properties.Property("ISVISIBLERSQ911MISSIONCODE", () => this.iSVISIBLERSQ911MISSIONCODE(tables), source => { });
            }

            // Each removal is paired with the addition that follows, so repeated AttachEvent calls
            // do not leave the same handler attached twice. CREW_ID is passed as the property this
            // listener is tied to on the exposure row.
            RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXPOSURE], this.ChangeVisibilityNames_PR_EXPOSURE, "CREW_ID");
            AddWeakEventListener(tables[TableStringDeclarations.PR_EXPOSURE], this.ChangeVisibilityNames_PR_EXPOSURE, "CREW_ID");

            LookupValue selectedValue = null;
            // Only page 3.11 reads the currently selected crew from the view model. On every other
            // page selectedValue stays null, and the names section starts hidden.
            if (pageName == "3.11")
            {
                selectedValue = viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).GetValue<LookupValue>("CREW_IDVALUE");
            }

            bool propertyValue = false;
            if (selectedValue != null)
            {
                // A selected crew value of "0" also hides the names. For example, value 12 gives
                // true and 0 gives false.
                propertyValue = selectedValue.Value.ToSafeString() != "0";
            }
            else
            {
                propertyValue = false;
            }

            // Sets the starting visibility only. ChangeVisibilityNames_PR_EXPOSURE recomputes it
            // whenever CREW_ID changes later.
            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue(PropertyStringDeclarations.ISNAMESVISIBLE, propertyValue);
            // ALCOHOL changes on the injury row drive the indicator lists shown by
            // ChangeVisibility_PR_INJURY.
            RemoveWeakEventListener(tables[TableStringDeclarations.PR_INJURY], this.ChangeVisibility_PR_INJURY, PropertyStringDeclarations.ALCOHOL);
            AddWeakEventListener(tables[TableStringDeclarations.PR_INJURY], this.ChangeVisibility_PR_INJURY, PropertyStringDeclarations.ALCOHOL);

            // No property name is passed here, and UpdateStatus_PR_CARDIAC_ARREST picks out the
            // property names it handles itself.
            RemoveWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);
            AddWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);

            // Removing weak event handlers
            RemoveWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_DF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_DF_TEXT);
            // All five factors rows share ChangeVisibility_PR_FACTORS_OTHER, which tells the
            // tables apart by the changed property name. Each registration names the
            // SELECTED_*_VALUE property of its own row.
            AddWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_DF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_DF_VALUE);

            RemoveWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_TURF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_TURF_TEXT);
            AddWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_TURF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_TURF_VALUE);

            RemoveWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_RF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_RF_VALUE);
            // Risk factors use the same shared handler, tied to SELECTED_RF_VALUE.
            AddWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_RF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_RF_VALUE);

            RemoveWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_SF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_SF_VALUE);
            AddWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_SF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_SF_VALUE);

            RemoveWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_TRNF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_TRNF_VALUE);
            AddWeakEventListener(tables[TableStringDeclarations.PR_FACTORS_TRNF], this.ChangeVisibility_PR_FACTORS_OTHER, PropertyStringDeclarations.SELECTED_TRNF_VALUE);

            // PR_MVI_AIRBAG
            RemoveWeakEventListener(tables[TableStringDeclarations.PR_MVI_AIRBAG], this.OnChange_PR_MVI_AIRBAG, "SELECTED_AD_VALUE");
            // The airbag listener handles SELECTED_AD_VALUE, where No Airbag and Airbag Deployed
            // choices are reconciled.
            AddWeakEventListener(tables[TableStringDeclarations.PR_MVI_AIRBAG], this.OnChange_PR_MVI_AIRBAG, "SELECTED_AD_VALUE");

            // Adding weak event handlers
            tableDefinitions[pageGroup].ForEach(table =>
            {
                // Definitions whose alias has no loaded row are skipped entirely, so they get no
                // save listener.
                if (this.tables.ContainsKey(table.AliasName))
                {
                    // Single-row tables save the whole row on every change. Multi-row tables store
                    // the selection as one database row per selected value.
                    if (!table.HasMultipleRowsForCriteria)
                    {
                        this.RemoveWeakEventListener(tables[table.AliasName], this.OnChanged_SaveTableRow);
                        this.AddWeakEventListener(tables[table.AliasName], this.OnChanged_SaveTableRow);
                    }
                    else
                    {
                        // The stored rows are read from the database once per alias and cached for
                        // later comparison. GetDataTable also writes the joined selection into the
                        // row's value property. FillSelectedText then builds the display text
                        // without pushing it to the view model.
                        if (!multiSelectedValues.ContainsKey(table.AliasName))
                        {
                            multiSelectedValues.Add(table.AliasName, this.GetDataTable(table));
                            this.FillSelectedText(table, false);
                        }

                        // Multi-row tables save through OnChanged_SaveDataTable. That method
                        // routes PR_FACTORS through the timer queue and gives every other table
                        // its own thread.
                        this.RemoveWeakEventListener(tables[table.AliasName], this.OnChanged_SaveDataTable);
                        this.AddWeakEventListener(tables[table.AliasName], this.OnChanged_SaveDataTable);
                    }
                }
            });

            // The custom billing field is visible only when its lookup has more than one entry. A
            // single entry, an empty lookup or a missing lookup hides it.
            if (this.lookups.ContainsKey(LookupStringDeclarations.TB_BILL_TYPES_CUSTOM) && this.lookups[LookupStringDeclarations.TB_BILL_TYPES_CUSTOM].Count > 1)
            {
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(PropertyStringDeclarations.ISCUSTOMBASEFREEVISIBLE, true);
            }
            else
            {
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue(PropertyStringDeclarations.ISCUSTOMBASEFREEVISIBLE, false);
            }

            // The visibility setup that follows reads service and datapoint settings from the
            // shared rows. Only page 3.5 also sets the NEMSIS injury flags.
            this.SetConditionatDestFinalAcuityVisibility();
            this.SetDurationOfComplaintVisibility();
            if (pageName == "3.5")
            {
                this.SetNemsisInjuryVisiblity();
            }
            
            // May save the cardiac row, so it needs chartService and the cardiac listener from
            // earlier in this method. It always ends with that listener attached again.
            this.SetCardiacArrestTimesUnknown();
            this.SetCardiacProperties();
            this.SetImpressionDiagnosisProperties();
            // Builds the combined diagnosis value that SaveDataTableThread later splits back into
            // primary and secondary.
            this.SetDiagnosisData();

            // Registers the ALS assessment and rule-out getters. The CMS lookup step that follows
            // filters ALS codes by state and staff.
            this.SetALSAssessmentAndRuleOutDiagnosis();
            this.SetCMSConditionLookup();
        }

        #endregion Methods

        #region Methods(Private)

        /// <summary>
        /// Sets the conditionat dest final acuity visibility.
        /// </summary>
        private void SetConditionatDestFinalAcuityVisibility()
        {
            // Works only when the service sets PR_PT_CONDITION to "1".
            // DEST_CONDITION_OR_FINAL_ACUITY then chooses: "0" shows condition at destination
            // only, "1" final acuity only, "2" both.
            if (tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_PT_CONDITION].ToSafeString() == "1")
            {
                switch (tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.DEST_CONDITION_OR_FINAL_ACUITY].ToSafeString())
                {
                    case "0":
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLECONDITIONATDEST"] = true;
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLEFINALACUITY"] = false;
                        break;
                    case "1":
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLECONDITIONATDEST"] = false;
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLEFINALACUITY"] = true;
                        break;
                    case "2":
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLECONDITIONATDEST"] = true;
                        tables[TableStringDeclarations.PR_MAIN]["ISVISIBLEFINALACUITY"] = true;
                        break;
                    // Any other value leaves both visibility flags on PR_MAIN unchanged.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the nemsis injury visiblity.
        /// </summary>
        private void SetNemsisInjuryVisiblity()
        {
            // PR_NEMSIS_INJURY "1" shows both the NEMSIS 2 injury field and the NEMSIS 3 cause
            // field, "2" only the injury field, and "3" only the cause field. Any other value
            // leaves both flags as they were.
            if (tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_NEMSIS_INJURY].ToSafeString() == "1")
            {
                tables[TableStringDeclarations.PR_INJURY][PropertyStringDeclarations.ISNEMSIS2INJURYVISIBLE] = true;
                tables[TableStringDeclarations.PR_INJURY_CAUSE][PropertyStringDeclarations.ISNEMSIS3INJURYVISIBLE] = true;
            }
            else if (tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_NEMSIS_INJURY].ToSafeString() == "2")
            {
                tables[TableStringDeclarations.PR_INJURY][PropertyStringDeclarations.ISNEMSIS2INJURYVISIBLE] = true;
                tables[TableStringDeclarations.PR_INJURY_CAUSE][PropertyStringDeclarations.ISNEMSIS3INJURYVISIBLE] = false;
            }
            else if (tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_NEMSIS_INJURY].ToSafeString() == "3")
            {
                tables[TableStringDeclarations.PR_INJURY][PropertyStringDeclarations.ISNEMSIS2INJURYVISIBLE] = false;
                tables[TableStringDeclarations.PR_INJURY_CAUSE][PropertyStringDeclarations.ISNEMSIS3INJURYVISIBLE] = true;
            }
        }

        /// <summary>
        /// Sets the duration of complaint visibility.
        /// </summary>
        private void SetDurationOfComplaintVisibility()
        {
            // Registered once per view model. The getter calls isVisibleComDuration on each read,
            // so a changed datapoint or service setting is picked up the next time the property is
            // read.
            if (viewModel.Properties.Properties.Where(p => p.Name.Equals(PropertyStringDeclarations.ISVISIBLEDURATIONOFCOMPLAINT, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                viewModel.Properties.Property(PropertyStringDeclarations.ISVISIBLEDURATIONOFCOMPLAINT, () => this.isVisibleComDuration(tables), source => { });
            }
        }

        /// <summary>
        /// Sets the cardiac arrest times unknown.
        /// </summary>
        private void SetCardiacArrestTimesUnknown()
        {
            // The defaulting branch runs only when the datapoint says times are unknown and all
            // seven cardiac times are blank, as on a chart with no recorded times. Any recorded
            // time skips it.
            if (tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_CARDIACARREST_TIMES_UNKNOWN].ToSafeString() == "1" 
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_ALS"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_WITNESSED"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CPR"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DEFIB"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DISC"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CIRC"].ToSafeString())
                && string.IsNullOrWhiteSpace(tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_VENT"].ToSafeString()))
            {
                // The listener is detached while the row is filled, so
                // UpdateStatus_PR_CARDIAC_ARREST does not react to these writes. It is reattached
                // after the save.
                this.RemoveWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);

                // Every time is blank in this branch, so each isunknown call receives true and
                // returns false. As a result, all seven *UNKNOWN status properties are set to
                // false.
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISALSINITIATEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_ALS"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISWITNESSEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_WITNESSED"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISCPRSTARTEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CPR"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISFIRSTDEFIBUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DEFIB"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISCPRDISCONTINUEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DISC"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISCIRCULATIONRETURNEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CIRC"].ToSafeString() == string.Empty ? true : false);
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISVENTILATIONRETURNEDUNKNOWN] = isunknown(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_VENT"].ToSafeString() == string.Empty ? true : false);
                // Sets all seven UNK_ flags to 1, marking every time as unknown. The row is then
                // saved under its SQL identity column with no extra update column.
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_ALS] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_WITNESSED] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CPR] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DEFIB] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DISC] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CIRC] = 1;
                tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_VENT] = 1;
                chartService.SaveTableRow(tables[TableStringDeclarations.PR_CARDIAC_ARREST],TableStringDeclarations.PR_CARDIAC_ARREST,ColumnStringDeclarations.SQL_PR_CARDIAC_ARREST_ID,string.Empty);
                this.AddWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);
            }
            else
            {
                // In the other case the listener is only attached. Together with the removal
                // below, the row ends with a single registration either way.
                this.AddWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);
            }

            // Derives each checkbox from the stored data while the listener is off. For example,
            // an empty DT_CPR with UNK_CPR "1" checks the CPR box, while a recorded DT_CPR or any
            // other UNK_CPR value leaves it unchecked.
            this.RemoveWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKALSCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_ALS"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_ALS"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKWITNCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_WITNESSED"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_WITNESSED"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKCPRSTRTCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CPR"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_CPR"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKFIRSTDEFICHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DEFIB"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_DEFIB"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKCPRDISCCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_DISC"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_DISC"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKCIRCRETRCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_CIRC"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_CIRC"].ToSafeString() == "1" ? true : false);
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][PropertyStringDeclarations.ISUNKVENTRETRCHECKED] = ischecked(tables, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["DT_VENT"].ToSafeString() == string.Empty ? true : false, tables[TableStringDeclarations.PR_CARDIAC_ARREST]["UNK_VENT"].ToSafeString() == "1" ? true : false);
            // Reattached once the checkbox properties are written, so later user clicks reach
            // UpdateStatus_PR_CARDIAC_ARREST.
            this.AddWeakEventListener(tables[TableStringDeclarations.PR_CARDIAC_ARREST], this.UpdateStatus_PR_CARDIAC_ARREST);
        }

        /// <summary>
        /// Resets the names lookup.
        /// </summary>
        private void ResetNamesLookup(string pageName)
        {
            // Only page 3.10 rebuilds the names lookup. Other pages keep whatever list the lookups
            // dictionary already holds.
            if (pageName.Equals("3.10"))
            {
                // The existing collection is emptied and refilled from the NAMESEXPOSURE query,
                // filtered by the chart's PRID.
                this.lookups[LookupStringDeclarations.NAMES].Clear();
                this.lookups[LookupStringDeclarations.NAMES].AddRange(this.chartService.GetLookupFromQuery(StringDeclarations.NAMESEXPOSURE, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, this.chartDetails.PRID } }));
                // The source collection is fixed when this query is built, and sorting waits until
                // enumeration. Replacing the dictionary entry below does not change the source, so
                // the sorted names come from the refilled collection.
                var nameCollection = from t in this.lookups[LookupStringDeclarations.NAMES].Cast<LookupValue>() orderby t.Display select t;
                this.lookups[LookupStringDeclarations.NAMES] = null;
                // A new collection object is put under the NAMES key, and it receives the sorted
                // names below.
                this.lookups[LookupStringDeclarations.NAMES] = new System.Collections.ObjectModel.ObservableCollection<object>();

                nameCollection.ForEach(l =>
                {
                    this.lookups[LookupStringDeclarations.NAMES].Add(l);
                });

                // A blank entry with a null Value is put first so that the user can choose no
                // name.
                this.lookups[LookupStringDeclarations.NAMES].Insert(0, new LookupValue() { Display = string.Empty, Value = null });
                // Hands the rebuilt, sorted list to the view model so that bound controls use it.
                viewModel.Lookups.SetValue(LookupStringDeclarations.NAMES, this.lookups[LookupStringDeclarations.NAMES]);
            }
        }

        /// <summary>
        /// Sets the diagnosis data.
        /// </summary>
        private void SetDiagnosisData()
        {
            // Joins the primary and secondary selections with ";". For example, "12;" and "30;41;"
            // give "12;;30;41;", which the next line turns into "12;30;41;".
            tables[TableStringDeclarations.PR_DIAGNOSIS_PRIMARY][PropertyStringDeclarations.ALL_DIAGNOSIS_VALUE] = tables[TableStringDeclarations.PR_DIAGNOSIS_PRIMARY][PropertyStringDeclarations.SELECTED_PRIMARY_DIAGNOSIS_VALUE] + ";" + tables[TableStringDeclarations.PR_DIAGNOSIS_SECONDARY][PropertyStringDeclarations.SELECTED_SECONDARY_DIAGNOSIS_VALUE];
            // Replace makes one left-to-right pass, so ";;" becomes ";" but a run of three
            // semicolons ends as two.
            tables[TableStringDeclarations.PR_DIAGNOSIS_PRIMARY][PropertyStringDeclarations.ALL_DIAGNOSIS_VALUE] = tables[TableStringDeclarations.PR_DIAGNOSIS_PRIMARY][PropertyStringDeclarations.ALL_DIAGNOSIS_VALUE].ToSafeString().Replace(";;", ";");
        }

        /// <summary>
        /// Sets the cardiac properties.
        /// </summary>
        private void SetCardiacProperties()
        {
            // Each line writes a cardiac UNK_ column's current value back to itself. The write
            // goes through the row's indexer setter, so whatever that setter does on assignment
            // runs once with the unchanged value.
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_ALS] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_ALS];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_WITNESSED] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_WITNESSED];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CPR] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CPR];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DEFIB] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DEFIB];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DISC] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_DISC];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CIRC] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_CIRC];
            tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_VENT] = tables[TableStringDeclarations.PR_CARDIAC_ARREST][ColumnStringDeclarations.UNK_VENT];
        }

        /// <summary>
        /// Sets the impression diagnosis properties.
        /// </summary>
        private void SetImpressionDiagnosisProperties()
        {
            // Writes ALCOHOL back to itself through the row's indexer setter. AttachEvent
            // registered ChangeVisibility_PR_INJURY for ALCOHOL on this row, before this method
            // runs.
            tables[TableStringDeclarations.PR_INJURY]["ALCOHOL"] = tables[TableStringDeclarations.PR_INJURY]["ALCOHOL"];
        }

        /// <summary>
        /// Handles the PropertyChanged event of Cardiac Arrest.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void UpdateStatus_PR_CARDIAC_ARREST(object sender, PropertyChangedEventArgs args)
        {
            // The instance lock stops two notifications on the cardiac row from running this
            // mapping at once. It is not shared with other controller instances. Monitor locks are
            // reentrant, so a write below that raises a change on the same thread re-enters
            // without blocking.
            lock (lockObject)
            {
                var changestatus = string.Empty;
                var raiseproperty = string.Empty;
                var unkproperty = string.Empty;
                // Maps the changed checkbox property to three names: its status property, its time
                // column and its UNK_ flag column. Any other property leaves changestatus empty,
                // and the method does nothing.
                if (args.PropertyName == PropertyStringDeclarations.ISUNKALSCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISALSINITIATEDUNKNOWN;
                    raiseproperty = "DT_ALS";
                    unkproperty = "UNK_ALS";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKWITNCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISWITNESSEDUNKNOWN;
                    raiseproperty = "DT_WITNESSED";
                    unkproperty = "UNK_WITNESSED";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKCPRSTRTCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISCPRSTARTEDUNKNOWN;
                    raiseproperty = "DT_CPR";
                    unkproperty = "UNK_CPR";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKFIRSTDEFICHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISFIRSTDEFIBUNKNOWN;
                    raiseproperty = "DT_DEFIB";
                    unkproperty = "UNK_DEFIB";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKCPRDISCCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISCPRDISCONTINUEDUNKNOWN;
                    raiseproperty = "DT_DISC";
                    unkproperty = "UNK_DISC";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKCIRCRETRCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISCIRCULATIONRETURNEDUNKNOWN;
                    raiseproperty = "DT_CIRC";
                    unkproperty = "UNK_CIRC";
                }
                else if (args.PropertyName == PropertyStringDeclarations.ISUNKVENTRETRCHECKED)
                {
                    changestatus = PropertyStringDeclarations.ISVENTILATIONRETURNEDUNKNOWN;
                    raiseproperty = "DT_VENT";
                    unkproperty = "UNK_VENT";
                }

                // Only the seven checkbox properties reach this block. Changes to the time columns
                // themselves pass through untouched.
                if (!string.IsNullOrEmpty(changestatus))
                {
                    // The time stays enabled unless the checkbox value is true or parses as a
                    // nonzero number. A null checkbox value keeps the default and leaves the UNK_
                    // flag alone.
                    bool changestatusvalue = true;
                    if (tables[TableStringDeclarations.PR_CARDIAC_ARREST][args.PropertyName] != null)
                    {
                        bool unkCheckBool;
                        string unkCheckResult;
                        // The checkbox may hold a bool or a number. true and false become "1" and
                        // "0", and other values are kept as text for the integer parse.
                        if (bool.TryParse(tables[TableStringDeclarations.PR_CARDIAC_ARREST][args.PropertyName].ToSafeString(), out unkCheckBool))
                        {
                            unkCheckResult = Convert.ToString(Convert.ToInt32(unkCheckBool));
                        }
                        else
                        {
                            unkCheckResult = tables[TableStringDeclarations.PR_CARDIAC_ARREST][args.PropertyName].ToSafeString();
                        }
                        // int.Parse throws FormatException for text that is not an integer, such
                        // as an empty string. For example, "1" marks the time unknown, and "0"
                        // clears the flag.
                        if (unkCheckResult != null && int.Parse(unkCheckResult) != 0)
                        {
                            changestatusvalue = false;
                            // The UNK_ flag is 1 while unknown is checked and null once it is
                            // cleared.
                            tables[TableStringDeclarations.PR_CARDIAC_ARREST][unkproperty] = 1;
                        }
                        else
                        {
                            tables[TableStringDeclarations.PR_CARDIAC_ARREST][unkproperty] = null;
                        }
                    }
                    // Publishes the status on the view model's cardiac model. It is false when
                    // unknown is checked and true otherwise.
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_CARDIAC_ARREST).SetValue(changestatus, changestatusvalue);
                    if (!changestatusvalue)
                    {
                        // Checking unknown erases any recorded time for that event.
                        tables[TableStringDeclarations.PR_CARDIAC_ARREST][raiseproperty] = null;
                    }

                    // A change is raised on the view model for the time column after each handled
                    // checkbox change, whether or not the time was cleared.
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_CARDIAC_ARREST).RaisePropertyChangedEvent(raiseproperty);
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TransportingService VIEWWIEW_PR_EXPOSURE_CREWNAMES.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void ChangeVisibilityNames_PR_EXPOSURE(object sender, PropertyChangedEventArgs args)
        {
            // Recomputed each time the crew on the exposure row changes.
            bool propertyValue = false;

            DynamicModel model = viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE);
            // Reads the crew chosen in the view model. Null means no crew is selected, and the
            // names section is simply hidden.
            LookupValue selectedValue = model.GetValue<LookupValue>("CREW_IDVALUE");
            if (selectedValue != null)
            {
                // The criteria are kept in a field, so GetCriteria and later exposure saves filter
                // by this crew instead of the current user's ID.
                localCriteria = new Dictionary<string, object>();
                localCriteria.Add(ColumnStringDeclarations.PRID, this.chartDetails.PRID.ToSafeString());
                localCriteria.Add("CREW_ID", selectedValue.Value);

                //// PR_EXPOSURE(Exposure-Screen)
                this.Load_PR_EXPOSURE_Data(localCriteria);

                //// PR_EXPOSURE_EQUIPMENT(Exposure-Screen)
                this.Load_PR_EXPOSURE_EQUIPMENT_Data(localCriteria);

                //// PR_EXPOSURE_FLUIDTYPE(Exposure-Screen)
                this.Load_PR_EXPOSURE_FLUIDTYPE_Data(localCriteria);

                // After loading, PRID and CREW_ID are written back into all three rows. A row
                // blanked by ClearRow then still carries the keys for its next save.
                this.tables[TableStringDeclarations.PR_EXPOSURE][ColumnStringDeclarations.PRID] = this.chartDetails.PRID.ToSafeString();
                this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT][ColumnStringDeclarations.PRID] = this.chartDetails.PRID.ToSafeString();
                this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE][ColumnStringDeclarations.PRID] = this.chartDetails.PRID.ToSafeString();

                this.tables[TableStringDeclarations.PR_EXPOSURE]["CREW_ID"] = selectedValue.Value;
                this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT]["CREW_ID"] = selectedValue.Value;
                this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE]["CREW_ID"] = selectedValue.Value;

                // A crew value of "0" counts as no crew for visibility, even though its data was
                // loaded.
                propertyValue = selectedValue.Value.ToSafeString() != "0";
            }
            else
            {
                propertyValue = false;
            }

            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue(PropertyStringDeclarations.ISNAMESVISIBLE, propertyValue);
            // ClearRow sets IsStopRaiseChange on the exposure row when no record existed, and it
            // is turned back off here.
            tables[TableStringDeclarations.PR_EXPOSURE].IsStopRaiseChange = false;
            // Load_PR_EXPOSURE_Data may have put a new exposure row object in the dictionary. The
            // CREW_ID listener is moved onto whatever row the dictionary holds now.
            this.RemoveWeakEventListener(tables[TableStringDeclarations.PR_EXPOSURE], this.ChangeVisibilityNames_PR_EXPOSURE, "CREW_ID");
            this.AddWeakEventListener(tables[TableStringDeclarations.PR_EXPOSURE], this.ChangeVisibilityNames_PR_EXPOSURE, "CREW_ID");
        }

        /// <summary>
        /// Loads the pr exposure data.
        /// </summary>
        /// <param name="localCriteria">The local criteria.</param>
        private void Load_PR_EXPOSURE_Data(Dictionary<string, object> localCriteria)
        {
            // Fetches the exposure record matching the PRID and crew in the criteria.
            TableRow exposure = chartService.GetTableRow(TableStringDeclarations.PR_EXPOSURE, localCriteria);

            //// If there are no Exposure records for prid and crew id with sql pr exposure id.
            if (exposure.Value("SQL_PR_EXPOSURE_ID").ToSafeString().Length == 0)
            {
                // An empty SQL_PR_EXPOSURE_ID means no record exists. The current row object is
                // blanked and kept rather than replaced, and both lookup selections are cleared in
                // the view model.
                this.ClearRow(this.tables[TableStringDeclarations.PR_EXPOSURE]);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue<LookupValue>("FLUIDCONTACTVALUE", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue<LookupValue>("EXPOSEDTOVALUE", null);
                return;
            }

            // With a record, the fetched row replaces the dictionary entry. Listeners attached to
            // the old row object no longer see its changes, which is why the save listener is
            // moved over below.
            this.tables[TableStringDeclarations.PR_EXPOSURE] = exposure;
            // Each lookup match compares values as strings. No match gives null, which clears that
            // selection in the view model.
            object fluidContact = this.lookups[TableStringDeclarations.TB_UTIL_YESNO].Where(o => (o as LookupValue).Value.ToSafeString() == exposure.Value("FLUIDCONTACT").ToSafeString()).FirstOrDefault();
            object exposedTo = this.lookups["TB_PREXPOSURE_TO"].Where(o => (o as LookupValue).Value.ToSafeString() == exposure.Value("EXPOSEDTO").ToSafeString()).FirstOrDefault();
            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue<LookupValue>("FLUIDCONTACTVALUE", fluidContact as LookupValue);
            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).SetValue<LookupValue>("EXPOSEDTOVALUE", exposedTo as LookupValue);
            // Moves the save listener onto the new row object, removing first so that it is
            // attached only once.
            this.RemoveWeakEventListener(this.tables[TableStringDeclarations.PR_EXPOSURE], this.OnChanged_SaveTableRow);
            AddWeakEventListener(this.tables[TableStringDeclarations.PR_EXPOSURE], this.OnChanged_SaveTableRow);
        }

        /// <summary>
        /// PR_EXPOSURE_FLUIDTYPE(Exposure-Screen)
        /// </summary>
        /// <param name="localCriteria">The local criteria.</param>
        private void Load_PR_EXPOSURE_FLUIDTYPE_Data(Dictionary<string, object> localCriteria)
        {
            // The single row shows whether any fluid type is stored for this chart and crew. The
            // refreshed DataTable becomes the cache that SaveDataTable later compares against.
            TableRow fluidTypeTableRow = this.chartService.GetTableRow(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE, localCriteria);
            // SingleOrDefault returns null when no definition has this alias and throws when two
            // do.
            DynamicTableDefinition fluidTypeDef = this.tableDefinitions.Where(e => e.AliasName.Equals(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE)).SingleOrDefault();
            this.multiSelectedValues[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE] = this.chartService.GetDataTable(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE, localCriteria);
            LookupValue crewIdValues = viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).GetValue<LookupValue>("CREW_IDVALUE");
            // A stored identity means the crew has fluid types on record.
            if (fluidTypeTableRow.Value("SQL_PR_EXPOSURE_FLUIDTYPE_ID").ToSafeString().Length > 0)
            {
                // Queries again and writes the joined ID values into SELECTED_TOE_VALUE. For
                // example, rows with ID 3 and 7 give "3;7;".
                this.GetDataTableFromName(localCriteria, TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE, "SELECTED_TOE_VALUE");
                // Split keeps a trailing empty entry for the final semicolon, and the empty check
                // below skips it.
                string[] selectedFluidTypes = this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE]["SELECTED_TOE_VALUE"].ToSafeString().Split(';');
                var exposurePropertyCollection = new List<object>();
                foreach (var item in selectedFluidTypes)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Every lookup entry whose value matches is added, so a value listed twice
                        // in the lookup would appear twice in the list.
                        var exposureType = this.lookups["TB_NHTSA_FLUIDEXP"].Where(o => (o as LookupValue).Value.ToSafeString().Equals(item));
                        exposurePropertyCollection.AddRange(exposureType);
                    }
                }

                // The view model receives the matched lookup objects as the list of selected
                // items.
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE).SetValue<IEnumerable>("SELECTED_TOE_VALUEVALUE", exposurePropertyCollection);
                // Rebuilds the display text from the value property and pushes it to the view
                // model.
                this.FillSelectedText(fluidTypeDef, true);
            }
            else
            {
                // With no stored fluid types, the row and the view model's text, value and list
                // are cleared. The keys are then set back so that a later selection saves under
                // this chart and crew.
                this.ClearRow(this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE]);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE).SetValue<string>("SELECTED_TOE_TEXT", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE).SetValue<string>("SELECTED_TOE_VALUE", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE).SetValue<IEnumerable>("SELECTED_TOE_VALUEVALUE", null);
                this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE][ColumnStringDeclarations.PRID] = this.chartDetails.PRID.ToSafeString();
                this.tables[TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE]["CREW_ID"] = localCriteria["CREW_ID"];
            }
        }

        /// <summary>
        /// PR_EXPOSURE_EQUIPMENT(Exposure-Screen)
        /// </summary>
        /// <param name="localCriteria">The local criteria.</param>
        private void Load_PR_EXPOSURE_EQUIPMENT_Data(Dictionary<string, object> localCriteria)
        {
            // Same flow as the fluid type loader, for the equipment table and its cache.
            TableRow equipTableRow = chartService.GetTableRow(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT, localCriteria);
            DynamicTableDefinition equipmentDef = this.tableDefinitions.Where(e => e.AliasName.Equals(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT)).SingleOrDefault();
            this.multiSelectedValues[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT] = chartService.GetDataTable(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT, localCriteria);
            LookupValue crewIdValues = viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).GetValue<LookupValue>("CREW_IDVALUE");
            // A stored identity means equipment is on record for this crew.
            if (equipTableRow.Value("SQL_PR_EXPOSURE_EQUIPMENT_ID").ToSafeString().Length > 0)
            {
                // Writes the joined equipment IDs into SELECTED_PE_VALUE, for example "2;5;".
                this.GetDataTableFromName(localCriteria, TableStringDeclarations.PR_EXPOSURE_EQUIPMENT, "SELECTED_PE_VALUE");
                string[] selectedEquipments = this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT]["SELECTED_PE_VALUE"].ToSafeString().Split(';');
                var exposurePropertyCollection = new List<object>();
                foreach (var item in selectedEquipments)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Collects each lookup entry whose value equals the selected ID; empty
                        // split entries were skipped above.
                        var exposureType = this.lookups["TB_NHTSA_EQUIPMENT"].Where(o => (o as LookupValue).Value.ToSafeString().Equals(item));
                        exposurePropertyCollection.AddRange(exposureType);
                    }
                }

                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT).SetValue<IEnumerable>("SELECTED_PE_VALUEVALUE", exposurePropertyCollection);
                // Rebuilds and publishes the equipment display text.
                this.FillSelectedText(equipmentDef, true);
            }
            else
            {
                // With no equipment rows, the row and its view-model properties are cleared, and
                // PRID and CREW_ID are restored for later saves.
                this.ClearRow(this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT]);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT).SetValue<string>("SELECTED_PE_TEXT", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT).SetValue<string>("SELECTED_PE_VALUE", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT).SetValue<IEnumerable>("SELECTED_PE_VALUEVALUE", null);
                this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT][ColumnStringDeclarations.PRID] = this.chartDetails.PRID.ToSafeString();
                this.tables[TableStringDeclarations.PR_EXPOSURE_EQUIPMENT]["CREW_ID"] = localCriteria["CREW_ID"];
            }
        }

        /// <summary>
        /// Clears the row.
        /// </summary>
        /// <param name="tableRow">The table row.</param>
        private void ClearRow(TableRow tableRow)
        {
            // Only the exposure alias gets IsStopRaiseChange set, and it is set on the
            // dictionary's current exposure row rather than the passed row.
            // ChangeVisibilityNames_PR_EXPOSURE sets it back to false afterwards.
            if (tableRow.TableAliasName.Equals(TableStringDeclarations.PR_EXPOSURE))
            {
                tables[TableStringDeclarations.PR_EXPOSURE].IsStopRaiseChange = true;
            }

            // Every property the row exposes is set to null, including its identity and key
            // columns.
            for (int index = 0; index < tableRow.PropertyNames.Count(); index++)
            {
                tableRow[tableRow.PropertyNames[index]] = null;
            }

            // After clearing, the row is marked New and AcceptChanges is called.
            tableRow.RowState = TableRowState.New;
            tableRow.AcceptChanges();
        }

        /// <summary>
        /// Gets the data table from name.
        /// </summary>
        /// <param name="localCriteria">The local criteria.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Gets the Data table.</returns>
        private DataTable GetDataTableFromName(Dictionary<string, object> localCriteria, string tableName, string propertyName)
        {
            // Builds the joined value from each row's ID column, not from the definition's Field,
            // with a trailing ";" after each. An empty table gives an empty string.
            DataTable table = this.chartService.GetDataTable(tableName, localCriteria);
            string selectedValues = string.Empty;
            table.Rows.Cast<DataRow>().ForEach(r =>
            {
                selectedValues = selectedValues + r["ID"].ToSafeString() + ";";
            });

            // The joined IDs are written into the named property of the alias row, and the queried
            // table is returned.
            this.tables[tableName][propertyName] = selectedValues;
            return table;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TransportingService PR_FACTORS.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void ChangeVisibility_PR_FACTORS_OTHER(object sender, PropertyChangedEventArgs args)
        {
            // The sender's alias picks the row. Its changed property holds the ";" list, which is
            // split with empty entries dropped.
            TableRow row = sender as TableRow;
            string[] selectedValues = tables[row.TableAliasName][args.PropertyName].ToSafeString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            bool dfValue = false;
            bool turfValue = false;
            bool rfValue = false;
            bool sfValue = false;
            bool trnfValue = false;
            // Each factors list has its own trigger value: 110 for DF, 365 for TURF, and 0 for RF,
            // SF and TRNF. Contains on the array needs an exact element, so "1100" does not count
            // as 110.
            if (args.PropertyName == "SELECTED_DF_VALUE")
            {
                if (selectedValues.Contains("110"))
                {
                    dfValue = true;
                }

                // Only when the "other" flag actually flips is the companion _COMMENTS row
                // affected. Its comment is cleared in the view model, the row is deleted from the
                // database and its identity set to null, with IsStopRaiseChange on meanwhile.
                if (viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).GetValue<bool>(PropertyStringDeclarations.ISOTHERDFVISIBLE) != dfValue)
                {
                    if (tables.ContainsKey(row.TableAliasName + "_COMMENTS"))
                    {
                        TableRow t = tables[row.TableAliasName + "_COMMENTS"];
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = true;
                        viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName + "_COMMENTS").SetValue<string>(ColumnStringDeclarations.COMMENTS, null);
                        chartService.DeleteRow(t, t.TableName);
                        // The identity column is read from the comments row itself, so the same
                        // code works for every factors table.
                        tables[row.TableAliasName + "_COMMENTS"][t.IdentityColumn] = null;
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = false;
                    }
                }

                // The flag is written every time, even when unchanged, so the view model always
                // holds the latest result.
                viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).SetValue<bool>(PropertyStringDeclarations.ISOTHERDFVISIBLE, dfValue);
            }
            else if (args.PropertyName == "SELECTED_TURF_VALUE")
            {
                // TURF uses 365 as its trigger; the rest of this branch matches the DF one.
                if (selectedValues.Contains("365"))
                {
                    turfValue = true;
                }

                if (viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).GetValue<bool>(PropertyStringDeclarations.ISOTHERTURFVISIBLE) != turfValue)
                {
                    if (tables.ContainsKey(row.TableAliasName + "_COMMENTS"))
                    {
                        TableRow t = tables[row.TableAliasName + "_COMMENTS"];
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = true;
                        viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName + "_COMMENTS").SetValue<string>(ColumnStringDeclarations.COMMENTS, null);
                        chartService.DeleteRow(t, t.TableName);
                        tables[row.TableAliasName + "_COMMENTS"][t.IdentityColumn] = null;
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = false;
                    }
                }

                // Publishes the TURF "other" flag.
                viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).SetValue<bool>(PropertyStringDeclarations.ISOTHERTURFVISIBLE, turfValue);
            }
            else if (args.PropertyName == "SELECTED_RF_VALUE")
            {
                // The RF, SF and TRNF lists all trigger on the element "0".
                if (selectedValues.Contains("0"))
                {
                    rfValue = true;
                }

                if (viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).GetValue<bool>(PropertyStringDeclarations.ISOTHERRFVISIBLE) != rfValue)
                {
                    if (tables.ContainsKey(row.TableAliasName + "_COMMENTS"))
                    {
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = true;
                        viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName + "_COMMENTS").SetValue<string>(ColumnStringDeclarations.COMMENTS, null);
                        TableRow t = tables[row.TableAliasName + "_COMMENTS"];
                        chartService.DeleteRow(t, t.TableName);
                        tables[row.TableAliasName + "_COMMENTS"][t.IdentityColumn] = null;
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = false;
                    }
                }

                // Publishes the RF "other" flag.
                viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).SetValue<bool>(PropertyStringDeclarations.ISOTHERRFVISIBLE, rfValue);
            }
            else if (args.PropertyName == "SELECTED_SF_VALUE")
            {
                if (selectedValues.Contains("0"))
                {
                    sfValue = true;
                }

                if (viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).GetValue<bool>(PropertyStringDeclarations.ISOTHERSFVISIBLE) != sfValue)
                {
                    if (tables.ContainsKey(row.TableAliasName + "_COMMENTS"))
                    {
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = true;
                        viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName + "_COMMENTS").SetValue<string>(ColumnStringDeclarations.COMMENTS, null);
                        TableRow t = tables[row.TableAliasName + "_COMMENTS"];
                        chartService.DeleteRow(t, t.TableName);
                        tables[row.TableAliasName + "_COMMENTS"][t.IdentityColumn] = null;
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = false;
                    }
                }

                // Publishes the SF "other" flag.
                viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).SetValue<bool>(PropertyStringDeclarations.ISOTHERSFVISIBLE, sfValue);
            }
            else if (args.PropertyName == "SELECTED_TRNF_VALUE")
            {
                if (selectedValues.Contains("0"))
                {
                    trnfValue = true;
                }

                if (viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).GetValue<bool>(PropertyStringDeclarations.ISOTHERTRNFVISIBLE) != trnfValue)
                {
                    if (tables.ContainsKey(row.TableAliasName + "_COMMENTS"))
                    {
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = true;
                        viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName + "_COMMENTS").SetValue<string>(ColumnStringDeclarations.COMMENTS, null);
                        TableRow t = tables[row.TableAliasName + "_COMMENTS"];
                        chartService.DeleteRow(t, t.TableName);
                        tables[row.TableAliasName + "_COMMENTS"][t.IdentityColumn] = null;
                        tables[row.TableAliasName + "_COMMENTS"].IsStopRaiseChange = false;
                    }
                }

                // Publishes the TRNF "other" flag.
                viewModel.Tables.GetValue<DynamicModel>(row.TableAliasName).SetValue<bool>(PropertyStringDeclarations.ISOTHERTRNFVISIBLE, trnfValue);
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TransportingService PR_INJURY.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void ChangeVisibility_PR_INJURY(object sender, PropertyChangedEventArgs args)
        {
            // ALCOHOL is tested with substring Contains, so any 1, 2 or 3 anywhere counts as
            // indicators. For example, "12" and "3;5" both count.
            string alcholicValues = tables[TableStringDeclarations.PR_INJURY][PropertyStringDeclarations.ALCOHOL].ToSafeString();
            // The service row is read again on every change. Convert.ToInt32 turns a null value
            // into 0, so a missing PR_PERTNEG counts as not pertinent-negative.
            bool isAPNegativeValue = Convert.ToInt32(this.chartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>())[ColumnStringDeclarations.PR_PERTNEG]) == 1;
            bool isIndicatorsCheck = false;

            if (alcholicValues.Contains("1") || alcholicValues.Contains("2") || alcholicValues.Contains("3"))
            {
                isIndicatorsCheck = true;
            }
            else
            {
                // Without indicators, the drug and alcohol indicator selection is cleared in both
                // the view model and the row.
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DRUGALC_INDICATORS).SetValue<string>("SELECTED_IND_VALUE", null);
                viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DRUGALC_INDICATORS).SetValue<string>("SELECTED_IND_TEXT", null);
                this.tables[TableStringDeclarations.PR_DRUGALC_INDICATORS]["SELECTED_IND_VALUE"] = null;
                this.tables[TableStringDeclarations.PR_DRUGALC_INDICATORS]["SELECTED_IND_TEXT"] = null;
            }

            // PR_PERTNEG picks which list can show. With 1 the negative indicators list takes
            // isIndicatorsCheck and the plain list is hidden; otherwise it is the reverse.
            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_INJURY).SetValue<bool>("ISINDICATORSVISIBLE", isAPNegativeValue ? false : isIndicatorsCheck);
            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_INJURY).SetValue<bool>("ISNEGATIVEINDICATORSVISIBLE", isAPNegativeValue ? isIndicatorsCheck : false);
        }

        /// <summary>
        /// Saves the table row.
        /// </summary>
        /// <param name="row">The row.</param>
        private void SaveTableRowThread(object row)
        {
            // Saves run one at a time. A change raised while another save is running waits for
            // it and then saves. The lock is static, so all instances of this controller share
            // it.
            lock (saveTableRowLock)
            {
                // The sender is the row that raised the change; only its names are used below.
                TableRow currentRow = row as TableRow;
                // A row without an alias falls back to its table name as the dictionary key.
                string tableName = string.IsNullOrEmpty(currentRow.TableAliasName) ? currentRow.TableName : currentRow.TableAliasName;
                string identityColumnName = currentRow.IdentityColumn;
                // Saves the dictionary's current entry for that key, which may be a newer object
                // than the sender if a loader replaced it.
                this.chartService.SaveTableRow(tables[tableName], currentRow.TableName, identityColumnName, string.Empty);
            }

        }

        /// <summary>
        /// Saves the table row.
        /// </summary>
        /// <param name="row">The row.</param>
        private void SaveDataTableThread(object row)
        {
            // This works like SaveTableRowThread, with its own static lock. A
            // multi-select change that overlaps a running multi-select save waits for it and
            // then saves.
            lock (saveDataTableLock)
            {
                // PR_PERTNEG is read before anything else. It selects the pertinent-negative
                // branch for indicators and impact.
                bool isAPNegativeValue = Convert.ToInt32(this.chartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>())[ColumnStringDeclarations.PR_PERTNEG]) == 1;
                TableRow tableRow = row as TableRow;
                string tableName = tableRow.TableAliasName;
                string identityColumnName = tableRow.IdentityColumn;
                DynamicTableDefinition table = null;

                // Linear search for the sender's definition by alias. table stays null when no
                // definition matches.
                foreach (DynamicTableDefinition item in this.tableDefinitions)
                {
                    if (item.AliasName == tableName)
                    {
                        table = item;
                        break;
                    }
                }

                // The combined ALL_DIAGNOSIS_VALUE splits into its first entry as the primary
                // diagnosis and the rest as secondary. For example, "12;30;41" saves 12 to the
                // primary table and "30;41" to the secondary table.
                if (tableName.Equals(TableStringDeclarations.PR_DIAGNOSIS_PRIMARY, StringComparison.InvariantCultureIgnoreCase))
                {
                    var allDiagnosisValue = this.tables[tableName][PropertyStringDeclarations.ALL_DIAGNOSIS_VALUE].ToSafeString();
                    // An empty combined value gives an empty primary, which saves no primary rows.
                    var primary = allDiagnosisValue.Split(";".ToCharArray())[0];
                     this.multiSelectedValues[tableName] = this.SaveDataTable(table, primary, this.multiSelectedValues[tableName], identityColumnName);

                    // IsStopRaiseChange is set while the primary value and text are pushed to the
                    // view model, then cleared.
                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    viewModel.Tables.GetValue<DynamicModel>(table.AliasName).SetValue<string>(table.ValueProperty, primary);
                    this.FillSelectedText(table, true);
                     this.tables[table.AliasName].IsStopRaiseChange = false;

                    //////The below code is used to save the Secondary Dignosis.
                    var secondaryDiagnosis = allDiagnosisValue.Split(";".ToCharArray()).Where(s => !s.Equals(primary, StringComparison.InvariantCultureIgnoreCase)).Select(v => { return v; }).Join(";");
                    // The secondary list drops every entry equal to the primary, ignoring case, so
                    // a repeat of the primary is not saved again. The secondary save reuses the
                    // primary row's identity column name.
                    DynamicTableDefinition secondaryTable = this.tableDefinitions.FirstOrDefault(t => t.AliasName.Equals(TableStringDeclarations.PR_DIAGNOSIS_SECONDARY, StringComparison.InvariantCultureIgnoreCase));
                    this.tables[TableStringDeclarations.PR_DIAGNOSIS_SECONDARY].IsStopRaiseChange = true;
                    // The refreshed secondary DataTable replaces the cached one for the next
                    // comparison.
                    this.multiSelectedValues[TableStringDeclarations.PR_DIAGNOSIS_SECONDARY] = this.SaveDataTable(secondaryTable, secondaryDiagnosis, this.multiSelectedValues[TableStringDeclarations.PR_DIAGNOSIS_SECONDARY], identityColumnName);

                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DIAGNOSIS_SECONDARY).SetValue<string>(PropertyStringDeclarations.SELECTED_SECONDARY_DIAGNOSIS_VALUE, secondaryDiagnosis);
                    this.FillSelectedText(secondaryTable, true);
                    this.tables[TableStringDeclarations.PR_DIAGNOSIS_SECONDARY].IsStopRaiseChange = false;
                }
                else if (tableName.Equals(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Finds the metadata by physical table name. When the primary key is the
                    // single identity column, its name is passed on, and new rows are saved with
                    // SaveTableRow instead of InsertRow.
                    TableMetadata metadata = null;
                    foreach (TableMetadata item in FenveVoContext.Current.MetadataTables)
                    {
                        if (item.TableName == tableRow.TableName)
                        {
                            metadata = item;
                            break;
                        }
                    }

                    string columnToBeUpdatedWithIdentity = null;
                    // Column names are compared after ToLower, so case differences do not matter.
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    string selectedValues = this.tables[tableName][table.ValueProperty].ToSafeString();
                    // The equipment selection is compared with the cache and saved, and the
                    // refreshed table replaces the cache.
                    this.multiSelectedValues[tableName] = this.SaveDataTable(table, selectedValues, this.multiSelectedValues[tableName], identityColumnName, columnToBeUpdatedWithIdentity);
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                }
                else if (tableName.Equals(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The fluid type branch is the same as the equipment branch, using its own
                    // metadata.
                    TableMetadata metadata = null;
                    foreach (TableMetadata item in FenveVoContext.Current.MetadataTables)
                    {
                        if (item.TableName == tableRow.TableName)
                        {
                            metadata = item;
                            break;
                        }
                    }

                    string columnToBeUpdatedWithIdentity = null;
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    string selectedValues = this.tables[tableName][table.ValueProperty].ToSafeString();
                    // Saves the fluid type selection and refreshes its cache.
                    this.multiSelectedValues[tableName] = this.SaveDataTable(table, selectedValues, this.multiSelectedValues[tableName], identityColumnName, columnToBeUpdatedWithIdentity);
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                      }
                else if (tableName.Equals(TableStringDeclarations.PR_INJURY_SYSTEM, StringComparison.InvariantCultureIgnoreCase) ||
                    tableName.Equals(TableStringDeclarations.PR_INJURY_SYMPTOMS, StringComparison.InvariantCultureIgnoreCase) ||
                    tableName.Equals(TableStringDeclarations.PR_IMPRESSION, StringComparison.InvariantCultureIgnoreCase))
                      {
                    // These grid tables have no row-by-row comparison. Every row for the chart is
                    // deleted and reinserted from the items held in GRIDBOXTABLE.
                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    TableMetadata metadata = null;
                    foreach (TableMetadata item in FenveVoContext.Current.MetadataTables)
                    {
                        if (item.TableName == tableRow.TableName)
                        {
                            metadata = item;
                            break;
                        }
                    }

                    // The delete filter is plain text built as "PRID = " followed by the chart ID.
                    this.chartService.DeleteRow(table.TableName, "PRID = " + this.chartDetails.PRID);

                    string columnToBeUpdatedWithIdentity = null;
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    // The grid is replaced by the records read back after the insert, and a change
                    // is raised so that the view reloads it.
                    this.tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] = this.SaveDataTable(table, identityColumnName, columnToBeUpdatedWithIdentity);
                    viewModel.Tables.GetValue<DynamicModel>(table.AliasName).RaisePropertyChangedEvent("GRIDBOXTABLE");
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                }
                else if ((tableName.Equals(TableStringDeclarations.PR_DRUGALC_INDICATORS, StringComparison.InvariantCultureIgnoreCase) ||
                    tableName.Equals(TableStringDeclarations.PR_MVI_IMPACT, StringComparison.InvariantCultureIgnoreCase)) && isAPNegativeValue)
                {
                    // Reached only when PR_PERTNEG is 1. Both the table and its _NEGATIVE twin are
                    // cleared for the chart and refilled by SavePertinentDataTable. Otherwise
                    // these tables fall through to the generic branch.
                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    TableMetadata metadata = null;
                    TableMetadata metadataNegative = null;
                    System.Collections.ObjectModel.Collection<TableMetadata> metadatacollection = FenveVoContext.Current.MetadataTables; 
                    metadata = metadatacollection.Where(o => o.TableName == tableRow.TableName).FirstOrDefault();
                    // The twin's metadata, and later its definition, are found by appending
                    // _NEGATIVE to the names.
                    metadataNegative = metadatacollection.Where(o => o.TableName == tableRow.TableName + "_NEGATIVE").FirstOrDefault();
                    this.chartService.DeleteRow(table.TableName, "PRID = " + this.chartDetails.PRID);
                    this.chartService.DeleteRow(table.TableName + "_NEGATIVE", "PRID = " + this.chartDetails.PRID);
                    string columnToBeUpdatedWithIdentity = null;
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    string columnToBeUpdatedWithIdentityNegative = null;
                    if (metadataNegative.PrimaryColumns.Count() == 1 && metadataNegative.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadataNegative.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentityNegative = metadataNegative.IdentityColumn.ColumnName;
                    }

                    DynamicTableDefinition notPresentTable = null;
                    foreach (var item in this.tableDefinitions)
                    {
                        if (item.AliasName == tableName + "_NEGATIVE")
                        {
                            notPresentTable = item;
                            break;
                        }
                    }

                    // The grid is refreshed from the records read back after both tables are
                    // written.
                    this.tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] = this.SavePertinentDataTable(table, notPresentTable, columnToBeUpdatedWithIdentity, columnToBeUpdatedWithIdentityNegative);
                    viewModel.Tables.GetValue<DynamicModel>(table.AliasName).RaisePropertyChangedEvent("GRIDBOXTABLE");
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                }
                else if (tableName.Equals("PR_OTHER_EMS", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The typed text is the source here. Each ";"-separated display name is
                    // matched against the OTHEREMS lookup, and the matched values rebuild the
                    // value property.
                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    string typed = this.tables[table.TableName][table.TextProperty].ToSafeString();
                    string id = this.tables[table.TableName][table.ValueProperty].ToSafeString();
                    // Removing the space after each separator lets "A; B" split into "A" and "B".
                    typed = typed.Replace("; ", ";");
                    id = (from d in this.lookups["OTHEREMS"].Cast<FilteredLookupValue>() where typed.Split(";".ToCharArray()).Contains(d.Display.ToSafeString().Trim()) select d.Value.ToSafeString()).Join(";").ToString();
                    this.tables[table.TableName][table.ValueProperty] = id;
                    viewModel.Tables.GetValue<DynamicModel>("PR_OTHER_EMS").RaisePropertyChangedEvent("SELECTED_EMS_VALUEVALUE");
                    // All rows for the chart are deleted, then one row is written per typed entry.
                    this.chartService.DeleteRow(table.TableName, "PRID = " + this.chartDetails.PRID);
                    typed.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ForEach(s =>
                    {
                        // Lookup criteria "u" fills UNIT_ID and "e" fills CODED. A name not found
                        // in the lookup is kept as free text in EMS_NAME.
                        FilteredLookupValue w = this.lookups["OTHEREMS"].Cast<FilteredLookupValue>().FirstOrDefault(r => r.Display.Equals(s.Trim()));
                        this.tables[table.TableName]["UNIT_ID"] = null;
                        this.tables[table.TableName]["CODED"] = null;
                        this.tables[table.TableName]["EMS_NAME"] = null;
                        if (w != null)
                        {
                            if (w.Criteria.ToSafeString().Equals("u"))
                            {
                                this.tables[table.TableName]["UNIT_ID"] = w.Value;
                            }
                            else if (w.Criteria.ToSafeString().Equals("e"))
                            {
                                this.tables[table.TableName]["CODED"] = w.Value;
                            }
                        }
                        else
                        {
                            this.tables[table.TableName]["EMS_NAME"] = s;
                        }

                        // The identity is cleared before each entry's save. The three value
                        // columns were reset above, so no entry carries values left over from the
                        // previous one.
                        this.tables[table.TableName][identityColumnName] = null;
                        // This runs synchronously on the current thread. It uses the row lock,
                        // not the data-table lock, so it waits for any row save running at the
                        // same moment.
                        this.SaveTableRowThread(this.tables[table.TableName]);
                    });
                    // IsStopRaiseChange on the EMS row is turned off once every entry is saved.
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                }
                else
                {
                    // Generic path for any other multi-row table, with the same identity-column
                    // rule as the exposure branches.
                    TableMetadata metadata = null;
                    foreach (TableMetadata item in FenveVoContext.Current.MetadataTables)
                    {
                        if (item.TableName == tableRow.TableName)
                        {
                            metadata = item;
                            break;
                        }
                    }

                    string columnToBeUpdatedWithIdentity = null;
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    this.tables[table.AliasName].IsStopRaiseChange = true;
                    string selectedValues = this.tables[tableName][table.ValueProperty].ToSafeString();
                    // For moved-via and position, the first selected ID, after splitting on
                    // StringDelimiter, is also copied into a PR_MAIN column, and PR_MAIN is saved.
                    // An empty selection stores null.
                    if (tableName.Equals("PR_PTMOVED_VIA", StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.tables[table.AliasName].IsStopRaiseChange = true;
                        string selectedValue = string.Empty;
                        string[] selectedId = selectedValues.ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                        this.tables[TableStringDeclarations.PR_PTMOVED_VIA][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        selectedValue = selectedId.FirstOrDefault();
                        this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PT_MOVED_VIA] = selectedValue != null ? selectedValue.ToSafeString() : null;
                        this.chartService.SaveTableRow(this.tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                        this.tables[table.AliasName].IsStopRaiseChange = false;
                    }

                    if (tableName.Equals("PR_PT_POSITION", StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.tables[table.AliasName].IsStopRaiseChange = true;
                        string selectedValue = string.Empty;
                        string[] selectedId = selectedValues.ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                        this.tables[TableStringDeclarations.PR_PT_POSITION][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        selectedValue = selectedId.FirstOrDefault();
                        this.tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PT_POSITION] = selectedValue != null ? selectedValue.ToSafeString() : null;
                        this.chartService.SaveTableRow(this.tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.PRID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                        this.tables[table.AliasName].IsStopRaiseChange = false;
                    }

                      // The selection is then compared with the cache and saved like any other
                      // multi-row table.
                      this.multiSelectedValues[tableName] = this.SaveDataTable(table, selectedValues, this.multiSelectedValues[tableName], identityColumnName, columnToBeUpdatedWithIdentity);
                    this.tables[table.AliasName].IsStopRaiseChange = false;
                }

                // The highlight check runs on a separate task after the save, using the
                // definition's Field as the changed property name.
                Task.Factory.StartNew(() =>
                {
                    var dynamicTableDefinition = this.tableDefinitions.FirstOrDefault(d => d.AliasName.Equals((row as TableRow).TableAliasName));
                    if (dynamicTableDefinition != null && dynamicTableDefinition.HasMultipleRowsForCriteria)
                    {
                        PropertyChangedEventArgs args = new PropertyChangedEventArgs(dynamicTableDefinition.Field.ToSafeString());
                        if (this.viewModel.CanInvokeHighlight(row, args, this.viewModel.InvokedPropertyNames))
                        {
                            this.viewModel.OnChangeHighlightProperty(this.viewModel.InvokedPropertyNames, null);
                        }
                    }
                });
            }

        }

        /// <summary>
        /// Saves the data table.
        /// </summary>
        /// <param name="row">The row.</param>
        private void SaveDataTablePR_FactorsThread(object row)
        {
                // PR_FACTORS rows arrive here one at a time from the timer. The instance lock
                // keeps a slow save from overlapping the next tick's save.
                lock (lockObjectPr_Factors)
                {
                    TableRow tableRow = row as TableRow;
                    string tableName = tableRow.TableAliasName;
                    string identityColumnName = tableRow.IdentityColumn;
                    DynamicTableDefinition table = null;

                    foreach (DynamicTableDefinition item in this.tableDefinitions)
                    {
                        if (item.AliasName == tableName)
                        {
                            table = item;
                            break;
                        }
                    }

                    // The definition is looked up by alias as in SaveDataTableThread, and
                    // IsStopRaiseChange is set while the selection is saved.
                    tables[table.AliasName].IsStopRaiseChange = true;
                    string selectedValues = this.tables[tableName][table.ValueProperty].ToSafeString();

                    TableMetadata metadata = null;
                    foreach (TableMetadata item in FenveVoContext.Current.MetadataTables)
                    {
                        if (item.TableName == tableRow.TableName)
                        {
                            metadata = item;
                            break;
                        }
                    }

                    string columnToBeUpdatedWithIdentity = null;
                    // The same single-identity primary key rule decides between SaveTableRow and
                    // InsertRow for new rows.
                    if (metadata.PrimaryColumns.Count() == 1 && metadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == metadata.IdentityColumn.ColumnName.ToLower())
                    {
                        columnToBeUpdatedWithIdentity = metadata.IdentityColumn.ColumnName;
                    }

                    // Compares with the cache and saves, and the refreshed DataTable becomes the
                    // new cache.
                    this.multiSelectedValues[tableName] = this.SaveDataTable(table, selectedValues, this.multiSelectedValues[tableName], identityColumnName, columnToBeUpdatedWithIdentity);
                    this.tables[table.AliasName].IsStopRaiseChange = false;

                    // As in the generic save, the highlight check runs on its own task after the
                    // save.
                    Task.Factory.StartNew(() =>
                    {
                        var dynamicTableDefinition = this.tableDefinitions.FirstOrDefault(d => d.AliasName.Equals((row as TableRow).TableAliasName));
                        if (dynamicTableDefinition != null && dynamicTableDefinition.HasMultipleRowsForCriteria)
                        {
                            PropertyChangedEventArgs args = new PropertyChangedEventArgs(dynamicTableDefinition.Field.ToSafeString());
                            if (this.viewModel.CanInvokeHighlight(row, args, this.viewModel.InvokedPropertyNames))
                            {
                                this.viewModel.OnChangeHighlightProperty(this.viewModel.InvokedPropertyNames, null);
                            }
                        }
                    });
                }
        }

        /// <summary>
        /// Saves the data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="selectedValues">The selected values.</param>
        /// <param name="oldSelectedValues">The old selected values.</param>
        /// <param name="identityColumn">The identity column.</param>
        /// <param name="columnToBeUpdatedWithIdentity">The column to be updated with identity.</param>
        private DataTable SaveDataTable(DynamicTableDefinition table, string selectedValues, DataTable oldSelectedValues, string identityColumn, string columnToBeUpdatedWithIdentity = null)
        {
            // Compares the new ";" list with the cached rows. Rows no longer selected are deleted,
            // rows still selected are saved again, and new values are inserted. The DataTable read
            // back afterwards becomes the new cache.
            string[] newValues = selectedValues.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, object> criteria = this.GetCriteria(table);
            // Exposure tables are keyed by the crew selected in the view model instead of the
            // default from GetCriteria.
            if (table.AliasName.Equals(TableStringDeclarations.PR_EXPOSURE_EQUIPMENT) || table.AliasName.Equals(TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE))
            {
                LookupValue selectedValue = viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXPOSURE).GetValue<LookupValue>("CREW_IDVALUE");
                if (selectedValue != null)
                {
                    criteria["CREW_ID"] = selectedValue.Value;
                }
            }

            // For example, cached rows 3 and 7 with the new list "7;9;" give: 3 is deleted, 7 is
            // saved again, and 9 is inserted.
            oldSelectedValues.Rows.Cast<DataRow>().ForEach(r =>
            {
                // A PR_FACTORS row with a null FACTOR_ID is not deleted here.
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() == 0 && r[identityColumn] != null)
                {
                    if (!table.TableName.Equals(TableStringDeclarations.PR_FACTORS) || !r.IsNull("FACTOR_ID"))
                    {
                        // The shared alias row is reused as a scratch record. Its identity,
                        // criteria columns and Field are loaded from the cached row before each
                        // delete or save.
                        tables[table.AliasName][identityColumn] = r[identityColumn];
                        criteria.ForEach(col =>
                        {
                            tables[table.AliasName][col.Key] = col.Value;
                        });

                        tables[table.AliasName][table.Field] = r[table.Field];
                        this.chartService.DeleteRow(tables[table.AliasName], table.TableName);
                    }
                }

                // A value still selected is saved again using its cached identity and the Field as
                // the update column.
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() > 0 && r[identityColumn] != null)
                {
                    tables[table.AliasName][identityColumn] = r[identityColumn];
                    criteria.ForEach(col =>
                    {
                        tables[table.AliasName][col.Key] = col.Value;
                    });

                    tables[table.AliasName][table.Field] = r[table.Field];
                    this.chartService.SaveTableRow(tables[table.AliasName], table.TableName, identityColumn, table.Field);
                }
            });

            // Values are matched as strings against the cache. The cache does not change during
            // the loop, so a value listed twice and not cached is inserted twice.
            newValues.ForEach(v =>
            {
                if (oldSelectedValues.Rows.Cast<DataRow>().Where(r => r[table.Field].ToSafeString() == v).Count() == 0)
                {
                    tables[table.AliasName][identityColumn] = null;
                    criteria.ForEach(col =>
                    {
                        tables[table.AliasName][col.Key] = col.Value;
                    });

                    tables[table.AliasName][table.Field] = v;
                    // Without a single-identity primary key, InsertRow is used; otherwise
                    // SaveTableRow is called with that column.
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        this.chartService.InsertRow(tables[table.AliasName], table.TableName);
                    }
                    else
                    {
                        this.chartService.SaveTableRow(tables[table.AliasName], table.TableName, identityColumn, columnToBeUpdatedWithIdentity);
                    }
                }
            });

            // Reads back the rows matching the same criteria so that the caller can replace its
            // cache.
            return this.chartService.GetDataTable(table.TableName, criteria);
        }

        /// <summary>
        /// Saves the data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="identityColumn">The identity column.</param>
        /// <param name="columnToBeUpdatedWithIdentity">The column to be updated with identity.</param>
        private IEnumerable<MultiSelectionTable> SaveDataTable(DynamicTableDefinition table, string identityColumn, string columnToBeUpdatedWithIdentity = null)
        {
            (this.tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] as IEnumerable<MultiSelectionTable>).ForEach(v =>
            {
                // Items with Primary, Secondary and Other all explicitly 0 are skipped. An item
                // where any of them is null or nonzero is written.
                if (!((v.Primary.GetValueOrDefault() == 0 && v.Primary.HasValue) &&
                  (v.Secondary.GetValueOrDefault() == 0 && v.Secondary.HasValue) &&
                  (v.Other.GetValueOrDefault() == 0 && v.Other.HasValue)))
                {
                    this.tables[table.AliasName][identityColumn] = null;
                    // RANK is 1 when Primary is nonzero, otherwise 2 when Secondary is nonzero,
                    // otherwise 99. A null Primary compares as not equal to 0, so it ranks 1.
                    this.tables[table.AliasName][ColumnStringDeclarations.RANK] = v.Primary != 0 ? 1 : v.Secondary != 0 ? 2 : v.Other != 0 ? 99 : 99;
                    this.tables[table.AliasName][ColumnStringDeclarations.CODE] = v.Id;
                    this.tables[table.AliasName][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                    // Without a column to update with the identity, the row is inserted; otherwise
                    // SaveTableRow handles it.
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        this.chartService.InsertRow(this.tables[table.AliasName], table.TableName);
                    }
                    else
                    {
                        this.chartService.SaveTableRow(this.tables[table.AliasName], table.TableName, identityColumn, columnToBeUpdatedWithIdentity);
                    }
                }
            });

            // Returns the grid records read back for this alias and chart.
            return this.chartService.GetTableRecord(table.AliasName, this.chartDetails.PRID, table.Lookup);
        }

        /// <summary>
        /// Saves the table pertinenet data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="notPresentTable">The not present table.</param>
        /// <param name="presentIdentityColumn">The present identity column.</param>
        /// <param name="notPresentIdentityColumn">The not present identity column.</param>
        private IEnumerable<MultiSelectionTable> SavePertinentDataTable(DynamicTableDefinition table, DynamicTableDefinition notPresentTable, string presentIdentityColumn, string notPresentIdentityColumn)
        {
            // When the row has no GRIDBOXTABLE property, no rows are written and the records are
            // only read back.
            if (this.tables[table.AliasName].PropertyNames.Contains(PropertyStringDeclarations.GRIDBOXTABLE))
            {
                IEnumerable<MultiSelectionTable> allvalues = this.tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] as IEnumerable<MultiSelectionTable>;
                string presentTableValues = string.Empty;
                string notPresentTableValues = string.Empty;
                allvalues.ForEach(v =>
                {
                    // Present and NotPresent are each written to their own table unless they are
                    // an explicit 0. An item with both null goes to both tables.
                    if (!(v.Present.GetValueOrDefault() == 0 && v.Present.HasValue))
                    {
                        this.tables[table.AliasName][presentIdentityColumn] = null;
                        this.tables[table.AliasName][ColumnStringDeclarations.ID] = v.Id;
                        this.tables[table.AliasName][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        // When presentIdentityColumn is empty, the row is inserted; otherwise it
                        // is also passed as the update column.
                        if (string.IsNullOrEmpty(presentIdentityColumn))
                        {
                            this.chartService.InsertRow(this.tables[table.AliasName], table.TableName);
                        }
                        else
                        {
                            this.chartService.SaveTableRow(this.tables[table.AliasName], table.TableName, presentIdentityColumn, presentIdentityColumn);
                        }
                    }

                    if (!(v.NotPresent.GetValueOrDefault() == 0 && v.NotPresent.HasValue))
                    {
                        // IsStopRaiseChange is set on the twin row around its save.
                        this.tables[notPresentTable.AliasName].IsStopRaiseChange = true;
                        this.tables[notPresentTable.AliasName][notPresentIdentityColumn] = null;
                        this.tables[notPresentTable.AliasName][ColumnStringDeclarations.ID] = v.Id;
                        this.tables[notPresentTable.AliasName][ColumnStringDeclarations.PRID] = this.chartDetails.PRID;
                        if (string.IsNullOrEmpty(notPresentIdentityColumn))
                        {
                            this.chartService.InsertRow(this.tables[notPresentTable.AliasName], notPresentTable.TableName);
                        }
                        else
                        {
                            this.chartService.SaveTableRow(this.tables[notPresentTable.AliasName], notPresentTable.TableName, notPresentIdentityColumn, notPresentIdentityColumn);
                        }

                        this.tables[notPresentTable.AliasName].IsStopRaiseChange = false;
                    }
                });

                // presentTableValues holds the IDs whose NotPresent is nonzero or null and becomes
                // the negative table's value. notPresentTableValues holds the IDs whose Present is
                // nonzero or null and becomes SELECTED_IND_VALUE.
                presentTableValues = (from o in allvalues where o.NotPresent.GetValueOrDefault() != 0 || o.NotPresent == null select o.Id.ToSafeString()).Join(";").ToString();
                notPresentTableValues = (from o in allvalues where o.Present.GetValueOrDefault() != 0 || o.Present == null select o.Id.ToSafeString()).Join(";").ToString();
                // Indicators update both lists in the view model, while impact updates only its
                // negative twin.
                if (table.AliasName == TableStringDeclarations.PR_DRUGALC_INDICATORS)
                {
                    this.tables[TableStringDeclarations.PR_DRUGALC_INDICATORS_NEGATIVE].IsStopRaiseChange = true;
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DRUGALC_INDICATORS_NEGATIVE).SetValue<string>(PropertyStringDeclarations.SELECTED_INDICATORS_NEGATIVE_VALUE, presentTableValues);
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_DRUGALC_INDICATORS).SetValue<string>("SELECTED_IND_VALUE", notPresentTableValues);
                    this.FillSelectedText(notPresentTable, true);
                    this.tables[TableStringDeclarations.PR_DRUGALC_INDICATORS_NEGATIVE].IsStopRaiseChange = false;
                }
                else if (table.AliasName == TableStringDeclarations.PR_MVI_IMPACT)
                {
                    this.tables[TableStringDeclarations.PR_MVI_IMPACT_NEGATIVE].IsStopRaiseChange = true;
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MVI_IMPACT_NEGATIVE).SetValue<string>(PropertyStringDeclarations.SELECTED_IRF_NEGATIVE_VALUE, presentTableValues);
                    this.FillSelectedText(notPresentTable, true);
                    this.tables[TableStringDeclarations.PR_MVI_IMPACT_NEGATIVE].IsStopRaiseChange = false;
                }
            }

            // Returns the records read back for both tables so that the grid shows them.
            return this.chartService.GetPertinentTableRecord(table.AliasName, this.chartDetails.PRID, table.Lookup);
        }

        /// <summary>
        /// Gets the data table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns>Returns a datatable</returns>
        private DataTable GetDataTable(DynamicTableDefinition table)
        {
            // Returns null when the alias has no row. originalValues is always null at the check,
            // so the test reduces to the key lookup.
            DataTable originalValues = null;
            if (this.tables.ContainsKey(table.AliasName) && originalValues == null)
            {
                // Reads the stored rows and writes their Field values into the value property,
                // each followed by ";", for example "3;7;".
                originalValues = this.chartService.GetDataTable(table.TableName, this.GetCriteria(table));
                string selectedValues = string.Empty;
                originalValues.Rows.Cast<DataRow>().ForEach(r =>
                {
                    selectedValues = selectedValues + r[table.Field].ToSafeString() + ";";
                });

                this.tables[table.AliasName][table.ValueProperty] = selectedValues;
                // PR_OTHER_EMS replaces that value with UNIT_ID and CODED pairs; for example, a
                // row with UNIT_ID 5 and no CODED gives "5;;". The free-text EMS_NAME entries,
                // with empties dropped, go into the text property.
                if (table.TableName.Equals("PR_OTHER_EMS", StringComparison.InvariantCultureIgnoreCase))
                {
                    string selectedValuesEMS = string.Empty;
                    string selectedValuesUserInput = string.Empty;
                    string selectedValuesUser = string.Empty;
                    originalValues.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        selectedValuesEMS = selectedValuesEMS + r["UNIT_ID"].ToSafeString() + ";" + r["CODED"].ToSafeString() + ";";
                    });

                    this.tables[table.AliasName][table.ValueProperty] = selectedValuesEMS;
                    originalValues.Rows.Cast<DataRow>().ForEach(r =>
                    {
                        selectedValuesUserInput = selectedValuesUserInput + r["EMS_NAME"].ToSafeString() + ";";
                    });

                    // Blank EMS_NAME entries are removed by the split, and the rest are rejoined
                    // with trailing semicolons.
                    string[] selectedValuesUserInputArray = selectedValuesUserInput.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < selectedValuesUserInputArray.Length; i++)
                    {
                        selectedValuesUser = selectedValuesUser + selectedValuesUserInputArray[i] + ";";
                    }

                    this.tables[table.AliasName][table.TextProperty] = selectedValuesUser;
                }
            }

            return originalValues;
        }

        /// <summary>
        /// Fills the selected text.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="raiseProperty">if set to <c>true</c> [raise property].</param>
        private void FillSelectedText(DynamicTableDefinition table, bool raiseProperty)
        {
            // Maps each trimmed value to the display of the first lookup entry whose value matches
            // by Compare. Values without a match are dropped, and the rest are joined with "; ".
            // For example, "3;7;" with displays A and B gives "A; B".
            string textvalue = string.Empty;
            if (tables.ContainsKey(table.AliasName))
            {
                textvalue =
                    (from v in tables[table.AliasName][table.ValueProperty].ToSafeString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(v => { return v.Trim(); })
                     select
                      (from l in lookups[table.Lookup].Cast<LookupValue>().Where(lk => lk.Value != null)
                       where l.Value.Compare(v)
                       select l.Display).FirstOrDefault() ?? string.Empty into d
                     where !string.IsNullOrEmpty(d)
                     select d).Join("; ");
            }

            // The EMS text property is appended to, so it keeps the free-text names GetDataTable
            // put there ahead of the looked-up names.
            if (table.TextProperty == "SELECTED_EMS_TEXT")
            {
                this.tables[table.AliasName][table.TextProperty] += textvalue;
            }
            else
            {
                this.tables[table.AliasName][table.TextProperty] = textvalue;
            }

            // Only with raiseProperty is the text pushed to the view model. AttachEvent passes
            // false, and the save and load paths pass true.
            if (raiseProperty)
            {
                viewModel.Tables.GetValue<DynamicModel>(table.AliasName).SetValue(table.TextProperty, textvalue);
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TableRows.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnChanged_SaveTableRow(object sender, PropertyChangedEventArgs args)
        {
            // Changes are ignored unless the current view is a page in group "3" and no other
            // popup from the chart is open.
            Page activeView = this.viewModel.CurrentView as Page;
            if (activeView == null || !activeView.PageGroupId.Equals("3") || this.viewModel.AnotherPopupWindowFromChart != null)
            {
                return;
            }

            // An ALS_ASSESSMENT change makes the two dependent computed properties re-evaluate.
            if (args.PropertyName.Equals("ALS_ASSESSMENT", StringComparison.InvariantCultureIgnoreCase))
            {
                viewModel.Properties.RaisePropertyChangedEvent(PropertyStringDeclarations.ISVISIBLEALSASSESSMENT);
                viewModel.Properties.RaisePropertyChangedEvent(PropertyStringDeclarations.ISVISIBLERULEOUT);
            }

            (new Thread(new ParameterizedThreadStart(this.SaveTableRowThread))).Start(sender);
            // Each change starts its own thread for the save, so this handler returns at once. The
            // highlight check runs on a separate task at the same time.
            Task.Factory.StartNew(() =>
            {
                if (this.viewModel.CanInvokeHighlight(sender, args, this.viewModel.InvokedPropertyNames))
                {
                    this.viewModel.OnChangeHighlightProperty(this.viewModel.InvokedPropertyNames, null);
                }
            });
        }

        /// <summary>
        /// Handles the PropertyChanged event of the TableRows.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnChanged_SaveDataTable(object sender, PropertyChangedEventArgs args)
        {
            // PR_FACTORS changes are queued and drained by a timer, one per tick. Every other
            // multi-row table gets its own save thread.
            if ((sender as TableRow).TableName.Equals("PR_FACTORS"))
            {
                lock (pr_factorsQueue)
                {
                    pr_factorsQueue.Enqueue(sender);
                }

                // The timer first fires after 100 ms and then every 100 ms, and each tick takes at
                // most one sender. A burst of five factor changes therefore takes about half a
                // second to drain.
                if (timer == null)
                {
                    timer = new Timer(s =>
                    {
                        object tempSender = null;
                        lock (pr_factorsQueue)
                        {
                            // Dequeuing happens under the queue lock, and the save runs outside
                            // it, so new changes can be queued meanwhile.
                            if (pr_factorsQueue != null && pr_factorsQueue.FirstOrDefault() != null && pr_factorsQueue.Count > 0)
                            {
                                tempSender = pr_factorsQueue.Dequeue();
                            }
                        }

                        // A tick that found nothing to dequeue does nothing.
                        if (tempSender is TableRow)
                        {
                            this.SaveDataTablePR_FactorsThread(tempSender);
                        }
                    }, null, 100, 100);
                }
            }
            else
            {
                (new Thread(new ParameterizedThreadStart(this.SaveDataTableThread))).Start(sender);
            }

            // The timer is stopped and released only when the queue is empty. Right after a
            // PR_FACTORS enqueue it normally is not, so the timer keeps running until a later
            // change finds the queue drained.
            lock (pr_factorsQueue)
            {
                if (timer!= null && pr_factorsQueue.FirstOrDefault() == null && pr_factorsQueue != null && pr_factorsQueue.Count == 0)
                {
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        /// <summary>
        /// Gets the criteria.
        /// </summary>
        /// <param name="tableDefinition">The table definition.</param>
        /// <returns> Returns the default criteria</returns>
        private Dictionary<string, object> GetCriteria(DynamicTableDefinition tableDefinition)
        {
            // Builds query criteria from the definition's filter. PRID, matched ignoring case,
            // becomes the current chart's ID, the text "null" becomes a real null, and other
            // values pass through.
            var criteria = new Dictionary<string, object>();
            if (tableDefinition.FilterCriteria != null)
            {
                tableDefinition.FilterCriteria.ForEach(c =>
                {
                    if (c.Key.ToUpper() == ColumnStringDeclarations.PRID)
                    {
                        criteria[c.Key] = this.chartDetails.PRID.ToString();
                    }
                    else
                    {
                        criteria[c.Key] = c.Value.ToSafeString().Equals("null",StringComparison.InvariantCultureIgnoreCase) ? null : c.Value;
                    }

                    // CREW_ID is then replaced by the crew last chosen on the exposure screen, or
                    // by the current user's ID if none has been chosen.
                    if (c.Key.ToUpper() == "CREW_ID")
                    {
                        if (this.localCriteria != null)
                        {
                            criteria[c.Key] = localCriteria["CREW_ID"];
                        }
                        else
                        {
                            criteria[c.Key] = FenveVoContext.Current.CurrentUser.UserId;
                        }
                    }
                });
            }

            // A definition without filter criteria gives an empty dictionary.
            return criteria;
        }

        /// <summary>
        /// Sets the ALS assessment and rule out diagnosis.
        /// </summary>
        private void SetALSAssessmentAndRuleOutDiagnosis()
        {
            // ALS assessment is hidden when the datapoint hides fields by staff and UNIT_STAFF is
            // neither 3 nor 4, or when the billing ALS_ASSESS is 0. For example, datapoint 1 with
            // staff 3 and billing 1 shows it.
            Func<bool> setAlSVisibility = () =>
            {
                ///// Either Staff is CPAC Provider Blank/ALS Crew Member, or the System setting is not set to "Always Hide"
                if ((tables[TableStringDeclarations.TB_DATAPOINTS]["DP_HIDE_FIELDS_BY_STAFF"].ToSafeString().Trim() == "1" && tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim() != "3" && tables[TableStringDeclarations.PR_MAIN]["UNIT_STAFF"].ToSafeString().Trim() != "4")
                    || tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 0)
                {
                    return false;
                }

                return true;
            };

            // Reading this getter can write a default into PR_MAIN.ALS_ASSESSMENT and may call the
            // chart service.
            Func<bool> setISVISIBLERULEOUTVisibility = () =>
            {
                // Default answer used when the billing setting is 3.
                const int NOTANSWERED = 2;
                bool vis = false;
                decimal? alsAssessmentValue = null;

                // IsStopRaiseChange is set on PR_MAIN for the whole evaluation, which covers the
                // default written into ALS_ASSESSMENT below.
                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                // A stored billing ALS_ASSESS of 0 hides rule-out at once and leaves
                // ALS_ASSESSMENT alone. An empty billing value does not take this path.
                if (!string.IsNullOrEmpty(tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].ToSafeString()) && tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 0)
                {
                    vis = false;
                }
                else
                {
                    // A chart answer of 3 shows rule-out; otherwise the billing setting decides
                    // where the default comes from.
                    if (tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT].GetDecimal() == 3)
                    {
                        vis = true;
                    }
                    //// Database setting AlsAssessOfSys? (0=Never/1=AlsOnly/2=NEMSIS)
                    else if (tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 1)
                    {
                        // Setting 1: the per-category row for this service and category supplies
                        // the default. A value of 3 there shows rule-out.
                        var tb_factors = this.chartService.GetTableRow(TableStringDeclarations.SERVICES_BILLING_PTCATEGORIES, new Dictionary<string, object>()
                        {
                            { ColumnStringDeclarations.SERVICE_ID, tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.SERVICE_ID] },
                            { ColumnStringDeclarations.CATEGORY_ID, tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.CATEGORY] }
                        });
                        if (tb_factors[ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 3)
                        {
                            vis = true;
                        }

                        alsAssessmentValue = tb_factors[ColumnStringDeclarations.ALS_ASSESS].GetDecimal();
                    }
                    //// 2 is PatientAssessmentEmergencyCategory
                    else if (tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 2)
                    {
                        // Setting 2: the value comes from the response code. A result of 0 becomes
                        // null before it is used as the default.
                        decimal? temP = this.chartService.GetAlsAssess(tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RESPONSE_CODE].GetDecimal());

                        if (temP.HasValue && temP.Value == 3)
                        {
                            vis = true;
                        }

                        alsAssessmentValue = temP.HasValue && temP.Value == 0 ? null : temP;
                    }
                    else if (tables[TableStringDeclarations.SERVICES_BILLING][ColumnStringDeclarations.ALS_ASSESS].GetDecimal() == 3)
                    {
                        // Setting 3 hides rule-out and sets the default answer to 2.
                        alsAssessmentValue = NOTANSWERED;
                        vis = false;
                    }

                    // The default is written only when the chart has no answer yet, so an existing
                    // answer is kept.
                    if (string.IsNullOrEmpty(tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT].ToSafeString()))
                    {
                        tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ALS_ASSESSMENT] = alsAssessmentValue;
                    }
                }

                tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                return vis;
            };

            // Both getters are registered once per view model and recompute on every read.
            // OnChanged_SaveTableRow raises both when ALS_ASSESSMENT changes.
            if (this.viewModel.Properties.Properties.Where(p => p.Name.Equals(PropertyStringDeclarations.ISVISIBLEALSASSESSMENT, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                viewModel.Properties.Property(PropertyStringDeclarations.ISVISIBLEALSASSESSMENT, () => setAlSVisibility(), d => { });
            }

            if (this.viewModel.Properties.Properties.Where(p => p.Name.Equals(PropertyStringDeclarations.ISVISIBLERULEOUT, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
            {
                viewModel.Properties.Property(PropertyStringDeclarations.ISVISIBLERULEOUT, () => setISVISIBLERULEOUTVisibility(), d => { });
            }
        }

        /// <summary>
        /// PR_CMS CODE
        /// </summary>
        private void SetCMSConditionLookup()
        {
            /////if state is Ohio or agnecy is fire dept and  BLANK, SELECT,911, Firefighter(Non-Medical Crew), Firefighter/EMT or Firefighter/Paramedic, 
            ////to show all value in Cms Condition Code lookup
            if (tables[TableStringDeclarations.SERVICES_EXPORT][ColumnStringDeclarations.STATE].ToSafeString().ToUpper().Contains(StringDeclarations.OH) || tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF].GetDecimal() == 3 || tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_STAFF].GetDecimal() == 4)
            {
                // The full lookup is published when the export state contains
                // StringDeclarations.OH (substring, upper-cased) or UNIT_STAFF is 3 or 4.
                System.Collections.ObjectModel.ObservableCollection<object> lookUpCms = new System.Collections.ObjectModel.ObservableCollection<object>(this.lookups[LookupStringDeclarations.CMS_CONDITION_CODE]);
                viewModel.Lookups.SetValue(LookupStringDeclarations.CMS_CONDITION_CODE, this.lookups[LookupStringDeclarations.CMS_CONDITION_CODE]);
            }
            else
            {
                ////else if  ACT  is true then remove all ALS codes from CmsConditionCode lookup list.
                System.Collections.ObjectModel.ObservableCollection<object> lookUpCms = new System.Collections.ObjectModel.ObservableCollection<object>(viewModel.Lookups.GetValue<System.Collections.ObjectModel.ObservableCollection<object>>(LookupStringDeclarations.CMS_CONDITION_CODE).Cast<LookupValue>().Where(l => !l.Display.StartsWith(StringDeclarations.ALS, StringComparison.InvariantCultureIgnoreCase)));
                // Otherwise entries whose display starts with StringDeclarations.ALS, ignoring
                // case, are removed. The source is the view model's current list, so a list that
                // was already filtered stays filtered.
                viewModel.Lookups.SetValue(LookupStringDeclarations.CMS_CONDITION_CODE, lookUpCms);
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the PR_MVI_AIRBAG.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnChange_PR_MVI_AIRBAG(object sender, PropertyChangedEventArgs args)
        {
            // No Airbag value should not be Picked with other air bag deployed values.
            string selectedValues = tables["PR_MVI_AIRBAG"]["SELECTED_AD_VALUE"].ToSafeString();
            // An empty selection is left as it is.
            if (!string.IsNullOrEmpty(selectedValues))
            {
                string[] selectedValuesArray = selectedValues.ToSafeString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                List<LookupValue> airbagDeployedLookup = new List<LookupValue>();
                List<LookupValue> noAirBagLookup = new List<LookupValue>();
                string newSelectedValues = string.Empty;

                // Classifies each selected value by its lookup display. "No Airbag" entries are
                // recorded and blanked out of the array, and "Airbag Deployed" entries are
                // recorded. Only the first lookup match for each value counts.
                for (int selectedValueCount = 0; selectedValueCount < selectedValuesArray.Length; selectedValueCount++)
                {
                    foreach (LookupValue lookup in this.lookups["TB_PRMVI_AIRBAG"])
                    {
                        if (lookup.Value.ToSafeString() == selectedValuesArray[selectedValueCount])
                        {
                            if (lookup.Display.StartsWith("No Airbag", StringComparison.InvariantCultureIgnoreCase))
                            {
                                noAirBagLookup.Add(lookup);
                                selectedValuesArray[selectedValueCount] = null;
                                break;
                            }
                            else if (lookup.Display.StartsWith("Airbag Deployed", StringComparison.InvariantCultureIgnoreCase))
                            {
                                airbagDeployedLookup.Add(lookup);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // Only when both kinds are present is a new list built from the remaining values,
                // which drops the No Airbag choices. For example, "1;4", where 1 is No Airbag and
                // 4 is Airbag Deployed, becomes "4".
                if (airbagDeployedLookup.Count > 0 && noAirBagLookup.Count > 0)
                {
                    for (int selectedValueCount = 0; selectedValueCount < selectedValuesArray.Length; selectedValueCount++)
                    {
                        if (selectedValuesArray[selectedValueCount] != null)
                        {
                            newSelectedValues += string.IsNullOrEmpty(newSelectedValues) ? selectedValuesArray[selectedValueCount] : ";" + selectedValuesArray[selectedValueCount];
                        }
                    }
                }

                // The model is updated only when the list changed and the result is not empty.
                // When the new list would be empty, nothing is written.
                if (selectedValues != newSelectedValues && !string.IsNullOrEmpty(newSelectedValues))
                {
                    viewModel.Tables.GetValue<DynamicModel>("PR_MVI_AIRBAG").SetValue<string>("SELECTED_AD_VALUE", newSelectedValues);
                }
            }
        }

        #endregion Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The timer is released only on explicit disposal, after the base class has disposed
            // its own resources.
            if (disposing)
            {
                // get rid of managed resources
                base.Dispose(disposing);
                if (this.timer != null)
                {
                    this.timer.Dispose();
                    this.timer = null;
                }
            }
        }
    } // EOC
} // EON
