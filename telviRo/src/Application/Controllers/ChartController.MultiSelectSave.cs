/*
 * Saves multi-select choices on a chart by syncing the selected IDs in a row of Tables against the
 * rows stored for the current PRID. SaveDataTableThread is the entry point. It takes a TableRow,
 * finds the matching DynamicTableDefinition by alias and dispatches on table name, alias and page
 * group to one of the save routines. Each routine follows the same order: a delete pass for stored
 * rows no longer selected, then an insert pass for selected values not yet stored, then a reload
 * of the stored rows. The row in Tables for the table serves as a scratch record, its key columns
 * overwritten before each service call, with IsStopRaiseChange set while this runs and cleared at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Threading;

using telviRo.Domain;
using telviRo.Data.Repositories;
using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework.Data.Metadata;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Dynamic.Models;


namespace telviRo.Application.Controllers
{
    public partial class ChartController : DynamicChartController<ChartViewModel, IChartView>
    {
        #region HospitalProcedures

        /// <summary>
        /// Syncs the hospital procedure selection, using GetProcedures, DeleteProcedure,
        /// InsertProcedure and GetAllHospitalProcedures from elsewhere in this class; every call
        /// passes the same scratch row after its columns are rewritten.
        /// </summary>
        private void SaveHospitalProcedures()
        {
            // Set before any column of the scratch row is overwritten below and cleared only on
            // the last line, so every intermediate write happens while it is set.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL].IsStopRaiseChange = true;

            // Stored procedure rows of type "H" for this chart; the delete and insert passes both
            // compare against this snapshot, taken before any change.
            var allHospitalProcedures = GetProcedures(ChartDetails.PRID, "H");
            // IDs picked in the UI; RemoveEmptyEntries drops the empty piece a trailing or doubled
            // delimiter would produce, and an empty selection yields an empty array, which deletes
            // every stored row that has a key.
            var procedures = Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][PropertyStringDeclarations.SELECTED_HOSP_PROCEDURE_VALUE].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            // Written once here and kept by the scratch row, so every delete and insert below
            // carries this chart's PRID.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

            allHospitalProcedures.Rows.Cast<DataRow>().ForEach(r =>
            {
                // A stored row is removed only when its ID, compared as a string, appears nowhere
                // in the selection; matching is exact text, so "07" and "7" count as different
                // IDs.
                if (procedures.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID] != null)
                {
                    // The stored row's key and ID are copied into the scratch row so
                    // DeleteProcedure targets that row.
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID] = r[ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID];
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    DeleteProcedure(Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL]);
                }
            });

            // Insert pass: each selected ID with no stored row of the same ID text is inserted
            // once per occurrence in the selection.
            procedures.ForEach(v =>
            {
                if (allHospitalProcedures.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID] = v;
                    // Cleared so the insert does not carry over a key left in the scratch row by
                    // the delete pass.
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.SQL_PR_HOSP_UPDATE_PROCEDURES_ID] = null;
                    Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.TYPE] = "H";
                    InsertProcedure(Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL]);
                }
            });

            allHospitalProcedures = GetProcedures(ChartDetails.PRID, "H");
            // After saving, the scratch row's ID column holds the string GetAllHospitalProcedures
            // returns rather than a single ID.
            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL][ColumnStringDeclarations.ID] = GetAllHospitalProcedures();

            Tables[TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL].IsStopRaiseChange = false;

        }
        #endregion HospitalProcedures

        #region "PCS Reason"

        /// <summary>
        /// Reads every column of the named table for rows whose PRID equals prid; tablename is the
        /// database table name, not an alias.
        /// </summary>
        public DataTable GetTablesDataByPRID(string prid, string tablename)
        {
            return DataContext.Current.Query(tablename).SelectAllColumns().Where(new { PRID = prid }).AsTable();
        }

        /// <summary>
        /// Same as GetAllHospitalProcedures for the rows of any table of the chart: the IDs of its
        /// rows, each followed by the delimiter.
        /// </summary>
        private string GetAllIDS(string tablename)
        {
            var allIds = new System.Text.StringBuilder();
            // Example: rows with IDs 4 and 9 give "4", delimiter, "9", delimiter; a chart with no
            // rows gives an empty string.
            foreach (DataRow r in GetTablesDataByPRID(ChartDetails.PRID.ToSafeString(), tablename).Rows)
            {
                allIds.Append(r[ColumnStringDeclarations.ID].ToSafeString());
                allIds.Append(StringDeclarations.StringDelimiter);
            }

            return allIds.ToString();
        }

        /// <summary>
        /// Deletes from PR_PCS_REASON using the columns of row; true means at least one row was
        /// affected.
        /// </summary>
        public bool DeletePCSReason(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).Delete(row).AsNonQuery() > 0;

        }

        /// <summary>
        /// Inserts row into PR_PCS_REASON; true means at least one row was affected.
        /// </summary>
        public bool InsertPCSReason(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_PCS_REASON).Insert(row).AsNonQuery() > 0;
        }

        /// <summary>
        /// Same delete-then-insert sync as SaveHospitalProcedures, for PCS reasons, with no type
        /// column and using the generic query helpers in this file.
        /// </summary>
        private void SavePCSReason()
        {
            Tables[TableStringDeclarations.PR_PCS_REASON].IsStopRaiseChange = true;

            // The literal table name is used for the database read, while the scratch row is found
            // through the TableStringDeclarations key.
            var allPCSReasons = GetTablesDataByPRID(ChartDetails.PRID.ToSafeString(), "PR_PCS_REASON");
            var pcsReason = Tables[TableStringDeclarations.PR_PCS_REASON][PropertyStringDeclarations.SELECTED_PCS_VALUE].ToSafeString().Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries);

            Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.PRID] = ChartDetails.PRID;

            allPCSReasons.Rows.Cast<DataRow>().ForEach(r =>
            {
                // Same rule as the procedure delete pass: a stored reason is deleted only if its
                // ID text is absent from the selection.
                if (pcsReason.Where(n => n == r[ColumnStringDeclarations.ID].ToSafeString()).Count() == 0 && r[ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] != null)
                {
                    Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] = r[ColumnStringDeclarations.SQL_PR_PCS_REASON_ID];
                    Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = r[ColumnStringDeclarations.ID];
                    DeletePCSReason(Tables[TableStringDeclarations.PR_PCS_REASON]);
                }
            });

            pcsReason.ForEach(v =>
            {
                if (allPCSReasons.Rows.Cast<DataRow>().Where(r => r[ColumnStringDeclarations.ID].ToSafeString() == v).Count() == 0)
                {
                    Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = v;
                    // Key cleared so the new row gets its own key rather than one left over from a
                    // deleted row.
                    Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.SQL_PR_PCS_REASON_ID] = null;
                    InsertPCSReason(Tables[TableStringDeclarations.PR_PCS_REASON]);
                }
            });

            allPCSReasons = GetTablesDataByPRID(ChartDetails.PRID.ToSafeString(), "PR_PCS_REASON");
            // As with hospital procedures, the ID column ends up holding the delimited list of all
            // stored IDs, built by GetAllIDS.
            Tables[TableStringDeclarations.PR_PCS_REASON][ColumnStringDeclarations.ID] = GetAllIDS("PR_PCS_REASON");

            Tables[TableStringDeclarations.PR_PCS_REASON].IsStopRaiseChange = false;
        }

        #endregion PCS Reason

        #region MultCheckGrid Save
        /// <summary>
        /// Replaces all of the chart's rows in the table rather than diffing: every row for the
        /// PRID is deleted, then the grid is written back through the three-argument SaveDataTable
        /// overload, whose result becomes the new GRIDBOXTABLE.
        /// </summary>
        private void SaveMultiGridTable(TableRow tableRow, string identityColumnName, DynamicTableDefinition table)
        {
            Tables[table.AliasName].IsStopRaiseChange = true;
            TableMetadata tableMetadata = null;

            // The metadata entry is the first whose TableName equals the row's table name.
            foreach (TableMetadata t in FenveVoContext.Current.MetadataTables)
            {
                if (t.TableName == tableRow.TableName)
                {
                    tableMetadata = t;
                    break;
                }
            }

           
            // Runs before the write-back, so the table has no rows for this chart while
            // SaveDataTable runs.
            ChartService.DeleteRow(table.TableName, "PRID = " + ChartDetails.PRID);

            string identityColumn = null;
            // An identity column is passed on only when the table's primary key is that single
            // identity column, compared case-insensitively; otherwise null is passed.
            if (tableMetadata.PrimaryColumns.Count() == 1 && tableMetadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == tableMetadata.IdentityColumn.ColumnName.ToLower())
            {
                identityColumn = tableMetadata.IdentityColumn.ColumnName;
            }
            Tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] = SaveDataTable(table, identityColumnName, identityColumn);

          
            // Raised explicitly, while IsStopRaiseChange is still set, so listeners see the
            // replaced grid table.
            ViewModel.Tables.GetValue<DynamicModel>(table.AliasName).RaisePropertyChangedEvent("GRIDBOXTABLE");
            Tables[table.AliasName].IsStopRaiseChange = false;
        }

        /// <summary>
        /// Saves one of the factor aliases through the five-argument SaveDataTable, passing the
        /// cached table in multiSelectedValues as the old values and caching the reloaded result so
        /// the next call diffs against it.
        /// </summary>
        private void SaveDataTablePR_FactorsThread(TableRow tableRow, string identityColumnName, DynamicTableDefinition table)
        {
            var alias = tableRow.TableAliasName;
            Tables[table.AliasName].IsStopRaiseChange = true;
            // The raw selection string for the alias; SaveDataTable splits it on ";".
            var selectedValues = Tables[alias][table.ValueProperty].ToSafeString();
            TableMetadata tableMetadata = null;

            foreach (TableMetadata t in FenveVoContext.Current.MetadataTables)
            {
                if (t.TableName == tableRow.TableName)
                {
                    tableMetadata = t;
                    break;
                }
            }


            string identityColumn = null;
            // Same rule as in SaveMultiGridTable: the identity column is passed only when it is
            // the sole primary key column.
            if (tableMetadata.PrimaryColumns.Count() == 1 && tableMetadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == tableMetadata.IdentityColumn.ColumnName.ToLower())
            {
                identityColumn = tableMetadata.IdentityColumn.ColumnName;
            }

            multiSelectedValues[alias] = SaveDataTable(table, selectedValues, multiSelectedValues[alias], identityColumnName, identityColumn);

            Tables[table.AliasName].IsStopRaiseChange = false;
        }


        /// <summary>
        /// Diffs selectedValues against oldSelectedValues by the text of table.Field and returns
        /// the stored rows reloaded with the table's criteria. Example: selection "A;B" with stored
        /// rows A (identity 10) and C (identity 11): C is deleted, A is saved again with identity
        /// 10, B is inserted with a null identity.
        /// </summary>
        private DataTable SaveDataTable(DynamicTableDefinition table, string selectedValues, DataTable oldSelectedValues, string identityColumn, string columnToBeUpdatedWithIdentity = null)
        {
            var newValues = selectedValues.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            // Key/value pairs from GetCriteria; they are written into the scratch row before each
            // call and used as the filter for the final reload.
            var criteria = GetCriteria(table);
            if (table.TableName.Equals(TableStringDeclarations.PR_FACTORS))
            {
                // For PR_FACTORS the old values are always reread from the database, so the cached
                // table passed in is not used for the diff.
                oldSelectedValues = ChartService.GetDataTable(table.TableName, criteria);

            }

            //newSelectedValues is removed
            oldSelectedValues.Rows.Cast<DataRow>().ForEach(r =>
            {
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() == 0 && r[identityColumn] != null)
                {
                    // For PR_FACTORS a stored row is deleted only if its FACTOR_ID is not null;
                    // other tables have no such check.
                    if (!table.TableName.Equals(TableStringDeclarations.PR_FACTORS) || (table.TableName.Equals(TableStringDeclarations.PR_FACTORS) && !r.IsNull("FACTOR_ID")))
                    {
                        Tables[table.AliasName][identityColumn] = r[identityColumn];
                        criteria.ForEach(col =>
                        {
                            Tables[table.AliasName][col.Key] = col.Value;
                        });
                        Tables[table.AliasName][table.Field] = r[table.Field];
                        ChartService.DeleteRow(Tables[table.AliasName], table.TableName);
                    }
                }

                // Still-selected stored rows are not skipped: each is written again through
                // SaveTableRow with its existing identity.
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() > 0 && r[identityColumn] != null)
                {
                    Tables[table.AliasName][identityColumn] = r[identityColumn];
                    criteria.ForEach(col =>
                    {
                        Tables[table.AliasName][col.Key] = col.Value;
                    });
                    Tables[table.AliasName][table.Field] = r[table.Field];
                    ChartService.SaveTableRow(Tables[table.AliasName], table.TableName, identityColumn, table.Field);
                }
            });

            //newselected values are included
            newValues.ForEach(v =>
            {
                // A value is inserted only when no old row has the same Field text; with
                // PR_FACTORS this is the freshly read table.
                if (oldSelectedValues.Rows.Cast<DataRow>().Where(r => r[table.Field].ToSafeString() == v).Count() == 0)
                {
                    Tables[table.AliasName][identityColumn] = null;
                    criteria.ForEach(col =>
                    {
                        Tables[table.AliasName][col.Key] = col.Value;
                    });
                    Tables[table.AliasName][table.Field] = v;
                    // Without columnToBeUpdatedWithIdentity a plain InsertRow is used; with it the
                    // row goes through SaveTableRow, naming that column instead of table.Field.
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

            // The return value becomes the caller's new cache, so it reflects deletes and inserts
            // made above.
            return ChartService.GetDataTable(table.TableName, criteria);
        }

        /// <summary>
        /// The lock for table row and data table saves
        /// </summary>
        private static readonly object saveLock = new object();

        private void SaveDataTableThread(object row)
        {
            // Saves run one at a time, under the lock shared with SaveTableRowThread. A call
            // raised while another save is running waits for it and then saves. Nothing is saved
            // while a chart upload is running, or when the current page group has no table
            // definitions.
            lock (saveLock)
            {
            if (!FenveVoContext.Current.IsChartUploading && TableDictionary.ContainsKey(currentPageGroup))
            {
                var tableRow = row as TableRow;
                // CheckPTID may hand back a different row, so alias and identity are read after
                // it.
                tableRow = CheckPTID(tableRow.TableAliasName, tableRow);
                var alias = tableRow.TableAliasName;
                var identityColumnName = tableRow.IdentityColumn;
                // True when the PR_PERTNEG column of the SERVICES row converts to 1; it decides
                // whether the exam aliases take the pertinent save path below.
                var isImmunizationNegative = Convert.ToInt32(ChartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>())[ColumnStringDeclarations.PR_PERTNEG]) == 1;
                DynamicTableDefinition table = null;
                // Rows with a default value search the table definitions of every page group; all
                // other rows only those of the current page group.
                IEnumerable<DynamicTableDefinition> tables = TableDictionary.SelectMany(o => o.Value);
                if (!tableRow.HasDefaultValue)
                {
                    tables = TableDictionary[currentPageGroup];
                }
                // The first definition whose alias matches is used.
                foreach (DynamicTableDefinition t in tables)
                {
                    if (t.AliasName == alias)
                    {
                        table = t;
                        break;
                    }
                }

                var isProcedureTable = tableRow.TableName.ToSafeString() == TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES || tableRow.TableName.ToSafeString() == TableStringDeclarations.PR_HOSP_UPDATE_PROCEDURES_HOSPITAL;

                // Procedure tables and PCS reasons get their own saves only when pageGroups is
                // "11"; otherwise they fall through to the later branches.
                if (isProcedureTable && pageGroups == "11")
                {
                    if (table.AliasName == "PR_HOSP_UPDATE_PROCEDURES_HOSPITAL")
                    {
                        SaveHospitalProcedures();
                    }
                    else if (table.AliasName == "PR_HOSP_UPDATE_PROCEDURES")
                    {
                        SaveProcedures();
                    }
                }
                else if (tableRow.TableName.ToSafeString() == TableStringDeclarations.PR_PCS_REASON && pageGroups == "11")
                {
                    SavePCSReason();
                }
                else if (alias.Equals(TableStringDeclarations.PR_FACTORS_TRNF, StringComparison.InvariantCultureIgnoreCase)
                       || alias.Equals(TableStringDeclarations.PR_FACTORS_RF, StringComparison.InvariantCultureIgnoreCase)
                       || alias.Equals(TableStringDeclarations.PR_FACTORS_SF, StringComparison.InvariantCultureIgnoreCase))
                {
                    SaveDataTablePR_FactorsThread(tableRow, identityColumnName, table);
                }

                else if (alias.Equals(TableStringDeclarations.PR_IMPRESSION, StringComparison.InvariantCultureIgnoreCase)
                    || alias.Equals(TableStringDeclarations.PR_INJURY_SYSTEM, StringComparison.InvariantCultureIgnoreCase)
                    || alias.Equals(TableStringDeclarations.PR_INJURY_SYMPTOMS, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A row that carries a default value first has its grid's selection set from
                    // the value property, and the flag is then cleared so later saves of the row
                    // skip this step.
                    if (tableRow.HasDefaultValue && !string.IsNullOrWhiteSpace(table.ValueProperty))
                    {
                        Tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE] = SetSelectedValueForMultiSelectGridBox((IEnumerable<MultiSelectionTable>)Tables[table.AliasName][PropertyStringDeclarations.GRIDBOXTABLE], Tables[table.AliasName][table.ValueProperty].ToSafeString());
                    }
                    tableRow.HasDefaultValue = false;
                    SaveMultiGridTable(tableRow, identityColumnName, table);
                }
                else if (isImmunizationNegative && (alias.Equals(TableStringDeclarations.PR_EXAM, StringComparison.InvariantCultureIgnoreCase)
                   || alias.Equals(TableStringDeclarations.PR_EXAM_NEGATIVE, StringComparison.InvariantCultureIgnoreCase)))
                {
                    Tables[table.AliasName].IsStopRaiseChange = true;
                    TableMetadata tableMetadata1 = null, tableMetadata2 = null;
                    var tableMetadataCollection = FenveVoContext.Current.MetadataTables;
                    tableMetadata1 = tableMetadataCollection.Where(o => o.TableName == TableStringDeclarations.PR_EXAM).FirstOrDefault();
                    tableMetadata2 = tableMetadataCollection.Where(o => o.TableName == TableStringDeclarations.PR_EXAM_NEGATIVE).FirstOrDefault();

                    if (alias.Equals(TableStringDeclarations.PR_EXAM, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Only for the PR_EXAM alias: rows of both PR_EXAM and PR_EXAM_NEGATIVE
                        // for this chart with LOCATION_ID 6 are deleted before the pertinent save.
                        ChartService.DeleteRow(table.TableName, "PRID = " + ChartDetails.PRID + " AND LOCATION_ID = '" + 6 + "'");
                        ChartService.DeleteRow(table.TableName + "_NEGATIVE", "PRID = " + ChartDetails.PRID + " AND LOCATION_ID = '" + 6 + "'");
                    }
                    var identityColumnNameExam = tableMetadata1.IdentityColumn.ColumnName;
                    var identityColumnNameExamNeg = tableMetadata2.IdentityColumn.ColumnName;

                    DynamicTableDefinition tableNeg = null;
                    // The negative-exam definition is taken from the same set of definitions used
                    // to find table.
                    foreach (DynamicTableDefinition t in tables)
                    {
                        if (t.AliasName == TableStringDeclarations.PR_EXAM_NEGATIVE)
                        {
                            tableNeg = t;
                            break;
                        }
                    }
                    Tables[TableStringDeclarations.PR_EXAM].IsStopRaiseChange = true;
                    // The result is stored on the PR_EXAM row's GRIDBOXTABLE, whichever of the two
                    // exam aliases triggered the save.
                    Tables[TableStringDeclarations.PR_EXAM][PropertyStringDeclarations.GRIDBOXTABLE] = SavePertinentDataTable(table, tableNeg, identityColumnNameExam, identityColumnNameExamNeg);
                    Tables[TableStringDeclarations.PR_EXAM].IsStopRaiseChange = false;
                    ViewModel.Tables.GetValue<DynamicModel>(table.AliasName).RaisePropertyChangedEvent("GRIDBOXTABLE");
                    Tables[table.AliasName].IsStopRaiseChange = false;
                }
                else
                {
                    TableMetadata tableMetadata = null;
                    foreach (TableMetadata t in FenveVoContext.Current.MetadataTables)
                    {
                        if (t.TableName == tableRow.TableName)
                        {
                            tableMetadata = t;
                            break;
                        }
                    }

                    // Tables without a value property, or a row without an alias, are not saved
                    // here.
                    if (!string.IsNullOrWhiteSpace(table.ValueProperty) && !string.IsNullOrWhiteSpace(alias))
                    {
                        var selectedValues = Tables[alias][table.ValueProperty].ToSafeString();
                        string identityColumn = null;
                        if (tableMetadata.PrimaryColumns.Count() == 1 && tableMetadata.PrimaryColumns.FirstOrDefault().ColumnName.ToLower() == tableMetadata.IdentityColumn.ColumnName.ToLower())
                        {
                            identityColumn = tableMetadata.IdentityColumn.ColumnName;
                        }

                        // PR_OTHER_EMS uses the local save below; every other table goes through
                        // the view model's SaveDataTable with the same arguments plus Tables.
                        if (table.TableName.Equal("PR_OTHER_EMS", StringComparison.InvariantCultureIgnoreCase))
                        {
                            multiSelectedValues[alias] = SavePR_OTHER_EMS(table, selectedValues, multiSelectedValues[alias], identityColumnName, Tables, identityColumn);
                        }
                        else
                        {
                            multiSelectedValues[alias] = ViewModel.SaveDataTable(table, selectedValues, multiSelectedValues[alias], identityColumnName, Tables, identityColumn);
                        }
                    }
                }
            }
            }
        }

        /// <summary>
        /// Diffs like SaveDataTable but writes through the tables argument and does not save again
        /// rows that stay selected. For PR_OTHER_EMS each new value is resolved against the
        /// OTHEREMS lookup before it is inserted.
        /// </summary>
        private DataTable SavePR_OTHER_EMS(DynamicTableDefinition table, string selectedValues, DataTable oldSelectedValues,
                                          string identityColumn, Dictionary<string, TableRow> tables, string columnToBeUpdatedWithIdentity = null)
        {
            var newValues = selectedValues.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var criteria = GetCriteria(table);

            //newSelectedValues is removed
            oldSelectedValues.Rows.Cast<DataRow>().ForEach(r =>
            {
                // Stored rows whose Field text is missing from the selection are deleted; no
                // FACTOR_ID check applies here.
                if (newValues.Where(n => n == r[table.Field].ToSafeString()).Count() == 0 && r[identityColumn] != null)
                {
                    tables[table.AliasName][identityColumn] = r[identityColumn];
                    criteria.ForEach(col =>
                    {
                        tables[table.AliasName][col.Key] = col.Value;
                    });
                    tables[table.AliasName][table.Field] = r[table.Field];
                    ChartService.DeleteRow(tables[table.AliasName], table.TableName);
                }
            });

            //newselected values are included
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

                    // For the PR_EXAM alias an empty ASSESS_DT is filled with the current local
                    // time before the insert.
                    if (table.AliasName.Equals(TableStringDeclarations.PR_EXAM, StringComparison.InvariantCultureIgnoreCase)
                        && string.IsNullOrEmpty(tables[table.AliasName][ColumnStringDeclarations.ASSESS_DT].ToSafeString()))
                    {
                        tables[table.AliasName][ColumnStringDeclarations.ASSESS_DT] = DateTime.Now;
                    }

                    if (table.TableName.Equal("PR_OTHER_EMS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The value is matched to the OTHEREMS lookup by its Value text; the first
                        // match wins.
                        FilteredLookupValue lookup = (from r in Lookups["OTHEREMS"].Cast<FilteredLookupValue>() where r.Value.ToSafeString() == v select r).FirstOrDefault();
                        //Clear the values
                        Tables[table.TableName]["UNIT_ID"] = null;
                        // All three target columns are cleared first so nothing from a previous
                        // insert remains on the row.
                        Tables[table.TableName]["CODED"] = null;
                        Tables[table.TableName]["EMS_NAME"] = null;
                        if (lookup != null)
                        {
                            // Lookup criteria "u" fills UNIT_ID and "e" fills CODED; a lookup with
                            // any other criteria leaves all three columns null.
                            if (lookup.Criteria.ToSafeString().Equals("u")) { Tables[table.TableName]["UNIT_ID"] = lookup.Value; }
                            else if (lookup.Criteria.ToSafeString().Equals("e")) { Tables[table.TableName]["CODED"] = lookup.Value; }
                        }
                        else
                        {
                            // A value with no lookup match is stored as free text in EMS_NAME.
                            Tables[table.TableName]["EMS_NAME"] = v;
                        }
                        Tables[table.TableName][identityColumn] = null;
                    }
                    if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                    {
                        ChartService.InsertRow(tables[table.AliasName], table.TableName);
                    }
                    else
                    {
                        ChartService.SaveTableRow(tables[table.AliasName], table.TableName, identityColumn, columnToBeUpdatedWithIdentity);
                    }
                }
            });

            // With no criteria for PR_OTHER_EMS, the raw selection string is written back to the
            // row's value property and the reload filters by PRID only.
            if (criteria.Count == 0 && table.TableName.Equal("PR_OTHER_EMS", StringComparison.InvariantCultureIgnoreCase))
            {
                string valueProperty = table.ValueProperty;

                tables[table.TableName][valueProperty] = selectedValues;
                return ChartService.GetDataTable(table.TableName, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, ChartDetails.PRID } });
            }

            return ChartService.GetDataTable(table.TableName, criteria);
        }

        /// <summary>
        /// Criteria for a definition come from FenveVoContext, with the chart's PRID passed as a
        /// string.
        /// </summary>
        private Dictionary<string, object> GetCriteria(DynamicTableDefinition tableDefinition)
        {
            return FenveVoContext.GetCriteriaForDynamicRows(tableDefinition, ChartDetails.PRID.ToString());
        }
        #endregion
    }
}
