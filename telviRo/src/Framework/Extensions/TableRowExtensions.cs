using System;
using telviRo.Data.Repositories;

namespace telviRo.Framework.Extensions
{
    /// <summary>
    /// Reads one column of a table row, converted as ObjectExtensions converts a value:
    /// row.GetDecimal(column) is row[column].GetDecimal().
    /// </summary>
    public static class TableRowExtensions
    {
        /// <summary>
        /// The column's value as a decimal; 0 when it is null, not held or not a number.
        /// </summary>
        public static decimal GetDecimal(this TableRow row, string columnName)
        {
            return row[columnName].GetDecimal();
        }

        /// <summary>
        /// The column's value as text; empty when it is null or not held.
        /// </summary>
        public static string ToSafeString(this TableRow row, string columnName)
        {
            return row[columnName].ToSafeString();
        }

        /// <summary>
        /// The column's value as T; default(T) when it is null or not held, and
        /// InvalidCastException when it does not convert.
        /// </summary>
        public static T SafeConvert<T>(this TableRow row, string columnName)
        {
            return row[columnName].SafeConvert<T>();
        }
    }
}
