/*
 * Reads and writes rows of the PR tables for one record keyed by PRID, mixing direct queries
 * through DataContext.Current with calls passed on to an injected gateway. The GetEditable methods
 * and GetTableRow return either the first matching row or an empty row built from the table's
 * columns, so a caller always gets a row it can edit. SaveMainDetails picks insert or update from
 * whether the criteria column already holds a value. Insert and delete helpers turn the
 * affected-row count into a bool that is true above zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;

using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;

namespace telviRo.Application.Services
{
    class CCSCHPIService : ICCSCHPIService
    {
        /// <summary>
        /// Set once by the constructor; HPI updates, other-complaint reads and the lookup methods
        /// go through it.
        /// </summary>
        ICCSCHPIGateway ccschpiGateway;

        public CCSCHPIService(ICCSCHPIGateway ccschpiGateway)
        {
            this.ccschpiGateway = ccschpiGateway;
        }

        /// <summary>
        /// When prid is null the query is skipped, and when no PR_MAIN row matches, an empty row
        /// with the same columns is returned instead of null, so the caller starts a new record.
        /// </summary>
        public TableRow GetEditableMainDetails(decimal? prid)
        {
            TableRow mainDetails = null;
            if (prid.HasValue)
            {
                mainDetails = DataContext.Current.Query(TableStringDeclarations.PR_MAIN)
                                        .SelectAllColumns()
                                        .Where(new { PRID = prid.Value })
                                        .AsRows()
                                        .FirstOrDefault();
            }
            if (mainDetails == null)
                return DataContext.Current.Query(TableStringDeclarations.PR_MAIN)
                                    .SelectAllColumns()
                                    .EmptyRow();
            return mainDetails;
        }

        /// <summary>
        /// Same lookup-or-empty-row pattern as GetEditableMainDetails, against PR_INJURY_LOCATION.
        /// </summary>
        public TableRow GetEditableInjuryLocationDetails(decimal? prid)
        {
            TableRow mainDetails = null;
            if (prid.HasValue)
            {
                mainDetails = DataContext.Current.Query(TableStringDeclarations.PR_INJURY_LOCATION)
                                        .SelectAllColumns()
                                        .Where(new { PRID = prid.Value })
                                        .AsRows()
                                        .FirstOrDefault();
            }
            if (mainDetails == null)
                return DataContext.Current.Query(TableStringDeclarations.PR_INJURY_LOCATION)
                                    .SelectAllColumns()
                                    .EmptyRow();
            return mainDetails;
        }

        /// <summary>
        /// Same lookup-or-empty-row pattern, against PR_DISPO_INSTRUCTIONS.
        /// </summary>
        public TableRow GetEditableInstruction(decimal? prid)
        {
            TableRow mainDetails = null;
            if (prid.HasValue)
            {
                mainDetails = DataContext.Current.Query(TableStringDeclarations.PR_DISPO_INSTRUCTIONS)
                                        .SelectAllColumns()
                                        .Where(new { PRID = prid.Value })
                                        .AsRows()
                                        .FirstOrDefault();
            }
            if (mainDetails == null)
                return DataContext.Current.Query(TableStringDeclarations.PR_DISPO_INSTRUCTIONS)
                                    .SelectAllColumns()
                                    .EmptyRow();
            return mainDetails;
        }

        /// <summary>
        /// prid must have a value here: reading Value on a null prid throws
        /// InvalidOperationException. Every matching row comes back as a DataTable rather than only
        /// the first one.
        /// </summary>
        public DataTable GetInjuryLocation(decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_INJURY_LOCATION)
                                        .SelectAllColumns()
                                        .Where(new { PRID = prid.Value })
                                        .AsTable();
        }

        public DataTable GetInstruction(decimal? prid)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DISPO_INSTRUCTIONS)
                                        .SelectAllColumns()
                                        .Where(new { PRID = prid.Value })
                                        .AsTable();
        }

        /// <summary>
        /// True when the delete affected at least one row; zero affected rows gives false.
        /// </summary>
        public bool DeleteInjuryLocation(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_INJURY_LOCATION)
                                        .Delete(row)
                                        .AsNonQuery() > 0;
        }

        /// <summary>
        /// Passed straight to the gateway; this class adds no checks.
        /// </summary>
        public void UpdateHpi(decimal prid, string HPI)
        {
            ccschpiGateway.UpdateHpi(prid, HPI);
        }

        public decimal GetMaxOtherComplaint(decimal prid)
        {
            return ccschpiGateway.GetMaxOtherComplaint(prid);
        }

        public bool InsertInjuryLocation(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_INJURY_LOCATION)
                            .Insert(row)
                            .AsNonQuery() > 0;
        }

        public bool DeleteInstruction(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DISPO_INSTRUCTIONS)
                                        .Delete(row)
                                        .AsNonQuery() > 0;
        }

        public bool InsertInstruction(TableRow row)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_DISPO_INSTRUCTIONS)
                            .Insert(row)
                            .AsNonQuery() > 0;
        }

        /// <summary>
        /// Inserts when the upper-cased criteria column has no value in the row, and otherwise
        /// updates the rows where that column equals the row's value. For example, with
        /// criteriaColumn "prid" and PRID null the row is inserted; with PRID 12 it becomes an
        /// update filtered on PRID = 12.
        /// </summary>
        public bool SaveMainDetails(telviRo.Data.Repositories.TableRow mainDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int newRowId;
            if (mainDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                // With no identity column named, the plain AsNonQuery result decides success.
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    newRowId = DataContext.Current.Query(tableName)
                                    .Insert(mainDetails)
                                    .AsNonQuery();
                }
                else
                {
                    // The identity column name is handed to this AsNonQuery overload, and its
                    // result is tested against zero like the other branches.
                    newRowId = DataContext.Current.Query(tableName)
                                            .Insert(mainDetails)
                                            .AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The filter key is upper-cased to match the lookup above, so mixed-case criteria
                // names still reach the same column.
                newRowId = DataContext.Current.Query(tableName)
                                        .Update(mainDetails)
                                        .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), mainDetails.Value(criteriaColumn.ToUpper()) } })
                                        .AsNonQuery();
            }
            return newRowId > 0;
        }

        /// <summary>
        /// With an empty criteria dictionary no filter is applied, and the first row of the whole
        /// table is returned. In both cases, no row gives an empty row with the table's columns
        /// rather than null.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row;
            if (criteria.Keys.Count > 0)
            {
                row = DataContext.Current.Query(tableName)
                .SelectAllColumns()
                .Where(criteria)
                .AsRows().FirstOrDefault();
            }
            else
            {
                row = DataContext.Current.Query(tableName)
                .SelectAllColumns()
                .AsRows().FirstOrDefault();
            }
            if (row != null)
                return row;
            return DataContext.Current.Query(tableName)
                    .SelectAllColumns()
                    .EmptyRow();
        }

        /// <summary>
        /// The gateway's results are filtered again in memory, keeping only complaints whose Prid
        /// equals patientId, before being copied into the observable collection.
        /// </summary>
        public ObservableCollection<CCSCHPIComplaint> GetOtherComplaintDataView(decimal? patientId)
        {
            return new ObservableCollection<CCSCHPIComplaint>(ccschpiGateway.GetOtherComplaintDataView(patientId)
                                                                        .ToList()
                                                                        .Where(o => o.Prid == patientId));
        }

        /// <summary>
        /// Delete(null) passes no row, so the explicit filter alone picks the target: only the
        /// PR_COMPLAINT row with both this SEQ value and this PRID is removed.
        /// </summary>
        public bool DeleteTableRowBySqlOtherComplaintId(decimal prid, object sqlId)
        {
            return DataContext.Current.Query(TableStringDeclarations.PR_COMPLAINT)
                                        .Delete(null)
                                        .Where(new Dictionary<string, object> { { "SEQ", sqlId }, { ColumnStringDeclarations.PRID, prid } }).AsNonQuery()>0;                        
        }

        /// <summary>
        /// This and the two methods below return whatever the gateway returns for the given key,
        /// unchanged.
        /// </summary>
        public decimal? GetAlsAssess(decimal responseCode)
        {
            return ccschpiGateway.GetAlsAssess(responseCode);            
        }

        public string GetInstructionDescription(decimal prid)
        {
            return  ccschpiGateway.GetInstructionDescription(prid);            
        }

        public decimal? GetNemsisDispInfo(decimal? outcomeid)
        {
            return ccschpiGateway.GetNemsisDispInfo(outcomeid);
        }
    }
}
