namespace telviRo.Application.Controllers
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Dynamic.Views;
    using telviRo.Framework.Messaging;
    using telviRo.Framework.Services.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class DispatchChartController : Controller
    {
        private IMessenger messenger;

        private IMessageBoxService messageBoxService;

        private static readonly object saveLock = new object();

        private string[] odometerColumns = new string[] { ColumnStringDeclarations.LPM_START, ColumnStringDeclarations.LPM_ATREF, ColumnStringDeclarations.LPM_ATREC, ColumnStringDeclarations.LPM_END };

        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();
        private DataTable AllUnitType;
        private DataTable Units;

        private Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDictionary;

        private Dictionary<string, ObservableCollection<object>> lookups;
        private IChartService chartService;
        private ChartViewModel viewModel;

        internal Action UpdateLeftPanel = () => { };
        internal Action<string> UpdateDispatchInformation = (value) => { };

        private bool IsDispatchIdChanged;

        private DataTable allUnits;
        private DataTable tb_PrResponse;

        private List<string> properties = new List<string>();

        private string currentPageGroup = string.Empty;
        private Dictionary<string, DataTable> multiSelectedValues = new Dictionary<string, DataTable>();

        private static readonly object saveAllTableLock = new object();

        /// <summary>
        /// the currentPage.
        /// </summary>
        private Page currentPage;
        private static int updateHighlightPropertiesThreadCounter;

        /// <summary>
        /// Initializes a new instance of the DispatchChartController class.
        /// </summary>
        /// <param name="messenger">The messenger</param>
        /// <param name="messageBoxService">The message Box Service</param>
        public DispatchChartController(IMessenger messenger, IMessageBoxService messageBoxService)
        {
            this.messenger = messenger;
            this.messageBoxService = messageBoxService;
            this.messenger.Register<object>(this, UpdateData);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">disposing value</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.messenger.Unregister<object>(this);
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Attach the Event.
        /// </summary>
        /// <param name="tables">tables.</param>
        /// <param name="chartService">Chart Service object.</param>
        /// <param name="model">Model value.</param>
        /// <param name="tableDictionary">table Dictionary value.</param>
        /// <param name="lookups">lookups values.</param>
        public void AttachEvent(Dictionary<string, TableRow> tables, IChartService chartService, ChartViewModel model, Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDictionary, Dictionary<string, ObservableCollection<object>> lookups)
        {
            using (Tracer tracer = new Tracer("DispatchChartController-AttachEvent"))
            {
                this.properties = new List<string>();
                this.viewModel = model;
                this.Tables = tables;
                this.tableDictionary = tableDictionary;
                this.lookups = lookups;
                this.chartService = chartService;
                this.allUnits = this.chartService.GetDataTable(TableStringDeclarations.UNITS, new Dictionary<string, object>());
                this.tb_PrResponse = chartService.GetDataTable("TB_PRRESPONSE_CODES", new Dictionary<string, object>());
                this.Units = this.chartService.DataTableUnits;
                this.AllUnitType = this.chartService.DataTableUnitType;
                
                if (this.Tables.ContainsKey(TableStringDeclarations.PR_MAIN) && Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VEHCGPS]).Contains(','))
                {
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LEFTGPS] = Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VEHCGPS]).Split(',')[0];
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RIGHTGPS] = Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VEHCGPS]).Split(',')[1];
                }

                if (viewModel.Properties.Properties.Where(p => p.Name.Equals("ISVISIBLERESPONSECODE", StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
                {
                    viewModel.Properties.Property("ISVISIBLERESPONSECODE", () => this.isVisibleRespnse(this.Tables, this.allUnits), (d) => { });
                }

                this.currentPageGroup = model.CurrentPageGroup;


                this.RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], this.OnChangedPR_MAIN);
                this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], this.OnChangedPR_MAIN);
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.BASE_ID] = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.BASE_ID];
            }
        }

        private void SaveTableRowThreadAllTable(object row)
        {
            lock (saveAllTableLock)
            {
                if (!FenveVoContext.Current.IsChartUploading)
                {
                    TableRow table = row as TableRow;
                    var tableName = table.TableName;
                    var tableIndentiyColumn = table.IdentityColumn;
                    this.chartService.SaveTableRow(table, tableName, tableIndentiyColumn, string.Empty);
                }
            }

        }

        private void SaveDataTableThread(object row)
        {
            lock (saveLock)
            {
                if (!FenveVoContext.Current.IsChartUploading)
                {
                    if (this.tableDictionary.ContainsKey(this.currentPageGroup))
                    {
                        TableRow table = row as TableRow;
                        var tableAliasName = table.TableAliasName;
                        var tableIndentiyColumn = table.IdentityColumn;
                        DynamicTableDefinition tableDefinition = null;
                        foreach (var definition in this.tableDictionary[this.currentPageGroup])
                        {
                            if (definition.AliasName == tableAliasName)
                            {
                                tableDefinition = definition;
                                break;
                            }
                        }

                        var id = this.Tables[tableAliasName][tableDefinition.ValueProperty].ToSafeString();
                        this.multiSelectedValues[tableAliasName] = this.viewModel.SaveDataTable(tableDefinition, id, this.multiSelectedValues[tableAliasName], tableIndentiyColumn, this.Tables, null);
                    }
                }
            }

        }

        private void OnChanged_SaveTableRow(object sender, PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                new Thread(new ParameterizedThreadStart(SaveTableRowThreadAllTable)).Start(sender);

                #region Highlight Properties
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    if (viewModel.CanInvokeHighlight(sender, args, viewModel.InvokedPropertyNames))
                    {
                        viewModel.OnChangeHighlightProperty.Invoke(viewModel.InvokedPropertyNames, null);
                    }
                });
                #endregion Highlight Properties
            }
        }

        private void OnChanged_SaveDataTable(object sender, PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                new Thread(new ParameterizedThreadStart(SaveDataTableThread)).Start(sender);

                // Raise HighLight properties

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    if (this.tableDictionary.ContainsKey(this.currentPageGroup))
                    {

                        var tableDefinition = this.tableDictionary[this.currentPageGroup].FirstOrDefault(d => d.AliasName.Equals((sender as TableRow).TableAliasName));

                        if (tableDefinition != null && tableDefinition.HasMultipleRowsForCriteria)
                        {
                            var modifiedArgs = new PropertyChangedEventArgs(tableDefinition.Field.ToSafeString());
                            if (viewModel.CanInvokeHighlight(sender, modifiedArgs, viewModel.InvokedPropertyNames))
                            {
                                viewModel.OnChangeHighlightProperty.Invoke(viewModel.InvokedPropertyNames, null);
                            }
                        }
                    }
                });
            }

        }

        private void AttachEventsForDynamicPage(string pageGroup)
        {
            this.tableDictionary[pageGroup].ForEach(table =>
            {
                var tableName = string.IsNullOrEmpty(table.AliasName) ? table.TableName : table.AliasName;
                if (this.Tables.ContainsKey(tableName))
                {
                    if (!table.HasMultipleRowsForCriteria)
                    {
                        if (tableName.Equal(TableStringDeclarations.PR_MAIN, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.RemoveWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], this.OnChangedPR_MAIN);
                            this.AddWeakEventListener(this.Tables[TableStringDeclarations.PR_MAIN], this.OnChangedPR_MAIN);
                        }
                        else
                        {
                            this.RemoveWeakEventListener(this.Tables[tableName], this.OnChanged_SaveTableRow);
                            this.AddWeakEventListener(this.Tables[tableName], this.OnChanged_SaveTableRow);
                        }
                    }
                    else
                    {
                        if (!this.multiSelectedValues.ContainsKey(tableName))
                        {
                            this.multiSelectedValues.Add(tableName, this.viewModel.GetDataTable(table, this.Tables));
                            ChartViewModel.FillSelectedText(table, this.Tables, this.lookups);
                        }

                        this.RemoveWeakEventListener(this.Tables[tableName], this.OnChanged_SaveDataTable);
                        this.AddWeakEventListener(this.Tables[tableName], this.OnChanged_SaveDataTable);
                    }
                }
            });
        }

        /// <summary>
        /// On having changes on PR_MAIN table.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="args">The PropertyChangedEventArgs</param>
        private void OnChangedPR_MAIN(object sender, PropertyChangedEventArgs args)
        {
            var labSprMedPage = this.viewModel.CurrentView as Page;
            if (labSprMedPage == null || !labSprMedPage.PageGroupId.Equals("1") || this.viewModel.AnotherPopupWindowFromChart != null)
            {
                if (!args.PropertyName.Equals(ColumnStringDeclarations.BASE_ID))
                {
                    return;
                }
            }

            this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;

            if (args.PropertyName.ToUpper() == ColumnStringDeclarations.BASE_ID)
            {
                string baseDispatchId = Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.BASE_ID]);
                this.FilterUnitsByBaseSite(baseDispatchId);
            }

            if (args.PropertyName.ToUpper() == PropertyStringDeclarations.UNIT_ID)
            {
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISFLIGHTINFORMATIONVISIBLE] = false;
                if (this.AllUnitType != null)
                {
                    if (this.AllUnitType.Rows.Cast<DataRow>().Where(r => Convert.ToString(r[ColumnStringDeclarations.UNIT_ID]) == Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID]) && Convert.ToString(r[ColumnStringDeclarations.MAXALT]) == "1").Count() > 0)
                    {
                        if (this.Tables.ContainsKey(TableStringDeclarations.TB_DATAPOINTS) && (Convert.ToString(this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_MAXALT]) == "1" || Convert.ToString(this.Tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_IFR]) == "1"))
                        {
                            this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.ISFLIGHTINFORMATIONVISIBLE] = true;
                        }
                    }
                }

                if (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.BASE_ID] == null && this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID] != null)
                {
                    var u = this.Units.Select(ColumnStringDeclarations.BASE_ID + " is not null and " + ColumnStringDeclarations.UNIT_ID + " = " + Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID])).FirstOrDefault();
                    this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                    if (u != null)
                    {
                        if (this.lookups["BASESITE"].Where(r => ((LookupValue)r).Value.ToSafeString().Equals(u[ColumnStringDeclarations.BASE_ID].ToSafeString())).Count() >= 1)
                        {
                            LookupValue lu = new LookupValue();
                            lu.Value = u["BASE_ID"];
                            viewModel.Tables.GetValue<DynamicModel>("PR_MAIN").SetValue<LookupValue>("BASE_IDVALUE", lu);
                        }
                    }

                    this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                }

                viewModel.Properties.RaisePropertyChangedEvent("ISVISIBLERESPONSECODE");
            }

            if (args.PropertyName.ToUpper() == PropertyStringDeclarations.RESPONSE_CODE)
            {
                GetChangesOnResponseSelection();
            }

            if (args.PropertyName.Equals(ColumnStringDeclarations.EMD_CARD, StringComparison.InvariantCultureIgnoreCase))
            {
                //Update category code to dispatch complaint
                var pdtMapData = chartService.GetDataTable(TableStringDeclarations.TB_EMD, new Dictionary<string, object>());
                var name = Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.EMD_CARD]);
                var query1 = "NAME like '" + (name.Replace("'", "''")) + "'";
                DataRow dr = pdtMapData.Select(query1).FirstOrDefault();
                if (dr != null && dr.ItemArray[0] != DBNull.Value)
                {
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.DISPCOMP] = dr[ColumnStringDeclarations.CATEGORY_ID].GetDecimal();
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>("DISPCOMP", dr[ColumnStringDeclarations.CATEGORY_ID].GetDecimal());
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMPVALUE");
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMP");
                }
                else
                {
                    //Nullify dispatch complaint
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>("DISPCOMP", null);
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMPVALUE");
                    viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMP");
                }
            }

            if (args.PropertyName.Equals(ColumnStringDeclarations.CATEGORY, StringComparison.InvariantCultureIgnoreCase))
            {
                // Update dispatch complaint with pt category
                if (Convert.ToString(this.Tables[TableStringDeclarations.SERVICES]["PR_PTCAT_DISP_MAP"]) == "1")
                {
                    if (string.Empty.Equal(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.EMD_CARD]), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.Tables[TableStringDeclarations.PR_MAIN]["DISPCOMP"] = this.Tables[TableStringDeclarations.PR_MAIN]["CATEGORY"];
                        viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>("DISPCOMP", this.Tables[TableStringDeclarations.PR_MAIN]["CATEGORY"].GetDecimal());
                        viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMPVALUE");
                        viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMP");
                    }
                    else
                    {
                        var pdtMapData = chartService.GetDataTable(TableStringDeclarations.TB_EMD, new Dictionary<string, object>());

                        // PFD-556, PFD-1534, PFD-1565, PFD-1524
                        // Need to match pr_emdcard name while selected pr_category
                        var name = this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.EMD_CARD].ToString();
                        var query1 = "NAME like '" + name.Replace("'", "''") + "'";
                        if (pdtMapData.Select(query1).Count() == 0)
                        {
                            this.Tables[TableStringDeclarations.PR_MAIN]["DISPCOMP"] = this.Tables[TableStringDeclarations.PR_MAIN]["CATEGORY"];
                            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<decimal?>("DISPCOMP", this.Tables[TableStringDeclarations.PR_MAIN]["CATEGORY"].GetDecimal());
                            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMPVALUE");
                            viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("DISPCOMP");
                        }
                    }
                }

                // Update impression based on category selection
                if (this.Tables[TableStringDeclarations.TB_DATAPOINTS]["DP_CATDEFAULTS"].GetDecimal() == 1)
                {
                    var dataTable = this.chartService.GetSystemAndImpressionForCategory(this.Tables[TableStringDeclarations.PR_MAIN]["CATEGORY"].GetDecimal());
                    DataRow requiredCategoryValues = dataTable.Rows.Cast<DataRow>().FirstOrDefault();
                    if (requiredCategoryValues != null)
                    {
                        var system = this.chartService.GetDataTable("TB_PRINJ_SYSTEM", new Dictionary<string, object>()).Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].GetDecimal().Equals(requiredCategoryValues["SYSTEM"].GetDecimal())).FirstOrDefault();
                        if (system != null)
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(this.Tables[TableStringDeclarations.PR_INJURY_SYSTEM][ColumnStringDeclarations.SELECTED_SYS_VALUE])))
                            {
                                this.Tables[TableStringDeclarations.PR_INJURY_SYSTEM][ColumnStringDeclarations.CODE] = system["ID"];
                                this.Tables[TableStringDeclarations.PR_INJURY_SYSTEM][ColumnStringDeclarations.SELECTED_SYS_VALUE] = system["ID"];
                                this.Tables[TableStringDeclarations.PR_INJURY_SYSTEM][ColumnStringDeclarations.SELECTED_SYS_TEXT] = system["NAME"];
                            }
                        }

                        var impression = this.chartService.GetDataTable("TB_PRIMPRESSION", new Dictionary<string, object>()).Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].GetDecimal().Equals(requiredCategoryValues["IMPRESSION"].GetDecimal())).FirstOrDefault();
                        if (impression != null)
                        {
                            if (string.IsNullOrEmpty(Convert.ToString(this.Tables[TableStringDeclarations.PR_IMPRESSION][ColumnStringDeclarations.SELECTED_IMP_VALUE])))
                            {
                                this.Tables[TableStringDeclarations.PR_IMPRESSION][ColumnStringDeclarations.CODE] = impression["ID"];
                                this.Tables[TableStringDeclarations.PR_IMPRESSION][ColumnStringDeclarations.SELECTED_IMP_VALUE] = impression["ID"];
                                this.Tables[TableStringDeclarations.PR_IMPRESSION][ColumnStringDeclarations.SELECTED_IMP_TEXT] = impression["NAME"];
                            }
                        }
                    }
                }

                this.UpdateLeftPanel();
            }

            if (args.PropertyName.Equals(ColumnStringDeclarations.DISPID, StringComparison.InvariantCultureIgnoreCase))
            {
                this.IsDispatchIdChanged = true;
            }

            if (this.IsOdometerValid(args.PropertyName.ToUpper()))
            {
                new Thread(new ParameterizedThreadStart(this.SaveTableRowThread)).Start(TableStringDeclarations.PR_MAIN);
            }

            this.Tables[TableStringDeclarations.PR_MAIN]["SPEC_EQUIP"] = Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN]["SPEC_EQUIP"]).Replace(";", ",");
            this.CalculateMileage(args.PropertyName.ToUpper());

            // 122505 - Update Gas Gallons Field
            this.UpdateOdometerTotalValue(args.PropertyName.ToUpper());

            // Update outcome disposition referral
            if (args.PropertyName.ToUpper() == ColumnStringDeclarations.OUTCOME || args.PropertyName.ToUpper() == ColumnStringDeclarations.UNIT_ID)
            {
                this.messenger.Send<string, ReferringReceivingController>(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.OUTCOME]));
            }

            // Update Patient Information
            if (args.PropertyName.ToUpper() == ColumnStringDeclarations.UNIT_STAFF)
            {
                this.UpdateLeftPanel();
            }

            #region Highlight Properties
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (viewModel.CanInvokeHighlight(sender, args, properties))
                {
                    viewModel.OnChangeHighlightProperty.Invoke(properties, null);
                }
            });
            #endregion Highlight Properties
            this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Filters the Units by Base site ID.
        /// </summary>
        /// <param name="baseId">The baseId.</param>
        private void FilterUnitsByBaseSite(string baseId)
        {
            try
            {
                if(System.Windows.Threading.Dispatcher.FromThread(System.Threading.Thread.CurrentThread) == null)
                {
                    return;
                }
                List<LookupValue> excludedItems = new List<LookupValue>();
                HashSet<int> includedItemIds = new HashSet<int>();

                object selectedUNITId = Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID];

                foreach (LookupValue lu in (ObservableCollection<object>)this.viewModel.Lookups["UNIT"])
                {
                    if (lu.Value != null)
                    {
                        var u = this.Units.Select(ColumnStringDeclarations.UNIT_ID + " = " + lu.Value).FirstOrDefault();
                        if (u != null)
                        {
                            if (string.IsNullOrEmpty(baseId) || u[ColumnStringDeclarations.BASE_ID].ToString().Equals(baseId) || u[ColumnStringDeclarations.RESTRICT_UNIT_TO_BASE_SITE].ToSafeString() != "1")
                            {
                                if (lu.Value.ToSafeString().Equals(selectedUNITId.ToSafeString()))
                                {
                                    includedItemIds.Add(int.Parse(lu.Value.ToSafeString()));
                                    continue;
                                }
                            }
                        }

                        excludedItems.Add(lu);
                    }
                    else
                    {
                        excludedItems.Add(lu);
                    }
                }

                foreach (LookupValue lu in excludedItems)
                {
                    ((ObservableCollection<object>)this.viewModel.Lookups["UNIT"]).Remove(lu);
                }

                DataRow[] requiredRows;
                if (string.IsNullOrEmpty(baseId))
                {
                    requiredRows = this.Units.Select().ToArray();
                }
                else
                {
                    requiredRows = this.Units.Select(ColumnStringDeclarations.BASE_ID + " = " + baseId + " or " + ColumnStringDeclarations.RESTRICT_UNIT_TO_BASE_SITE + " <> 1").ToArray();
                }

                foreach (DataRow r in requiredRows)
                {
                    if (!includedItemIds.Contains(int.Parse(r[ColumnStringDeclarations.UNIT_ID].ToSafeString())))
                    {
                        LookupValue lu = new LookupValue();
                        lu.Display = r[ColumnStringDeclarations.UNIT_LOCAL_ID].ToSafeString();
                        lu.Value = r[ColumnStringDeclarations.UNIT_ID];
                        ((ObservableCollection<object>)this.viewModel.Lookups["UNIT"]).Add(lu);
                    }
                }
            }
            catch (Exception exp)
            {
                #if !__IOS__
                (new FileLogger()).LogApplicationError(exp);
                #endif
            }
        }

        private Func<Dictionary<string, TableRow>, DataTable, bool> isVisibleRespnse = (alltables, allunittype) =>
        {
            if (allunittype != null)
            {
                var result = allunittype.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.UNIT_ID].ToSafeString() == alltables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.UNIT_ID].ToSafeString());

                if (result == null)
                {
                    return true;
                }

                return result["RESPONSECODE"].GetDecimal() == 1;
            }

            return false;
        };

        /// <summary>
        /// Get Changes on Response Selection.
        /// </summary>
        private void GetChangesOnResponseSelection()
        {
            if (this.tb_PrResponse != null && !string.IsNullOrEmpty(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RESPONSE_CODE])))
            {
                var emergency = this.tb_PrResponse.Rows.Cast<DataRow>().FirstOrDefault(r => r[ColumnStringDeclarations.ID].ToSafeString() == this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RESPONSE_CODE].ToSafeString());
                if (emergency != null && emergency["EMERGENCY"] != null)
                {
                    if (emergency["EMERGENCY"].GetDecimal() == 1)
                    {
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_MODE] = 4;
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_MODE] = 4;
                    }
                    else if (emergency["EMERGENCY"].GetDecimal() == 0)
                    {
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_MODE] = 1;
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_MODE] = 1;
                    }
                    else
                    {
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_MODE] = null;
                        this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_MODE] = null;
                    }
                }
            }
            else
            {
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_MODE] = null;
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REF_MODE] = null;
            }
        }

        /// <summary>
        /// Check the Validation.
        /// </summary>
        /// <param name="columnName">The columnName</param>
        /// <returns>Return boolean value</returns>
        private bool IsOdometerValid(string columnName)
        {
            Func<string, bool> checkIfNull = (column) =>
            {
                return this.Tables[TableStringDeclarations.PR_MAIN][column] == null;
            };
            if (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START].GetNullableDecimal() > this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetNullableDecimal() || this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetNullableDecimal() > this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetNullableDecimal() || this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetNullableDecimal() > this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END].GetNullableDecimal())
            {
                if (this.odometerColumns.Contains(columnName) && this.odometerColumns.Where(c => checkIfNull(c)).Count() == 0)
                {
                    this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.OdometerMessage, CustomDialogIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Calculate Miliage.
        /// </summary>
        /// <param name="columnName">The columnName</param>
        private void CalculateMileage(string columnName)
        {
            if (this.odometerColumns.Contains(columnName))
            {
                this.UpdateData(null);
            }
        }

        /// <summary>
        /// Update the Data to table rows.
        /// </summary>
        /// <param name="updaterecord">The update Records</param>
        private void UpdateData(object updaterecord)
        {
            this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;

            if (updaterecord == null)
            {
                if (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_LPM].GetDecimal() == 1 || this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_LPM].GetDecimal() == 2)
                {
                    decimal val = (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC].GetDecimal() - this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF].GetDecimal());
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_PT] = val < 0 ? (object)0 : GetValueRound()((double)val);
                }

                if (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_LPM].GetDecimal() == 2 || this.Tables[TableStringDeclarations.SERVICES][ColumnStringDeclarations.PR_LPM].GetDecimal() == 2)
                {
                    decimal val = (this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END].GetDecimal() - this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START].GetDecimal());
                    this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_TOT] = val < 0 ? (object)0 : GetValueRound()((double)val);
                }

                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC] = GetValueRound()(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREC]).GetValueOrNull<double>());
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF] = GetValueRound()(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_ATREF]).GetValueOrNull<double>());
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END] = GetValueRound()(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_END]).GetValueOrNull<double>());
                this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START] = GetValueRound()(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LPM_START]).GetValueOrNull<double>());
            }

            this.odometerColumns.ForEach(c => this.viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent(c.ToUpper()));
            this.viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("LPM_PT");
            this.viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent("LPM_TOT");
            this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Gets the function that formats whole positive values with two decimals.
        /// </summary>
        /// <returns>The rounding function</returns>
        private static Func<double?, object> GetValueRound()
        {
            return new Func<double?, object>((value) =>
            {
                return !value.ToSafeString().Contains(".") && value > 0 ? (object)value.Value.ToString("0.00", CultureInfo.InvariantCulture) : value;
            });
        }

        /// <summary>
        /// Update the Total values of Odometer and Gas Gallons Field.
        /// </summary>
        /// <param name="columnName">The columnName</param>
        private void UpdateOdometerTotalValue(string columnName)
        {
            if (new string[] { "LPM_PT", "LPM_TOT", "LPM_OOC" }.Contains(columnName))
            {
                this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                this.Tables[TableStringDeclarations.PR_MAIN][columnName] = GetValueRound()(Convert.ToString(this.Tables[TableStringDeclarations.PR_MAIN][columnName]).GetValueOrNull<double>());
                this.viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).RaisePropertyChangedEvent(columnName);
                this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
            }
        }

        /// <summary>
        /// check weather valid usng or not while saving
        /// </summary>
        /// <param name="field">usng</param>
        private void CheckValidUSNG(string field)
        {
            string usngMessage;
            if (!this.Tables[TableStringDeclarations.PR_MAIN][field].ToSafeString().IsValidUsng(out usngMessage))
            {
                (this.viewModel.View as System.Windows.Window).Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => {
                this.messageBoxService.ShowOk(StringDeclarations.Information, usngMessage, CustomDialogIcon.Information);
                this.viewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_MAIN).SetValue<string>(field, string.Empty);
                }));
            }
        }

        /// <summary>
        /// Save the PR_MAIN table while update or save.
        /// </summary>
        /// <param name="obj">The object value</param>
        private void SaveTableRowThread(object obj)
        {
            using (Tracer tracer = new Tracer("DispatchChartController-SaveTableRowThread"))
            {
                lock (saveLock)
                {
                    if (obj != null && obj.ToSafeString() == TableStringDeclarations.PR_MAIN)
                    {
                        this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
                        this.CheckValidUSNG("VEHCUSNG");
                        if (this.Tables[TableStringDeclarations.PR_MAIN].PropertyNames.Contains(ColumnStringDeclarations.LEFTGPS) && this.Tables[TableStringDeclarations.PR_MAIN].PropertyNames.Contains(ColumnStringDeclarations.RIGHTGPS))
                        {
                            this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.VEHCGPS] = string.Format("{0},{1}", this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.LEFTGPS], this.Tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.RIGHTGPS]);
                        }

                        this.chartService.SaveTableRow(this.Tables[TableStringDeclarations.PR_MAIN], TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, string.Empty);

                        //742163-Update all associated patients Dispatch Tab Details in all tables
                        UpdateAssociatedPatientsDetails(this.Tables[TableStringDeclarations.PR_MAIN]);

                        if (this.IsDispatchIdChanged)
                        {
                            this.messenger.Send<object, AssociatedPatientsController>(StringDeclarations.UpdateRecords);
                            this.messenger.Send<object, ChartController>(StringDeclarations.UpdateChartWindowCollection);
                            this.messenger.Send<object, PatientRecordController>(StringDeclarations.UpdateRecords);
                            this.IsDispatchIdChanged = false;
                        }
                        this.Tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
                    }
                }
            }
        }
        /// <summary>
        /// Updates the details of associated patient's in all tables while updating dispatch details.
        /// </summary>
        /// <param name="currentPrmain">The current prmain of the dispatch.</param>
        private void UpdateAssociatedPatientsDetails(TableRow currentPrmain)
        {
            var prid = currentPrmain[ColumnStringDeclarations.PRID].GetDecimal();
            var parent_prid = currentPrmain["PARENT_PRID"].GetDecimal();

            #region Update Associated Patients collection in all tab to UpdatePatient
            if (FenveVoContext.Current.PrMainDataTable != null && FenveVoContext.Current.PrMainDataTable.Select().Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prid && dr["PARENT_PRID"].GetDecimal().Equals(parent_prid)).Count() > 0)
            {
                FenveVoContext.Current.PrMainDataTable.Select().Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prid && dr["PARENT_PRID"].GetDecimal().Equals(parent_prid)).ForEach(p =>
                {
                    TableRow associatedPatient = null;

                    associatedPatient = this.chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>() { { ColumnStringDeclarations.PRID, p[ColumnStringDeclarations.PRID] } });
                    if (associatedPatient != null)
                    {
                        string[] drmappings = StringDeclarations.PRMAIN_DISPATCH_COLUMNNAME.Replace("\r\n", "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                        ChartControllerHelper.UpdateTableRow(currentPrmain, associatedPatient, new string[] { ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.PRID, ColumnStringDeclarations.PTID, "PARENT_PRID", "PARTIAL_CHART", "EVTEZA_PRID", "CREATED_WHEN", "CREATED_BY", "SERVICE_ID", "CMDFAC_ID", "REGION_ID" }, drmappings);
                        this.chartService.SaveTableRow(associatedPatient, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
                    }

                    if (FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(p[ColumnStringDeclarations.PRID])).Count() > 0)
                    {
                        ((FenveVoContext.Current.ChartViewModels.Where(c => c.Value.Compare(p[ColumnStringDeclarations.PRID])).FirstOrDefault()).Key as ChartViewModel).UpdateDispatchTableColumnsData("PR_MAIN", associatedPatient);
                    }
                });
            }
            #endregion
        }
    }
}
