namespace telviRo.Application.Controllers
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements the controller behavior for the Neuro and Airway pages: every field of the page
    /// group is saved as it changes, single rows through the chart service and multi-select
    /// tables through the chart view model.
    /// </summary>
    public class NeuroController : Controller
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
        private Dictionary<string, TableRow> tables;

        /// <summary>
        /// The lookups
        /// </summary>
        private Dictionary<string, ObservableCollection<object>> lookups;

        /// <summary>
        /// The chart service
        /// </summary>
        private IChartService chartService;

        /// <summary>
        /// The chart details
        /// </summary>
        private ChartDetails chartDetails;

        /// <summary>
        /// The page group whose tables are saved.
        /// </summary>
        private string pageGroup;

        /// <summary>
        /// The table definitions of the page group
        /// </summary>
        private ObservableCollection<DynamicTableDefinition> tableDefinitions;

        /// <summary>
        /// The saved rows of each multi-select table, so a save writes only the difference.
        /// </summary>
        private Dictionary<string, DataTable> multiSelectedValues = new Dictionary<string, DataTable>();

        #endregion Fileds

        #region Methods(Public)

        /// <summary>
        /// Attaches the save events to the tables of the page group.
        /// </summary>
        /// <param name="pageGroup">The page group.</param>
        /// <param name="pageName">Name of the page.</param>
        /// <param name="model">The model.</param>
        /// <param name="tableDefinitions">The table definitions.</param>
        /// <param name="tables">The tables.</param>
        /// <param name="lookups">The lookups.</param>
        /// <param name="chartService">The chart service.</param>
        /// <param name="chartDetails">The chart details.</param>
        /// <param name="pageDisplayId">The page display id.</param>
        public void AttachEvent(string pageGroup, string pageName, ChartViewModel model, Dictionary<string, ObservableCollection<DynamicTableDefinition>> tableDefinitions, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, IChartService chartService, ChartDetails chartDetails, string pageDisplayId)
        {
            using (new Tracer("NeuroController-AttachEvent " + pageDisplayId))
            {
                this.viewModel = model;
                this.tables = tables;
                this.lookups = lookups;
                this.chartService = chartService;
                this.chartDetails = chartDetails;
                this.pageGroup = pageGroup;
                this.tableDefinitions = tableDefinitions[pageGroup];

                // Each handler is removed before it is added, so calling AttachEvent again does
                // not subscribe it twice.
                this.tableDefinitions.ForEach(table =>
                {
                    var tableName = string.IsNullOrEmpty(table.AliasName) ? table.TableName : table.AliasName;
                    if (this.tables.ContainsKey(tableName))
                    {
                        if (!table.HasMultipleRowsForCriteria)
                        {
                            this.RemoveWeakEventListener(this.tables[tableName], this.OnChanged_SaveTableRow);
                            this.AddWeakEventListener(this.tables[tableName], this.OnChanged_SaveTableRow);
                        }
                        else
                        {
                            // The saved rows are loaded once per table and kept across visits.
                            if (!this.multiSelectedValues.ContainsKey(tableName))
                            {
                                this.multiSelectedValues.Add(tableName, this.viewModel.GetDataTable(table, this.tables));
                                ChartViewModel.FillSelectedText(table, this.tables, this.lookups);
                            }

                            this.RemoveWeakEventListener(this.tables[tableName], this.OnChanged_SaveDataTable);
                            this.AddWeakEventListener(this.tables[tableName], this.OnChanged_SaveDataTable);
                        }
                    }
                });
            }
        }

        #endregion Methods

        #region Methods(Private)

        /// <summary>
        /// Tells whether a page of this page group is shown and no other popup of the chart is open.
        /// </summary>
        private bool IsPageGroupActive()
        {
            Page activeView = this.viewModel.CurrentView as Page;
            return activeView != null && activeView.PageGroupId.Equals(this.pageGroup) && this.viewModel.AnotherPopupWindowFromChart == null;
        }

        /// <summary>
        /// Handles the PropertyChanged event of a single-row table.
        /// </summary>
        private void OnChanged_SaveTableRow(object sender, PropertyChangedEventArgs args)
        {
            if (!this.IsPageGroupActive() || args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            (new Thread(new ParameterizedThreadStart(this.SaveTableRowThread))).Start(sender);
            Task.Factory.StartNew(() =>
            {
                if (this.viewModel.CanInvokeHighlight(sender, args, this.viewModel.InvokedPropertyNames))
                {
                    this.viewModel.OnChangeHighlightProperty(this.viewModel.InvokedPropertyNames, null);
                }
            });
        }

        /// <summary>
        /// Handles the PropertyChanged event of a multi-select table.
        /// </summary>
        private void OnChanged_SaveDataTable(object sender, PropertyChangedEventArgs args)
        {
            if (!this.IsPageGroupActive() || args.PropertyName.Equals("TableAliasName", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            (new Thread(new ParameterizedThreadStart(this.SaveDataTableThread))).Start(sender);
            Task.Factory.StartNew(() =>
            {
                // For multi-row tables the table's Field is the highlighted property.
                var tableDefinition = this.tableDefinitions.FirstOrDefault(d => d.AliasName.Equals((sender as TableRow).TableAliasName));
                if (tableDefinition != null)
                {
                    var fieldArgs = new PropertyChangedEventArgs(tableDefinition.Field.ToSafeString());
                    if (this.viewModel.CanInvokeHighlight(sender, fieldArgs, this.viewModel.InvokedPropertyNames))
                    {
                        this.viewModel.OnChangeHighlightProperty(this.viewModel.InvokedPropertyNames, null);
                    }
                }
            });
        }

        /// <summary>
        /// Saves the table row. Saves run one at a time: a change raised while another save is
        /// running waits for it and then saves. Nothing is saved while the chart is uploading.
        /// </summary>
        /// <param name="row">The row.</param>
        private void SaveTableRowThread(object row)
        {
            lock (saveTableRowLock)
            {
                if (!FenveVoContext.Current.IsChartUploading)
                {
                    TableRow currentRow = row as TableRow;
                    string tableName = string.IsNullOrEmpty(currentRow.TableAliasName) ? currentRow.TableName : currentRow.TableAliasName;
                    this.chartService.SaveTableRow(this.tables[tableName], currentRow.TableName, currentRow.IdentityColumn, string.Empty);
                }
            }

        }

        /// <summary>
        /// Saves the selected values of a multi-select table.
        /// </summary>
        /// <param name="row">The row.</param>
        private void SaveDataTableThread(object row)
        {
            lock (saveDataTableLock)
            {
                if (!FenveVoContext.Current.IsChartUploading)
                {
                    TableRow tableRow = row as TableRow;
                    string tableName = tableRow.TableAliasName;
                    var tableDefinition = this.tableDefinitions.FirstOrDefault(d => d.AliasName == tableName);
                    if (tableDefinition != null && this.multiSelectedValues.ContainsKey(tableName))
                    {
                        var selectedValues = this.tables[tableName][tableDefinition.ValueProperty].ToSafeString();
                        this.multiSelectedValues[tableName] = this.viewModel.SaveDataTable(tableDefinition, selectedValues, this.multiSelectedValues[tableName], tableRow.IdentityColumn, this.tables, null);
                    }
                }
            }

        }

        #endregion Methods
    }
}
