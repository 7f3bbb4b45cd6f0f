/*
 * Loads multi-row chart tables into semicolon-joined selection strings, turns such strings into
 * grid-box selection items, writes selected grid items back through ChartService, and attaches or
 * detaches the property-changed save handlers for each page group. A property change on a table
 * row starts a background thread for the save and a separate task for the highlight refresh. The
 * highlight and PR_MAIN refresh overrides use interlocked counters so that, of overlapping calls,
 * only the one that raises the counter from zero to one does the work. Loading runs lookups first,
 * then table data, combobox properties, defaults and selected text. The methods share Tables (row
 * models by alias), Lookups, TableDictionary (table definitions by page group),
 * multiSelectedValues and ChartDetails.PRID.
 */
#region Namespace Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using meldaRel;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Dynamic.Views;

using telviRo.Application.Services.Interfaces;

#endregion Namespace Imports

namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region Private Methods

        /// <summary>
        /// Returns null when the alias is not in Tables. Otherwise it queries the table with this
        /// definition's criteria and stores the Field column of every returned row, each followed
        /// by ';', in the row model's value property; rows whose Field values are 12 and 40 give
        /// "12;40;".
        /// </summary>
        private DataTable GetDataTable(DynamicTableDefinition table)
        {
            // For the designated tables, gets the default data that populates the grid
            DataTable pertinentTableResult = null;

            if (Tables.ContainsKey(table.AliasName) && pertinentTableResult == null)
            {
                // GetCriteria builds the filter for this table definition, so the result holds
                // only the rows that match the current chart.
                pertinentTableResult = ChartService.GetDataTable(table.TableName, GetCriteria(table));

                string selectedValues = string.Empty;
                // Every entry ends with a ';', so the string ends with one too; readers such as
                // FillSelectedText split it with RemoveEmptyEntries.
                pertinentTableResult.Rows.Cast<DataRow>().ForEach(r => selectedValues += r[table.Field].ToSafeString() + ";");
                Tables[table.AliasName][table.ValueProperty] = selectedValues;

                // For the other-EMS table, the Field-based string set above is replaced, and the
                // text property is filled from EMS_NAME instead of from lookups.
                if (table.TableName.Equals(TableStringDeclarations.PR_OTHER_EMS, StringComparison.InvariantCultureIgnoreCase))
                {
                    string selectedValuesEms = string.Empty;
                    string selectedValuesUserInput = string.Empty;
                    string selectedText = string.Empty;
                    
                    // Each row adds two entries, unit id then coded value, so a row with unit 7
                    // and coded 3 adds "7;3;".
                    pertinentTableResult.Rows.Cast<DataRow>().ForEach(r => selectedValuesEms += r["UNIT_ID"].ToSafeString() + ";" + r["CODED"].ToSafeString() + ";");
                    Tables[table.AliasName][table.ValueProperty] = selectedValuesEms;
                    
                    pertinentTableResult.Rows.Cast<DataRow>().ForEach(r => selectedValuesUserInput += r["EMS_NAME"].ToSafeString() + ";");
                    
                    // Splitting with RemoveEmptyEntries drops rows whose EMS_NAME is empty; the
                    // loop then re-adds a ';' after each remaining name, so "A;;B;" becomes
                    // "A;B;".
                    string[] split = selectedValuesUserInput.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < split.Length; i++)
                    {
                        selectedText += split[i] + ";";
                    }

                    Tables[table.AliasName][table.TextProperty] = selectedText;
                }
            }

            return pertinentTableResult;
        }

        /// <summary>
        /// Clears the Primary, Secondary and Other flags on every item passed in, then builds and
        /// returns a new list from the string rather than changing those items further. Each ';'
        /// entry is split on '|': a part equal to "P" gives Primary, "S" gives Secondary, and
        /// anything else gives Other. For example, "12|P;15|S;20" yields Id 12 primary, Id 15
        /// secondary and Id 20 other. A null or blank string returns an empty list.
        /// </summary>
        private IEnumerable<MultiSelectionTable> SetSelectedValueForMultiSelectGridBox(IEnumerable<MultiSelectionTable> currentItems, string semicolonSeparatedIds)
        {
            // ForAll runs on several threads and changes the caller's items directly; every item
            // gets all three flags set to zero.
            currentItems.AsParallel().ForAll(o =>
            {
                o.Primary = 0;
                o.Secondary = 0;
                o.Other = 0;
            });

            List<MultiSelectionTable> selectedValueCollection = new List<MultiSelectionTable>();
           
            if (!string.IsNullOrWhiteSpace(semicolonSeparatedIds))
            {
                List<string> semicolonSeparatedValues = (from string s in semicolonSeparatedIds.Split(';') select s).ToList();

                foreach (var semicolonSeparated in semicolonSeparatedValues)
                {
                    // Blank entries, such as the empty one after a trailing ';', are skipped.
                    if (!string.IsNullOrWhiteSpace(semicolonSeparated))
                    {
                        MultiSelectionTable currentItem = new MultiSelectionTable();
                        var valueToBind = semicolonSeparated.Split('|');

                        if (valueToBind.Count() > 0)
                        {
                            // The first '|' part is taken as the id for the P and S cases.
                            var id = valueToBind[0] as string;

                            // Contains on the split array compares whole parts, so "12|P" matches
                            // but "12|PX" does not.
                            if (valueToBind.Contains("P"))
                            {
                                currentItem.Secondary = 0;
                                currentItem.Other = 0;
                                currentItem.Primary = 1;

                                if (!string.IsNullOrEmpty(id))
                                {
                                    currentItem.Id = Convert.ToDecimal(id.ToString());
                                }
                            }
                            else if (valueToBind.Contains("S"))
                            {
                                currentItem.Primary = 0;
                                currentItem.Other = 0;
                                currentItem.Secondary = 1;

                                if (!string.IsNullOrEmpty(id))
                                {
                                    currentItem.Id = Convert.ToDecimal(id.ToString());
                                }
                            }
                            else
                            {
                                currentItem.Primary = 0;
                                currentItem.Other = 1;
                                currentItem.Secondary = 0;

                                // In the Other case the whole entry is converted, not its first
                                // part, so "20" gives Id 20; an entry that has a '|' but no P or S
                                // part reaches Convert.ToDecimal with the '|' still in it, and
                                // Convert.ToDecimal throws FormatException.
                                if (!string.IsNullOrEmpty(semicolonSeparated))
                                {
                                    currentItem.Id = Convert.ToDecimal(semicolonSeparated.ToString());
                                }
                            }

                            // Id stays null when the id text is empty (for example "|P"), and such
                            // entries are left out of the result.
                            if (currentItem.Id.HasValue)
                            {
                                selectedValueCollection.Add(currentItem);
                            }
                        }
                    }
                }
            }

            return selectedValueCollection;
        }

        /// <summary>
        /// For each grid-box item it writes a row to the present table when Present is non-zero or
        /// null, and a row to the not-present table when NotPresent is non-zero or null; one item
        /// can produce both. It then sets the exam-negative model's selected value to the
        /// not-present ids, refreshes that table's display text, and returns the exam records
        /// reloaded for the chart. An empty identity column name means InsertRow; otherwise
        /// SaveTableRow gets that column for both of its column arguments.
        /// </summary>
        private IEnumerable<MultiSelectionTable> SavePertinentDataTable(DynamicTableDefinition table, DynamicTableDefinition notPresentTable, string presentIdentityColumn, string notPresentIdentityColumn)
        {
            {
                // Without a grid-box table property, nothing is saved and the method goes straight
                // to reloading the records.
                if (Tables[table.AliasName].PropertyNames.Contains(PropertyStringDeclarations.GRIDBOXTABLE))
                {
                    var selectedRows = Tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] as IEnumerable<MultiSelectionTable>;

                    string notPresentSelectedRows = string.Empty;

                    selectedRows.ForEach(v =>
                    {
                        if (v.Present != 0 || !v.Present.HasValue)
                        {
                            // Clears the identity column before each item so the identity left by
                            // the previous item's save is not carried into this one.
                            Tables[table.AliasName][presentIdentityColumn] = null;
                            Tables[table.AliasName][ColumnStringDeclarations.EXAM_VALUE_ID] = v.Id;
                            Tables[table.AliasName][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

                            if (string.IsNullOrEmpty(presentIdentityColumn))
                            {
                                ChartService.InsertRow(Tables[table.AliasName], table.TableName);
                            }
                            else
                            {
                                ChartService.SaveTableRow(Tables[table.AliasName], table.TableName, presentIdentityColumn, presentIdentityColumn);
                            }
                        }

                        // A null NotPresent counts as selected, the same way a null Present does
                        // above.
                        if (v.NotPresent != 0 || !v.NotPresent.HasValue)
                        {
                            // This has been added to ensure that table row property changed 
                            // events are not handled when we update the TableRow collection
                            Tables[notPresentTable.AliasName].IsStopRaiseChange = true;

                            Tables[notPresentTable.AliasName][notPresentIdentityColumn] = null;
                            Tables[notPresentTable.AliasName][ColumnStringDeclarations.EXAM_VALUE_ID] = v.Id;
                            Tables[notPresentTable.AliasName][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

                            if (string.IsNullOrEmpty(notPresentIdentityColumn))
                            {
                                ChartService.InsertRow(Tables[notPresentTable.AliasName], notPresentTable.TableName);
                            }
                            else
                            {
                                ChartService.SaveTableRow(Tables[notPresentTable.AliasName], notPresentTable.TableName, notPresentIdentityColumn, notPresentIdentityColumn);
                            }

                            // Turns change handling back on once the not-present row has been
                            // written.
                            Tables[notPresentTable.AliasName].IsStopRaiseChange = false;
                        }
                    });

                    // Joins the same not-present ids without a trailing separator; items 4
                    // (NotPresent 1) and 9 (NotPresent null) give "4;9".
                    notPresentSelectedRows = string.Join(";", selectedRows.Where(o => o.NotPresent != 0 || !o.NotPresent.HasValue).Select(o => o.Id.ToSafeString()));
                    // As in the loop above, change events on the exam-negative row are turned off
                    // while its value and text are set from code, and turned back on afterwards.
                    Tables[TableStringDeclarations.PR_EXAM_NEGATIVE].IsStopRaiseChange = true;
                    ViewModel.Tables.GetValue<DynamicModel>(TableStringDeclarations.PR_EXAM_NEGATIVE).SetValue(PropertyStringDeclarations.SELECTED_EXAM_NEGATIVE_VALUE, notPresentSelectedRows);
                    // Passing true also copies the rebuilt text into the view model's table.
                    this.FillSelectedText(notPresentTable, true);
                    Tables[TableStringDeclarations.PR_EXAM_NEGATIVE].IsStopRaiseChange = false;
                }
                
                // Reloads and returns the exam records for the chart's PRID, filtered by this
                // table's lookup type.
                return ChartService.GetExamHeartTonePertinentTableRecord(TableStringDeclarations.PR_EXAM, ChartDetails.PRID, identityColumnValue: 6, lookupType: table.Lookup);
            }
        }

        /// <summary>
        /// Turns the ids in the value property into display text through the table's lookup and
        /// stores it in the text property. Entries are trimmed, lookup values that are null are
        /// ignored, and ids without a match are dropped. For example, "3; 5;9;" where 3 shows as
        /// "A", 5 as "B" and 9 has no match gives "A;B". When the alias is not in Tables, the text
        /// is set to an empty string.
        /// </summary>
        private void FillSelectedText(DynamicTableDefinition table, bool raiseProperty)
        {
            var selectedValue = string.Empty;
            
            if (Tables.ContainsKey(table.AliasName))
            {
                // Each id is matched with Compare against the lookup's values, and the first
                // match's Display is used.
                var values = Tables[table.AliasName][table.ValueProperty].ToSafeString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim())
                                        .Select(v => Lookups[table.Lookup].Cast<LookupValue>().Where(lk => lk.Value != null).FirstOrDefault(l => l.Value.Compare(v)))
                                        .Select(l =>  l != null ? l.Display : string.Empty)
                                        .Where(d => !string.IsNullOrEmpty(d));

                selectedValue = string.Join(";", values);
            }

            Tables[table.AliasName][table.TextProperty] = selectedValue;

            // With raiseProperty, the view model's copy also receives the text so the bound view
            // shows it; without it, only the Tables row changes.
            if (raiseProperty)
            {
                ViewModel.Tables.GetValue<DynamicModel>(table.AliasName).SetValue(table.TextProperty, selectedValue);
            }
        }

        #region Event Bind & Save

        /// <summary>
        /// Handles changes on single-row tables. Changes to TableAliasName are ignored. A change to
        /// CV_TEMP on PR_NABC, or to CV_TEMP_DEGREES on any table, first revalidates the
        /// temperature, and only then are the save and the highlight refresh started.
        /// </summary>
        private void OnChanged_SaveTableRow(object sender, PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                // The CV_TEMP_DEGREES test sits outside the PR_NABC grouping, so it applies
                // whatever table raised the change.
                if (((sender as TableRow).TableName.Equals(TableStringDeclarations.PR_NABC, StringComparison.InvariantCultureIgnoreCase) &&
                        args.PropertyName.Equals(ColumnStringDeclarations.CV_TEMP, StringComparison.InvariantCultureIgnoreCase)) || args.PropertyName.Equals(ColumnStringDeclarations.CV_TEMP_DEGREES, StringComparison.InvariantCultureIgnoreCase))
                {
                    ChartViewModel.SetValidTemprature(Tables, ViewModel);
                }

                // The save runs on its own thread and the highlight check in a task, so neither
                // waits for the other and their order is not fixed.
                new Thread(SaveTableRowThread).Start(sender);
                Task.Factory.StartNew(() =>
                {
                    if (this.ViewModel.CanInvokeHighlight(sender, args, this.ViewModel.InvokedPropertyNames))
                    {
                        this.UpdateHighlightProperties(this.ViewModel.InvokedPropertyNames, null);
                    }
                });
            }
        }

        /// <summary>
        /// Handles changes on multi-row tables: it starts a save thread for the row, then, in a
        /// task, looks up the row's table definition in the current page group.
        /// </summary>
        private void OnChanged_SaveDataTable(object sender, PropertyChangedEventArgs args)
        {
            if (!args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                new Thread(SaveDataTableThread).Start(sender);
                Task.Factory.StartNew(() =>
                {
                    if (TableDictionary.ContainsKey(this.currentPageGroup))
                    {
                        // The definition is matched by the sender's alias; rows whose alias is not
                        // defined in the current page group get no highlight refresh.
                        var table = TableDictionary[this.currentPageGroup].FirstOrDefault(d => d.AliasName.Equals((sender as TableRow).TableAliasName));

                        if (table != null && table.HasMultipleRowsForCriteria)
                        {
                            // The highlight check receives the table's Field as the property name
                            // instead of the name that actually changed.
                            var newArg = new PropertyChangedEventArgs(table.Field.ToSafeString());
                            if (this.ViewModel.CanInvokeHighlight(sender, newArg, this.ViewModel.InvokedPropertyNames))
                            {
                                this.UpdateHighlightProperties(this.ViewModel.InvokedPropertyNames, null);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Writes one row for each grid-box item that has any flag set, with RANK 1 for Primary, 2
        /// for Secondary and 99 for Other, CODE set to the item Id and PRID set to the chart;
        /// Primary wins when several flags are set. An item with Id 15 and Secondary 1 is saved
        /// with RANK 2 and CODE 15. Afterwards the table's records for the chart are reloaded by
        /// alias and returned.
        /// </summary>
        private IEnumerable<MultiSelectionTable> SaveDataTable(DynamicTableDefinition table, string identityColumn, string columnToBeUpdatedWithIdentity = null)
        {
            var selectedRows = Tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] as IEnumerable<MultiSelectionTable>;
            selectedRows.ForEach(v =>
            {
                if (v.Primary != 0 || v.Secondary != 0 || v.Other != 0)
                {
                    // Clears the identity before each item so the previous item's identity is not
                    // carried into this save.
                    Tables[table.AliasName][identityColumn] = null;
                    Tables[table.AliasName][ColumnStringDeclarations.RANK] = v.Primary != 0 ? 1 : (v.Secondary != 0 ? 2 : (v.Other != 0) ? 99 : 99);
                    Tables[table.AliasName][ColumnStringDeclarations.CODE] = v.Id;
                    Tables[table.AliasName][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

                    // The choice between insert and save depends on columnToBeUpdatedWithIdentity,
                    // not on identityColumn.
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        ChartService.InsertRow(Tables[table.AliasName], table.TableName);
                    }
                    else
                    {
                        ChartService.SaveTableRow(Tables[table.AliasName], table.TableName, identityColumn, columnToBeUpdatedWithIdentity);
                    }
                }
            });

            return ChartService.GetTableRecord(table.AliasName, ChartDetails.PRID, table.Lookup);
        }

        #endregion Event Bind & Save
        
        /// <summary>
        /// Detaches the single-row save handler from each table of the page group. For multi-row
        /// tables it drops the cached selection, except for the five tables listed below, whose
        /// cache is kept for the next AttachEventsForDynamicPage call.
        /// </summary>
        private void RemoveEventsForDynamicPage(string pageGroup)
        {
            {
                
                TableDictionary[pageGroup].ForEach(table =>
                {
                    // A definition without an alias is keyed in Tables by its table name.
                    var tableName = string.IsNullOrEmpty(table.AliasName) ? table.TableName : table.AliasName;

                    if (Tables.ContainsKey(tableName))
                    {
                        if (!table.HasMultipleRowsForCriteria)
                        {
                            RemoveWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveTableRow));
                        }
                        else
                        {
                            if (multiSelectedValues.ContainsKey(tableName) 
                                && tableName != TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES
                                && tableName != TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL
                                && tableName != TableStringDeclarations.PR_IMPRESSION
                                && tableName != TableStringDeclarations.PR_INJURY_SYMPTOMS 
                                && tableName != TableStringDeclarations.PR_INJURY_SYSTEM)
                            {
                                multiSelectedValues.Remove(tableName);
                            }

                            // The multi-row handler is added again right after being removed, so
                            // multi-row tables are still subscribed to OnChanged_SaveDataTable
                            // when this method returns.
                            RemoveWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveDataTable));
                            AddWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveDataTable));
                            
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Subscribes each table of the page group to its save handler: OnChanged_SaveTableRow for
        /// single-row tables and OnChanged_SaveDataTable for multi-row ones. Multi-row tables with
        /// no cached selection are loaded and have their text filled first.
        /// </summary>
        private void AttachEventsForDynamicPage(string pageGroup)
        {
            {
                TableDictionary[pageGroup].ForEach(table =>
                {
                    var tableName = string.IsNullOrEmpty(table.AliasName) ? table.TableName : table.AliasName;

                    if (Tables.ContainsKey(tableName))
                    {
                        if (!table.HasMultipleRowsForCriteria)
                        {
                            RemoveWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveTableRow));
                            AddWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveTableRow));
                        }
                        else
                        {
                            // A cached entry skips the reload, which is why the tables that
                            // RemoveEventsForDynamicPage leaves in the cache keep their earlier
                            // selection.
                            if (!multiSelectedValues.ContainsKey(tableName))
                            {
                                multiSelectedValues.Add(tableName, this.ViewModel.GetDataTable(table, Tables));
                                ChartViewModel.FillSelectedText(table, Tables, Lookups);
                            }

                            RemoveWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveDataTable));
                            AddWeakEventListener(Tables[tableName], new PropertyChangedEventHandler(OnChanged_SaveDataTable));

                        }
                    }
                });
            }
        }

        #endregion Private Methods

        #region Overriden Controller Methods

        /// <summary>
        /// Only the call that raises the counter from 0 to 1 does the work; overlapping calls skip
        /// it and are not queued. The finally block decrements for every call, including skipped
        /// ones, so the counter returns to zero. Two overlapping tasks, for example, read 1 and 2:
        /// the second skips and drops back to 1, and the first brings it to 0 when it finishes. The
        /// view model refresh runs on the working call even when invokedProperties is null.
        /// </summary>
        protected override void UpdateHighlightProperties(List<string> invokedProperties, TableRow updatedRow)
        {
            try
            {
                if (Interlocked.Increment(ref ChartController.updateHighlightPropertiesThreadCounter) == 1)
                {
                    if (invokedProperties != null)
                    {
                        base.UpdateHighlightProperties(invokedProperties, updatedRow);
                    }
                    this.ViewModel.UpdateHighlightProperties(ChartController.strPagedisplayname, this.currentPageGroup, Tables);
                }
            }
            finally
            {
                Interlocked.Decrement(ref updateHighlightPropertiesThreadCounter);
            }
        }

        /// <summary>
        /// Uses the same counter guard as UpdateHighlightProperties, but does nothing at all when
        /// invokedProperties is null.
        /// </summary>
        protected override void UpdatePR_MAINProperties(List<string> invokedProperties, TableRow updatedRow)
        {
            try
            {
                if (Interlocked.Increment(ref ChartController.UpdatePR_MAINPropertiesThreadCounter) == 1)
                {
                    if (invokedProperties != null)
                    {
                        base.UpdatePR_MAINProperties(invokedProperties, updatedRow);
                    }
                }
            }
            finally
            {
                Interlocked.Decrement(ref UpdatePR_MAINPropertiesThreadCounter);
            }
        }

        /// <summary>
        /// Runs the load steps one after another on the calling thread: tables first, then combobox
        /// properties, defaults, and last the selected text of multi-selection tables.
        /// </summary>
        private void LoadAllTableData(object obj)
        {
            LoadTable(obj);
            AddComboboxPropertyInThread();
            SetDefaultValuesInThread();
            FillSelectedTextForMultiSelected();
        }

        #endregion Overriden Controller Methods
        
        #region Protected 

        /// <summary>
        /// Loads lookups through the helper before any table data is loaded, so Lookups is already
        /// filled when the later steps run.
        /// </summary>
        protected void LoadLookupsInThread(object fileContent)
        {
            ChartControllerHelper.LoadLookupsInThread(ViewModel,Lookups, ChartService, fileContent, lookupService, ChartDetails);
            LoadAllTableData(null);
        }

        /// <summary>
        /// Applies defaults only for a new chart or when the view model is not a full chart. For a
        /// chart that is not full, every table that ends up with a default value is saved right
        /// away on the current thread, unlike the event handlers, which start new threads.
        /// </summary>
        private void SetDefaultValuesInThread()
        {
            if (ChartDetails.IsNewChart || !ViewModel.IsFullChart)
            {
                ViewModel.ChartDetails = ChartDetails;
                ViewModel.SetDefaultValuesInThread(Tables, TableDictionary);

                if (!ViewModel.IsFullChart)
                {
                    foreach (var item in Tables)
                    {
                        if (item.Value.HasDefaultValue)
                        {
                            // The listed tables are saved through the multi-row path; a table left
                            // off this list is saved as a single row even if it holds several
                            // rows.
                            if (item.Value.TableName == TableStringDeclarations.PR_CMS_CODING ||
                                item.Value.TableName == TableStringDeclarations.PR_CMS_TRANSPORT_REASON ||
                                item.Value.TableName == TableStringDeclarations.PR_CMS_AMB_CONDITION_IND ||
                                item.Value.TableName == TableStringDeclarations.PR_DRUGALC_INDICATORS ||
                                item.Value.TableName == TableStringDeclarations.PR_DRUGALC_INDICATORS_NEGATIVE ||
                                item.Value.TableName == TableStringDeclarations.PR_PT_ACTIVITY ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_WHO_WITNESSED ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_CPR_BY ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_CPRTYPE ||
                                item.Value.TableName == TableStringDeclarations.PR_RESUSCITATION ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_AEDUSE_WHO ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_CIRC_RETURN ||
                                item.Value.TableName == TableStringDeclarations.PR_CARDIAC_RHYTHM ||
                                item.Value.TableName == TableStringDeclarations.PR_MVI_VEHIMPACT ||
                                item.Value.TableName == TableStringDeclarations.PR_MVI_AIRBAG ||
                                item.Value.TableName == TableStringDeclarations.PR_INJURY_MECH ||
                                item.Value.TableName == TableStringDeclarations.PR_MVI_SAFETY ||
                                item.Value.TableName == TableStringDeclarations.PR_INJURY_TRAUMA_CRITERIA ||
                                item.Value.TableName == TableStringDeclarations.PR_MVI_IMPACT ||
                                item.Value.TableName == TableStringDeclarations.PR_MVI_IMPACT_NEGATIVE ||
                                item.Value.TableName == TableStringDeclarations.PR_OTHER_EMS ||
                                item.Value.TableName == TableStringDeclarations.PR_OTHER_AGENCIES ||
                                item.Value.TableName == TableStringDeclarations.PR_DISASTER ||
                                item.Value.TableName == TableStringDeclarations.PR_FACTORS ||
                                item.Value.TableName == TableStringDeclarations.PR_PTMOVED_VIA ||
                                item.Value.TableName == TableStringDeclarations.PR_PT_POSITION ||
                                item.Value.TableName == TableStringDeclarations.PR_TRANSPORT_ASSESS ||
                                item.Value.TableName == TableStringDeclarations.PR_PAPERWORK ||
                                item.Value.TableName == TableStringDeclarations.PR_EXPOSURE_EQUIPMENT ||
                                item.Value.TableName == TableStringDeclarations.PR_EXPOSURE_FLUIDTYPE ||
                                item.Value.TableName == TableStringDeclarations.PR_EXPOSURE_CREW ||
                                item.Value.TableName == TableStringDeclarations.PR_ASSESS_SELECT_NEGATIVE ||
                                item.Value.TableName == TableStringDeclarations.PR_ASSESSNEURO_SELECT_NEGATIVE ||
                                item.Value.TableName == TableStringDeclarations.PR_GCS_QUALIFIER ||
                                item.Value.TableName == TableStringDeclarations.PR_IMPRESSION ||
                                item.Value.TableName == TableStringDeclarations.PR_INJURY_SYSTEM ||
                                item.Value.TableName == TableStringDeclarations.PR_INJURY_SYMPTOMS ||
                                item.Value.TableName == TableStringDeclarations.PR_AIRWAY_ASSESS ||
                                item.Value.TableName == TableStringDeclarations.PR_RESP_ASSESS ||
                                item.Value.TableName == TableStringDeclarations.PR_CV_ASSESS ||
                                item.Value.TableName == TableStringDeclarations.PR_PAYMENT )
                            {
                                // Saves the multi-row table synchronously with its defaults.
                                SaveDataTableThread(item.Value);
                            }
                            else
                            {
                                // Saves the single-row table synchronously with its defaults.
                                SaveTableRowThread(item.Value);
                            }
                        }
                    }
                }
            }
        }

        #endregion Protected
    }
}
