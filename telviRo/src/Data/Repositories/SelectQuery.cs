namespace telviRo.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Reads rows of a table: all or the named columns, of the rows that meet the Where.
    /// </summary>
    internal class SelectQuery : CriteriaQuery
    {
        #region Fields

        /// <summary>
        /// The columns to read; null for every column.
        /// </summary>
        private readonly string[] columns;

        /// <summary>
        /// Test that every row read must pass, besides the WHERE.
        /// </summary>
        private Func<TableRow, bool> predicate;

        #endregion

        #region Constructors

        internal SelectQuery(DataContext context, string tableName, string[] columns)
            : base(context, tableName)
        {
            this.columns = columns;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the rows whose columns equal the values, by column name.
        /// </summary>
        public SelectQuery Where(Dictionary<string, object> criteria)
        {
            this.AddCriteria(criteria);
            return this;
        }

        /// <summary>
        /// Keeps the rows whose columns equal the object's properties, by property name.
        /// </summary>
        public SelectQuery Where(object criteria)
        {
            this.AddCriteria(criteria);
            return this;
        }

        /// <summary>
        /// Keeps the rows that pass the test.
        /// </summary>
        public SelectQuery Where(Func<TableRow, bool> predicate)
        {
            this.predicate = predicate;
            return this;
        }

        /// <summary>
        /// The rows read, as stored.
        /// </summary>
        public IEnumerable<TableRow> AsRows()
        {
            IEnumerable<TableRow> rows = this.CreateCommand(this.SelectText()).AsResult(reader =>
            {
                TableRow row = new TableRow(this.TableName, this.Metadata, new string[0]);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row.Load(reader.GetName(i), reader.IsDBNull(i) ? null : reader.GetValue(i));
                }

                row.RowState = TableRowState.Original;
                return row;
            });

            return this.predicate != null ? rows.Where(this.predicate).ToArray() : rows;
        }

        /// <summary>
        /// The rows read, as a table named as the queried one.
        /// </summary>
        public DataTable AsTable()
        {
            DataTable table = this.CreateCommand(this.SelectText()).AsDataTable();
            table.TableName = this.TableName;

            if (this.predicate != null)
            {
                foreach (DataRow dataRow in table.Rows.Cast<DataRow>().ToArray())
                {
                    if (!this.predicate(dataRow))
                        table.Rows.Remove(dataRow);
                }
            }

            return table;
        }

        /// <summary>
        /// A new row of the table with the selected columns, all null.
        /// </summary>
        public TableRow EmptyRow()
        {
            IEnumerable<string> names = this.columns;
            if (names == null)
            {
                names = this.Metadata != null ? this.Metadata.Columns.OrderBy(c => c.OrdinalPosition).Select(c => c.ColumnName) : new string[0];
            }

            return new TableRow(this.TableName, this.Metadata, names);
        }

        #endregion

        #region Private Methods

        private string SelectText()
        {
            string columnList = this.columns == null ? "*" : string.Join(", ", this.columns.Select(c => Quote(this.ColumnName(c))));
            return "SELECT " + columnList + " FROM " + Quote(this.TableName) + this.WhereClause();
        }

        #endregion
    }
}
