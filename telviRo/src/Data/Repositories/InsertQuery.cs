namespace telviRo.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using telviRo.Framework.Data.Metadata;

    /// <summary>
    /// Stores a row as a new row of a table, and gives it the identity the database assigned.
    /// </summary>
    internal class InsertQuery : CriteriaQuery
    {
        #region Fields

        private readonly TableRow row;

        #endregion

        #region Constructors

        internal InsertQuery(DataContext context, string tableName, TableRow row)
            : base(context, tableName)
        {
            this.row = row;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts the row; the identity the database assigned is set in the row's identity
        /// column. Returns the number of rows inserted.
        /// </summary>
        public int AsNonQuery()
        {
            return this.AsNonQuery(null);
        }

        /// <summary>
        /// Inserts the row; the identity the database assigned is set in the row's identity
        /// column and in the named column, which is also stored. Returns the number of rows
        /// inserted.
        /// </summary>
        public int AsNonQuery(string columnToBeUpdatedWithIdentity)
        {
            List<ColumnMetadata> columns = this.WritableColumns(this.row).ToList();
            string values = string.Join(", ", columns.Select(c => this.Parameter(c.ColumnName, this.row.Value(c.ColumnName))));
            string text = "INSERT INTO " + Quote(this.TableName) + " (" + string.Join(", ", columns.Select(c => Quote(c.ColumnName))) + ") VALUES (" + values + ")";

            int count = this.CreateCommand(text).AsNonQuery();

            if (count > 0 && this.Metadata.HasIdentity)
            {
                ColumnMetadata identityColumn = this.Metadata.IdentityColumn;
                object identity = this.Context.Database.CreateCommand("SELECT @@IDENTITY").AsScalar<object>();
                this.row.SetStoredValue(identityColumn.ColumnName, ToColumnType(identity, identityColumn));

                ColumnMetadata column = string.IsNullOrEmpty(columnToBeUpdatedWithIdentity) ? null : this.Metadata.GetColumn(columnToBeUpdatedWithIdentity);
                if (column != null && !column.IsIdentity)
                {
                    object value = ToColumnType(identity, column);
                    this.row.SetStoredValue(column.ColumnName, value);
                    new UpdateQuery(this.Context, this.TableName, this.row)
                        .Set(column.ColumnName, value)
                        .Where(new Dictionary<string, object> { { identityColumn.ColumnName, this.row.Value(identityColumn.ColumnName) } })
                        .AsNonQuery();
                }
            }

            return count;
        }

        #endregion

        #region Private Methods

        private static object ToColumnType(object value, ColumnMetadata column)
        {
            Type type = Nullable.GetUnderlyingType(column.MetadataType) ?? column.MetadataType;
            return value == null || value is DBNull ? null : Convert.ChangeType(value, type);
        }

        #endregion
    }
}
