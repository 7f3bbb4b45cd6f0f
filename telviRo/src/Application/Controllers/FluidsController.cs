/*
 * Builds the fluids screen for one chart and writes each edit back through the fluids service.
 * AttachModel loads the PT_MAIN and PR_FLUIDS rows into the shared tables dictionary and registers
 * them with the view model. It also fills the lookups, adds the two combo-box properties and sets
 * visibility flags. AttachTable then fetches a before row and a during row of PR_FLUIDS_V2 for
 * every intake and output item. Change events on these rows call OnValueChanged or OnTableChanged,
 * which save the row that changed.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace telviRo.Application.Controllers
{
    public class FluidsController : Controller
    {
        /// <summary>
        /// Supplies the PRID and PTID keys used for every row fetch and save in this controller.
        /// </summary>
        private ChartDetails chartDetails;
        private IFluidsService fluidsService;
        private ILookupService lookupService;
        private FluidsViewModel fluidsViewModel;

        /// <summary>
        /// Rows keyed by table name. The same row objects are given to the view model, read by the
        /// combo getters and passed to SaveFluids, so edits from the screen reach the save.
        /// </summary>
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        /// <summary>
        /// Lookup lists keyed by lookup type. The combo properties added in AttachModel read from
        /// this dictionary when they are used, so it must be filled before they are read.
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        /// <summary>
        /// One shared list that both highlight calls in OnValueChanged receive.
        /// </summary>
        private List<string> properties = new List<string>();

        public FluidsController(ChartDetails chartDetails, IFluidsService fluidsService, ILookupService lookupService)
        {
            this.chartDetails = chartDetails;
            this.fluidsService = fluidsService;
            this.lookupService = lookupService;
            properties = new List<string>();
        }

        /// <summary>
        /// The order of steps matters here. Tables and lookups must be in place before
        /// AddPropertyForComboBox, which finds the table by name in fluidsViewModel.Tables.
        /// </summary>
        public void AttachModel(FluidsViewModel model)
        {
            using (new Tracer("FluidsController-AttachModel"))
            {
                fluidsViewModel = model;
                fluidsViewModel.ChartModel = FenveVoContext.Current.GetChartModel(chartDetails.PRID);
                //Getting tables
                tables[TableStringDeclarations.PT_MAIN] = fluidsService.GetEditablePTMain(chartDetails.PTID);
                tables[TableStringDeclarations.PR_FLUIDS] = fluidsService.GetEditableFluids(chartDetails.PRID);
                // Stamps the chart's PRID onto the PR_FLUIDS row, so every later save of this row
                // carries it.
                tables[TableStringDeclarations.PR_FLUIDS][ColumnStringDeclarations.PRID] = chartDetails.PRID;

                //Setting table properties
                tables.ForEach(t => fluidsViewModel.Tables.AddTableProperty(t.Key, t.Value));

                // The YESNO values come from the lookup service. The FLUIDUNIT list is fixed here,
                // and its first entry has a null Value so the unit can be cleared.
                lookups.Add(LookupStringDeclarations.YESNO, new ObservableCollection<object>(lookupService.GetLookupFor(LookupStringDeclarations.YESNO)));
                lookups.Add(LookupStringDeclarations.FLUIDUNIT, new ObservableCollection<object>() 
                { 
                    new LookupValue() { Display = string.Empty, Value = null },
                    new LookupValue() { Display = "mL", Value = "mL" },
                    new LookupValue() { Display = "units", Value = "units" }
                });

                lookups.ForEach(l => fluidsViewModel.Lookups.AddLookupsProperty(l.Key, l.Value));

                //Added Event
                AddWeakEventListener(tables[TableStringDeclarations.PR_FLUIDS], OnValueChanged);

                // Adds the LookupValue property FL_OUT_BEFORE_BM_VALUE, which maps to the raw
                // FL_OUT_BEFORE_BM column. No dependent properties are given, and a cleared choice
                // stores null.
                AddPropertyForComboBox(fluidsViewModel.Tables, TableStringDeclarations.PR_FLUIDS, "FL_OUT_BEFORE_BM_VALUE",
                    LookupStringDeclarations.YESNO, "FL_OUT_BEFORE_BM", null, null);
                AddPropertyForComboBox(fluidsViewModel.Tables, TableStringDeclarations.PR_FLUIDS, "FL_OUT_DURING_BM_VALUE",
                    LookupStringDeclarations.YESNO, "FL_OUT_DURING_BM", null, null);

                // Feedings are shown only when the DOB value is no older than two months before
                // now. A DOB exactly at that boundary still counts.
                if (Convert.ToDateTime(tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.DOB]) >= DateTime.Now.AddMonths(-2))
                {
                    fluidsViewModel.IsVisibleFeedings = true;
                }
                else
                {
                    fluidsViewModel.IsVisibleFeedings = false;
                }

                fluidsViewModel.DefaultCommand = new RelayCommand<FluidsViewModel>(DefaultCommand);


                TableRow tableDataPoints = fluidsService.GetTableRow(TableStringDeclarations.TB_DATAPOINTS, new Dictionary<string, object>());
                // A DP_FLUIDS_COLL value of 0 hides the COLL fields, and any nonzero value such as
                // 1 shows them. Convert.ToDecimal turns a null value into 0, so a null also hides
                // them. The OTHER flag below works the same way.
                fluidsViewModel.IsVisibleColl = (Convert.ToDecimal(tableDataPoints[ColumnStringDeclarations.DP_FLUIDS_COLL]) != 0);
                fluidsViewModel.IsVisibleOther = (Convert.ToDecimal(tableDataPoints[ColumnStringDeclarations.DP_FLUIDS_OTHER]) != 0);

                //Get CMDFAC_ID  from PR_MAIN Table
                decimal? cmdfacId = GetCMDFACID(chartDetails.PRID);

                //Get Fluids Intake
                fluidsViewModel.FluidsIntake = fluidsService.GetFluidsIntakeCollection(cmdfacId);

                //Get Fluids OutPut
                fluidsViewModel.FluidsOutPut = fluidsService.GetFluidsOutputCollection(cmdfacId);

                // Runs last, because it needs the FluidsIntake and FluidsOutPut collections set
                // just above.
                AttachTable();
            }
        }

        /// <summary>
        /// Each item gets two PR_FLUIDS_V2 rows, fetched by PRID, ID and BEFORE_DURING (1 = before,
        /// 2 = during). INTAKE_OUTPUT is then stamped as 1 for intake and 2 for output.
        /// </summary>
        private void AttachTable()
        {
            
            // The position counter makes the property names unique. For example, the third intake
            // item registers PR_FLUIDS_V2_INBEFORE_2 and PR_FLUIDS_V2_INDURING_2.
            int i = 0;
            fluidsViewModel.FluidsIntake.ForEach(o =>
            {
                o.FluidsBeforeTable = fluidsService.GetTableRow(TableStringDeclarations.PR_FLUIDS_V2, new Dictionary<string, object> { { "PRID", chartDetails.PRID },
                                                        { "ID", o.Id }, { "BEFORE_DURING", 1 } });
                // The key columns are written after the fetch so that the row holds the right keys
                // for SaveFluids, whatever the fetch returned.
                o.FluidsBeforeTable["PRID"] = chartDetails.PRID;
                o.FluidsBeforeTable["ID"] = o.Id;
                o.FluidsBeforeTable["INTAKE_OUTPUT"] = 1;
                o.FluidsBeforeTable["BEFORE_DURING"] = 1;

                fluidsViewModel.Tables.AddTableProperty("PR_FLUIDS_V2_INBEFORE_" + i, o.FluidsBeforeTable);
                // Only the AMOUNT and UNITS changes are registered for saving, on both the before
                // row and the during row.
                AddWeakEventListener(o.FluidsBeforeTable, OnTableChanged, "AMOUNT");
                AddWeakEventListener(o.FluidsBeforeTable, OnTableChanged, "UNITS");

                o.FluidsDuringTable = fluidsService.GetTableRow(TableStringDeclarations.PR_FLUIDS_V2, new Dictionary<string, object> { { "PRID", chartDetails.PRID },
                                                        { "ID", o.Id }, { "BEFORE_DURING", 2 } });
                o.FluidsDuringTable["PRID"] = chartDetails.PRID;
                o.FluidsDuringTable["ID"] = o.Id;
                o.FluidsDuringTable["INTAKE_OUTPUT"] = 1;
                o.FluidsDuringTable["BEFORE_DURING"] = 2;

                fluidsViewModel.Tables.AddTableProperty("PR_FLUIDS_V2_INDURING_" + i, o.FluidsDuringTable);
                AddWeakEventListener(o.FluidsDuringTable, OnTableChanged, "AMOUNT");
                AddWeakEventListener(o.FluidsDuringTable, OnTableChanged, "UNITS");

                i++;
            });

            // The counter restarts at 0 for outputs. The OUT prefix keeps these names apart from
            // the intake names.
            i = 0;
            fluidsViewModel.FluidsOutPut.ForEach(o =>
            {
                o.FluidsBeforeTable = fluidsService.GetTableRow(TableStringDeclarations.PR_FLUIDS_V2, new Dictionary<string, object> { { "PRID", chartDetails.PRID },
                                                        { "ID", o.Id }, { "BEFORE_DURING", 1 } });
                o.FluidsBeforeTable["PRID"] = chartDetails.PRID;
                o.FluidsBeforeTable["ID"] = o.Id;
                o.FluidsBeforeTable["INTAKE_OUTPUT"] = 2;
                o.FluidsBeforeTable["BEFORE_DURING"] = 1;

                fluidsViewModel.Tables.AddTableProperty("PR_FLUIDS_V2_OUTBEFORE_" + i, o.FluidsBeforeTable);
                AddWeakEventListener(o.FluidsBeforeTable, OnTableChanged, "AMOUNT");
                AddWeakEventListener(o.FluidsBeforeTable, OnTableChanged, "UNITS");

                o.FluidsDuringTable = fluidsService.GetTableRow(TableStringDeclarations.PR_FLUIDS_V2, new Dictionary<string, object> { { "PRID", chartDetails.PRID },
                                                        { "ID", o.Id }, { "BEFORE_DURING", 2 } });
                o.FluidsDuringTable["PRID"] = chartDetails.PRID;
                o.FluidsDuringTable["ID"] = o.Id;
                o.FluidsDuringTable["INTAKE_OUTPUT"] = 2;
                o.FluidsDuringTable["BEFORE_DURING"] = 2;

                fluidsViewModel.Tables.AddTableProperty("PR_FLUIDS_V2_OUTDURING_" + i, o.FluidsDuringTable);
                AddWeakEventListener(o.FluidsDuringTable, OnTableChanged, "AMOUNT");
                AddWeakEventListener(o.FluidsDuringTable, OnTableChanged, "UNITS");

                i++;
            });
        }

        /// <summary>
        /// Reads CMDFAC_ID from the PR_MAIN row that has the given PRID. The result filters both
        /// the intake and output collections.
        /// </summary>
        private decimal? GetCMDFACID(decimal? prid)
        {
            TableRow t = fluidsService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>(){{"PRID", prid}});
            return Convert.ToDecimal(t["CMDFAC_ID"]);
        }

        /// <summary>
        /// Any registered change on the PR_FLUIDS row saves the whole row synchronously. The
        /// highlight step then runs on a background task.
        /// </summary>
        private void OnValueChanged(object source, PropertyChangedEventArgs args)
        {
            using (new Tracer("FluidsController-OnValueChanged"))
            {
                fluidsService.SaveFluids(tables[TableStringDeclarations.PR_FLUIDS], TableStringDeclarations.PR_FLUIDS,
                    ColumnStringDeclarations.SQL_PR_FLUIDS_ID, null);

                Task.Factory.StartNew(() =>
                {
                    // The highlight runs only when a chart model exists and CanInvokeHighlight
                    // accepts this change for the shared properties list.
                    if (fluidsViewModel.ChartModel != null && fluidsViewModel.ChartModel.CanInvokeHighlight(source, args, properties))
                    {
                        fluidsViewModel.ChartModel.OnChangeHighlightProperty(properties, tables[TableStringDeclarations.PR_FLUIDS]);
                    }
                });
            }
        }

        /// <summary>
        /// The source is the PR_FLUIDS_V2 row that raised the event. That row is saved on its own,
        /// using the V2 id column.
        /// </summary>
        private void OnTableChanged(object source, PropertyChangedEventArgs args)
        {
            using (new Tracer("FluidsController-OnTableChanged"))
            {
                TableRow table = source as TableRow;
                fluidsService.SaveFluids(table, TableStringDeclarations.PR_FLUIDS_V2,
                    ColumnStringDeclarations.SQL_PR_FLUIDS_V2_ID, null);
            }
        }

        /// <summary>
        /// Adds a LookupValue property to the named table model. It converts between the lookup
        /// object the combo box uses and the raw value stored in the backing row.
        /// </summary>
        private void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName,
            string lookupType, string lookupForProperty, string[] dependentProperties, object nullValue)
        {
            using (new Tracer("FluidsController-AddPropertyForComboBox"))
            {
                // Both names are upper-cased before use. The tables dictionary and the lookups
                // dictionary must therefore hold their keys in upper case.
                tableName = tableName.ToUpper();
                lookupType = lookupType.ToUpper();
                IPropertyDefinition vtable = tables.Properties.Where(p => p.Name ==
                    tableName).FirstOrDefault();
                var table = vtable.Getter(tables) as DynamicModel;
                // The getter returns the first lookup entry whose Value matches the raw column, or
                // null if none matches. For example, a UNITS-style value "mL" selects the "mL"
                // entry.
                table.Property(propertyName, typeof(LookupValue),
                    () => lookups[lookupType].Where(l => (l as LookupValue).Value.Compare(this.tables[tableName][lookupForProperty])).FirstOrDefault(),
                    s =>
                    {
                        // The setter writes the chosen entry's Value, or nullValue when nothing is
                        // chosen. It then raises change events for the combo property, the raw
                        // column and any dependents, so bound views refresh.
                        this.tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue;
                        table.RaisePropertyChangedEvent(propertyName);
                        table.RaisePropertyChangedEvent(lookupForProperty);
                        if (dependentProperties != null)
                        {
                            dependentProperties.ForEach(dp =>
                            {
                                table.RaisePropertyChangedEvent(dp);
                            });
                        }
                    });
            }
        }

        /// <summary>
        /// Resets every PR_FLUIDS amount column for both phases to "0.0" and clears the two BM
        /// combo properties.
        /// </summary>
        private void DefaultCommand(FluidsViewModel model)
        {
            // Nothing happens if the PR_FLUIDS table model has not been registered.
            DynamicModel table = fluidsViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_FLUIDS);
            if (table != null)
            {
                table.SetValue<string>(ColumnStringDeclarations.FL_IN_BEFORE_COLL, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_IN_DURING_COLL, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_IN_BEFORE_CRYS, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_IN_DURING_CRYS, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_IN_BEFORE_OTHER, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_IN_DURING_OTHER, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_IN_BEFORE_FEEDINGS, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_IN_DURING_FEEDINGS, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_BEFORE_EBL, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_DURING_EBL, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_BEFORE_UO, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_DURING_UO, "0.0");

                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_BEFORE_OTHER, "0.0");
                table.SetValue<string>(ColumnStringDeclarations.FL_OUT_DURING_OTHER, "0.0");

                // Both BM combo properties are set to null, which means no choice.
                table.SetValue<LookupValue>("FL_OUT_BEFORE_BM_VALUE", null);
                table.SetValue<LookupValue>("FL_OUT_DURING_BM_VALUE", null);
            }
        }
    }
}
