/*
 * Reads the SQL Server Compact INFORMATION_SCHEMA views through IDatabase and builds one
 * TableMetadata per user table, with its columns and primary-key flags. Three queries run in a
 * fixed order: tables first, then columns grouped by table and attached, then primary-key rows
 * that mark matching columns. The later steps find tables by exact name and skip rows whose table
 * is not in the first result, such as tables filtered out by name.
 */
namespace telviRo.Framework.Data.SqlCE
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using telviRo.Framework.Data.Metadata;

    internal class SqlCeMetadataProvider : IMetadataProvider
    {
        private IDatabase database;

        /// <summary>
        /// Keeps only rows whose type is 'Table' and whose name does not start with "sys".
        /// </summary>
        private const string TableSql = "Select TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES Where Table_Type = 'Table' and Table_Name NOT LIKE 'sys%';";
        /// <summary>
        /// Column names are upper-cased here and in the key query, so the exact comparison in
        /// UpdatePrimaryKeyColumn matches. A non-null AUTOINC_NEXT is what marks an identity
        /// column.
        /// </summary>
        private const string ColumnSql = "Select TABLE_NAME, Upper(COLUMN_NAME) AS COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, ORDINAL_POSITION, IS_NULLABLE, AUTOINC_NEXT FROM INFORMATION_SCHEMA.COLUMNS;";
        private const string PrimaryKeyColumnSql = "Select TABLE_NAME, Upper(COLUMN_NAME) AS COLUMN_NAME FROM INFORMATION_SCHEMA.INDEXES Where PRIMARY_KEY = 1;";

        public SqlCeMetadataProvider(IDatabase database)
        {
            this.database = database;
        }

        private TableMetadata[] GetTableSchema()
        {
            List<TableMetadata> tables = GetTableMetadata();
            UpdateColumnMetadata(tables);
            UpdatePrimaryKeyColumn(tables);
            return tables.ToArray();
        }

        private List<TableMetadata> GetTableMetadata()
        {
            // Reader column 1 is the table name and column 0 the schema; a null schema becomes an
            // empty string.
            return database.CreateCommand(TableSql).AsResult(d => new TableMetadata { TableName = d.GetString(1), Schema = d.IsDBNull(0) ? string.Empty : d.GetString(0) }).ToList();
        }

        private void UpdateColumnMetadata(List<TableMetadata> tables)
        {
            database.CreateCommand(ColumnSql).AsResult(d =>
            {
                string tableName = d.GetString(0);

                // IsNullable is true only for "YES", ignoring case, and Size stays null for types
                // without a character length.
                ColumnMetadata column = new ColumnMetadata 
                {
                    ColumnName = d.GetString(1),
                    DataType = d.GetString(2),
                    Size = d.IsDBNull(3) ? null : (int?)d.GetInt32(3),
                    OrdinalPosition = d.GetInt32(4),
                    IsNullable = d.GetString(5).ToUpper() == "YES",
                    IsIdentity = !d.IsDBNull(6)
                };

                return new { TableName = tableName, Column = column };
            }).GroupBy(c => c.TableName).ToList().ForEach(c =>
            {
                TableMetadata table = tables.Where(t => t.TableName == c.Key).FirstOrDefault();

                if (table != null)
                {
                    // Replaces the table's Columns with this group's list, keeping the order in
                    // which the query returned the rows.
                    table.Columns = c.Select(c1 => c1.Column).ToList();
                }
            });
        }

        /// <summary>
        /// Must run after UpdateColumnMetadata because it searches each table's Columns. A
        /// multi-column key yields one row per column, so every column in the key is flagged.
        /// </summary>
        private void UpdatePrimaryKeyColumn(List<TableMetadata> tables)
        {
            database.CreateCommand(PrimaryKeyColumnSql).AsResult(d => new { TableName = d.GetString(0), ColumnName = d.GetString(1) }).ToList().ForEach(c =>
            {
                TableMetadata table = tables.Where(t => t.TableName == c.TableName).FirstOrDefault();
                if (table != null)
                {
                    ColumnMetadata column = table.Columns.Where(c1 => c1.ColumnName == c.ColumnName).FirstOrDefault();
                    if (column != null)
                    {
                        column.IsPrimaryKeyColumn = true;
                    }
                }
            });
        }

        /// <summary>
        /// Runs all three queries again on every call; results are not cached.
        /// </summary>
        public TableMetadata[] GetAllTables()
        {
            return GetTableSchema();
        }
    }
}
