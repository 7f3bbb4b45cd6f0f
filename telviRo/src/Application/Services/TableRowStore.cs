using System.Collections.Generic;
using System.Linq;
using telviRo.Data.Repositories;

namespace telviRo.Application.Services
{
    /// <summary>
    /// The row reads and saves that the services without rules of their own hand on to
    /// DataContext, as their siblings do in place.
    /// </summary>
    internal static class TableRowStore
    {
        /// <summary>
        /// Never returns null: empty criteria reads the table's first row, and no match gives an
        /// empty row with the table's columns.
        /// </summary>
        public static TableRow GetTableRow(string tableName, Dictionary<string, object> criteria)
        {
            TableRow row = criteria.Keys.Count > 0
                ? DataContext.Current.Query(tableName).SelectAllColumns().Where(criteria).AsRows().FirstOrDefault()
                : DataContext.Current.Query(tableName).SelectAllColumns().AsRows().FirstOrDefault();

            return row ?? DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// The row whose key column holds the key, or an empty row when the key is null or nothing
        /// is stored.
        /// </summary>
        public static TableRow GetEditableRow(string tableName, string keyColumn, decimal? key)
        {
            return key.HasValue
                ? GetTableRow(tableName, new Dictionary<string, object> { { keyColumn, key.Value } })
                : DataContext.Current.Query(tableName).SelectAllColumns().EmptyRow();
        }

        /// <summary>
        /// A null key inserts, writing the new identity into columnToBeUpdatedWithIdentity when one
        /// is named; any other value updates the row with that key. True only when a row was
        /// affected.
        /// </summary>
        public static bool SaveTableRow(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity)
        {
            int count;
            if (row.Value(criteriaColumn.ToUpper()) == null)
            {
                count = string.IsNullOrEmpty(columnToBeUpdatedWithIdentity)
                    ? DataContext.Current.Query(tableName).Insert(row).AsNonQuery()
                    : DataContext.Current.Query(tableName).Insert(row).AsNonQuery(columnToBeUpdatedWithIdentity);
            }
            else
            {
                count = DataContext.Current.Query(tableName).Update(row)
                    .Where(new Dictionary<string, object> { { criteriaColumn.ToUpper(), row.Value(criteriaColumn.ToUpper()) } })
                    .AsNonQuery();
            }

            return count > 0;
        }
    }
}
