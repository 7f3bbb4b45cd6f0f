/*
 * Reads and writes the rows behind one prid's PR_MVI record and its callback, delta and seat-group
 * child tables. Single-row reads and every save or delete build queries directly on
 * DataContext.Current. The list views and highest-sequence lookups are passed on to the injected
 * IAcnUsedGateway. Reads that find nothing fall back to the table's EmptyRow, which a caller can
 * fill and hand to SaveMVIDetails. A null key in that row makes the save an insert, and a set key
 * makes it an update. Deletes need both the row key and the prid to match.
 */
namespace telviRo.Application.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Data.Gateways.Interfaces;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using System.Collections.ObjectModel;
    using System.Data;

    /// <summary>
    /// To Save and Get Data Related to ACN Used
    /// </summary>
    internal class AcnUsedService : IAcnUsedService
    {
        /// <summary>
        /// Source of the list views and maximum sequence numbers; it is assigned only in the
        /// constructor and never reassigned in this class.
        /// </summary>
        private IAcnUsedGateway acnUsedGateway;

        /// <summary>
        /// Initializes a new instance of the ACNUsedService class. 
        /// </summary>
        /// <param name="acnUsedGateway">acnUsedGateway passed</param>
        public AcnUsedService(IAcnUsedGateway acnUsedGateway)
        {
            this.acnUsedGateway = acnUsedGateway;
        }

        /// <summary>
        /// To Get Editable  MVI Details
        /// </summary>
        /// <returns>Table Row</returns>
        public TableRow GetEditableMVIDetails(decimal? prid)
        {
            TableRow tableRow = null;
            // A null prid skips the query altogether, so the caller gets the empty row rather than
            // an exception.
            if (prid.HasValue)
            {
                tableRow =
                    DataContext.Current.Query(TableStringDeclarations.PR_MVI).SelectAllColumns().Where(
                        new Dictionary<string, object> {
                                                           {
                                                               ColumnStringDeclarations.SQL_PRID,
                                                               prid.Value
                                                               }
                                                           }).AsRows().
                        FirstOrDefault();
            }

            // Falls back to EmptyRow of the same PR_MVI query, so the caller gets a row from that
            // table instead of null.
            return tableRow == null
                ? DataContext.Current.Query(TableStringDeclarations.PR_MVI).SelectAllColumns().EmptyRow()
                : tableRow;
        }

        /// <summary>
        /// For Save MVI Details
        /// </summary>
        /// <param name="mviDetails"> MVI Information</param>
        /// <param name="criteriaColumn">MVI Primary Key ColumnName</param>
        /// <param name="tableName"> MVI TableName</param>
        /// <param name="columnToBeUpdatedWithIdentity"> MVI Identity Column Name</param>
        /// <returns>Returns Boolean Value to represent Success/Failure</returns>
        public bool SaveMVIDetails(
            TableRow mviDetails, string criteriaColumn, string tableName, string columnToBeUpdatedWithIdentity)
        {
            int rowAffected;
            // The key column name is upper-cased before the lookup, so callers may pass it in any
            // case; for example, criteriaColumn "prid" reads column "PRID". A null key value means
            // the row is treated as new and inserted; any other value leads to an update.
            if (mviDetails.Value(criteriaColumn.ToUpper()) == null)
            {
                if (string.IsNullOrEmpty(columnToBeUpdatedWithIdentity))
                {
                    rowAffected = DataContext.Current.Query(tableName).Insert(mviDetails).AsNonQuery();
                }
                else
                {
                    // When an identity column name is given, it is passed to the AsNonQuery
                    // overload together with the insert.
                    rowAffected = DataContext.Current.Query(tableName).Insert(mviDetails).AsNonQuery(
                        columnToBeUpdatedWithIdentity);
                }
            }
            else
            {
                // The update matches only on the key column and the key value currently held in
                // the row, so changing the key in the row changes which record is updated.
                rowAffected = DataContext.Current.Query(tableName).Update(mviDetails).Where(
                    new Dictionary<string, object> {
                                                       {
                                                           criteriaColumn.ToUpper(),
                                                           mviDetails.Value(criteriaColumn.ToUpper())
                                                           }
                                                       }).AsNonQuery();
            }

            // Success means at least one row changed; an update whose key matches no stored row
            // gives 0 and so returns false.
            return rowAffected > 0 ? true : false;
        }

        public TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow tableRow;
            // Empty criteria read the first row of the whole table with no filter; a null criteria
            // dictionary throws NullReferenceException here.
            if (criteria.Keys.Count > 0)
            {
                tableRow =
                    DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault();
            }
            else
            {
                tableRow = DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();
            }

            return tableRow == null
                ? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow()
                : tableRow;
        }

        public ObservableCollection<AcnPhoneDetail> GetAcnPhoneDataView(decimal? patientId)
        {
            // The gateway result is materialised and filtered again in memory, keeping items whose
            // Prid equals patientId under C# lifted equality. With patientId 5, Prid 5 stays and
            // Prid 7 is dropped; with a null patientId, only a null Prid can match.
            return new ObservableCollection<AcnPhoneDetail>(
                this.acnUsedGateway.GetAcnPhoneDataView(patientId).ToList().Where(o => o.Prid == patientId));
        }

        public ObservableCollection<AcnDeltaDetail> GetAcnDeltaDataView(decimal? patientId)
        {
            // Applies the same in-memory Prid filter as the phone view, here to the delta items.
            return new ObservableCollection<AcnDeltaDetail>(
                this.acnUsedGateway.GetAcnDeltaDataView(patientId).ToList().Where(o => o.Prid == patientId));
        }

        public decimal GetMaxSeq(decimal prid)
        {
            return this.acnUsedGateway.GetMaxSeq(prid);
        }

        public decimal GetMaxDeltaSeq(decimal prid)
        {
            return this.acnUsedGateway.GetMaxDeltaSeq(prid);
        }

        public bool DeleteTableRowBySqlPhoneId(decimal prid, object sqlId)
        {
            // Deletes from the callback table by its ID column together with prid, so an ID taken
            // from another prid's list removes nothing and the method returns false.
            int resultRow = DataContext.Current.Query(TableStringDeclarations.PR_MVI_ACN_CALLBACK)
                            .Delete()
                            .Where(new Dictionary<string, object> { { "ID", sqlId }, { ColumnStringDeclarations.PRID, prid } })
                            .AsNonQuery();

            return resultRow > 0 ? true : false;
        }

        public bool DeleteTableRowBySqlDeltaId(decimal prid, object sqlId)
        {
            // Delta rows are keyed by SEQ rather than ID; both SEQ and prid must match for a row
            // to be removed.
            int resultRow = DataContext.Current.Query(TableStringDeclarations.PR_MVI_ACN_DELTAV)
                            .Delete()
                            .Where(new Dictionary<string, object> { { "SEQ", sqlId }, { ColumnStringDeclarations.PRID, prid } })
                            .AsNonQuery();

            return resultRow > 0 ? true : false;
        }

        public ObservableCollection<AcnSeatLocation> GetAcnSeatGroupDataView(decimal? patientId)
        {
            return new ObservableCollection<AcnSeatLocation>(
                this.acnUsedGateway.GetAcnSeatGroupDataView(patientId).ToList().Where(o => o.Prid == patientId));
        }

        public bool DeleteTableRowBySqlSeatGroupId(decimal prid, object sqlId)
        {
            // Seat-group rows are also keyed by SEQ plus prid; the method returns false when no
            // row matched.
            int resultRow = DataContext.Current.Query(TableStringDeclarations.PR_MVI_ACN_SEAT_GROUP)
                            .Delete()
                            .Where(new Dictionary<string, object> { { "SEQ", sqlId }, { ColumnStringDeclarations.PRID, prid } })
                            .AsNonQuery();

            return resultRow > 0 ? true : false;
        }

        public decimal GetMaxSeatGroupSeq(decimal prid)
        {
            return this.acnUsedGateway.GetMaxSeatGroupSeq(prid);
        }
    }
}
