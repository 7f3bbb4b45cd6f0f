/*
 * Reads, saves and deletes PR_LABS rows for a PRID, selected by sequence number, by PTA or by
 * SQL_PR_LABS_ID, with every query going straight to DataContext.Current. Of the methods here,
 * only GetMaxSeq goes through the gateway. The row getters return the first match or the table's
 * EmptyRow(), and the DataView getters return the DefaultView of a freshly queried table.
 * GetTableRow and SavePatientDetails are generic helpers that take a table name and a key column.
 */
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Application.Services.Interfaces;
using System.Collections.Generic;

namespace telviRo.Application.Services
{
    internal class StandardLayoutService : IStandardLayoutService
    {
        /// <summary>
        /// Used only by GetMaxSeq.
        /// </summary>
        private readonly IStandardLayoutGateway standardLayoutGateway;

        public StandardLayoutService(IStandardLayoutGateway standardLayoutGateway)
        {
            this.standardLayoutGateway = standardLayoutGateway;
        }

        /// <summary>
        /// Both conditions must hold: for prid 10 and seq 2, it returns the first PR_LABS row with
        /// PRID 10 and SEQ 2, or an empty PR_LABS row if there is none.
        /// </summary>
        public TableRow GetLabsData(decimal prid, decimal seq)
        {
            TableRow standardLayoutRow = null;
            standardLayoutRow = DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                  .SelectAllColumns()
                  .Where(new Dictionary<string, object> { { ColumnStringDeclarations.SEQ, seq }, { ColumnStringDeclarations.PRID, prid } })
                  .AsRows()
                  .FirstOrDefault();

            if (standardLayoutRow != null)
            {
                return standardLayoutRow;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_LABS).SelectAllColumns().EmptyRow();
            }
        }

        /// <summary>
        /// Filters on PRID alone, so when a record has several lab rows, the one returned is
        /// whichever the query yields first.
        /// </summary>
        public TableRow GetLabsData(decimal prid)
        {
            TableRow standardLayoutRow = null;
            standardLayoutRow = DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                  .SelectAllColumns()
                  .Where(new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid } })
                  .AsRows()
                  .FirstOrDefault();

            if (standardLayoutRow != null)
            {
                return standardLayoutRow;
            }
            else
            {
                return DataContext.Current.Query(TableStringDeclarations.PR_LABS).SelectAllColumns().EmptyRow();
            }
        }

        /// <summary>
        /// Returns the DefaultView of a new table holding every match, unfiltered and unsorted; no
        /// match gives an empty view rather than null.
        /// </summary>
        public DataView GetLabsDataASDataView(decimal prid, decimal seq)
        {
            DataTable standardLayoutDataTable = null;

            standardLayoutDataTable = DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                  .SelectAllColumns()
                  .Where(new Dictionary<string, object> { { ColumnStringDeclarations.SEQ, seq }, { ColumnStringDeclarations.PRID, prid } })
                  .AsTable();

            return standardLayoutDataTable.DefaultView;
        }

        /// <summary>
        /// Same as above, but PTA takes the place of SEQ as the second filter.
        /// </summary>
        public DataView GetLabsDataASDataViewForSecLab(decimal prid, decimal pta)
        {
            DataTable standardLayoutDataTable = null;

            standardLayoutDataTable = DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                  .SelectAllColumns()
                  .Where(new Dictionary<string, object> { { ColumnStringDeclarations.PTA, pta }, { ColumnStringDeclarations.PRID, prid } })
                  .AsTable();

            return standardLayoutDataTable.DefaultView;
        }

        public DataView GetLabsDataASDataView(decimal prid)
        {
            DataTable standardLayoutDataTable = null;

            standardLayoutDataTable = DataContext.Current.Query(TableStringDeclarations.PR_LABS)
                  .SelectAllColumns()
                  .Where(new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prid } })
                  .AsTable();

            return standardLayoutDataTable.DefaultView;
        }

        /// <summary>
        /// A null SQL_PR_LABS_ID means the row is new and is inserted; otherwise Update(row) runs
        /// with no Where added here, so the update's target is whatever Update derives from the
        /// row.
        /// </summary>
        public bool SaveTableRow(TableRow row)
        {
            int affectedRows;

            if (row.Value(ColumnStringDeclarations.SQL_PR_LABS_ID) == null)
            {
                affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_LABS).Insert(row).AsNonQuery();
            }
            else
            {
                affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_LABS).Update(row).AsNonQuery();
            }

            return affectedRows > 0;
        }

        public bool DeleteTableRow(TableRow row)
        {
            int affectedRows;
            affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_LABS).Delete(row).AsNonQuery();
            return affectedRows > 0;
        }

        /// <summary>
        /// Delete(null) with an explicit Where removes every row matching both SEQ and PRID; true
        /// if at least one row was removed.
        /// </summary>
        public bool DeleteTableRowBySeq(decimal prid, decimal seq)
        {
            int affectedRows;
            affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_LABS).Delete(null).Where(new Dictionary<string, object> { { ColumnStringDeclarations.SEQ, seq }, { ColumnStringDeclarations.PRID, prid } }).AsNonQuery();
            return affectedRows > 0;
        }

        /// <summary>
        /// Deletes by the SQL_PR_LABS_ID key, named here by literal, together with PRID, so a key
        /// belonging to another PRID deletes nothing.
        /// </summary>
        public bool DeleteTableRowBySqlLabId(decimal prid, decimal sqlLabId)
        {
            int affectedRows;
            affectedRows = DataContext.Current.Query(TableStringDeclarations.PR_LABS).Delete(null).Where(new Dictionary<string, object> { { "SQL_PR_LABS_ID", sqlLabId }, { ColumnStringDeclarations.PRID, prid } }).AsNonQuery();
            return affectedRows > 0;
        }

        /// <summary>
        /// Forwarded as is; what comes back for a PRID with no rows depends on the gateway.
        /// </summary>
        public decimal GetMaxSeq(decimal prid)
        {
            return this.standardLayoutGateway.GetMaxSeq(prid);
        }

        /// <summary>
        /// With criteria, returns the first row matching all of them; with an empty dictionary, the
        /// first row of the table; EmptyRow() when nothing is found. Null criteria throw at Keys.
        /// </summary>
        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            if (criteria.Keys.Count > 0)
            {
                var query = DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows();
                var row = query.FirstOrDefault();
                if (row != null)
                {
                    return row;
                }
                else
                {
                    return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
                }
            }
            else
            {
                var row = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
                if (row != null)
                {
                    return row;
                }
                else
                {
                    return DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
                }
            }
        }

        /// <summary>
        /// Same insert-or-update choice as SecondarySurveyService.SaveTableRow, with criteriaColumn
        /// before tableName in the parameter list. ToUpper() here uses the current culture. For
        /// example, with key "id" holding 7, the row is updated where ID = 7; with that value null,
        /// it is inserted, and a non-empty identity column name selects the AsNonQuery overload.
        /// </summary>
        public bool SavePatientDetails(TableRow patientDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int affectedRows;

            if (patientDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    affectedRows = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery();
                }
                else
                {
                    affectedRows = DataContext.Current.Query(tableName).Insert(patientDetails).AsNonQuery(columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                affectedRows = DataContext.Current.Query(tableName)
                .Update(patientDetails)
                .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), patientDetails.Value(criteriaColumn.ToUpper()) } }).AsNonQuery();
            }

            return affectedRows > 0;
        }
    }
}
