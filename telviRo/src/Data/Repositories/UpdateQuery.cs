namespace telviRo.Data.Repositories
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Writes a row's values over stored rows of a table.
    /// </summary>
    internal class UpdateQuery : CriteriaQuery
    {
        #region Fields

        private readonly TableRow row;

        /// <summary>
        /// Column and value of each column to set; when empty, every table column the row holds.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> assignments = new List<KeyValuePair<string, object>>();

        #endregion

        #region Constructors

        internal UpdateQuery(DataContext context, string tableName, TableRow row)
            : base(context, tableName)
        {
            this.row = row;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the stored rows whose columns equal the values, by column name.
        /// </summary>
        public UpdateQuery Where(Dictionary<string, object> criteria)
        {
            this.AddCriteria(criteria);
            return this;
        }

        /// <summary>
        /// Updates the rows; without a Where, the stored row with the row's key. Returns the
        /// number of rows updated.
        /// </summary>
        public int AsNonQuery()
        {
            List<KeyValuePair<string, object>> values = this.assignments.Count > 0
                ? this.assignments
                : this.WritableColumns(this.row).Select(c => new KeyValuePair<string, object>(c.ColumnName, this.row.Value(c.ColumnName))).ToList();

            string setList = string.Join(", ", values.Select(v => Quote(this.ColumnName(v.Key)) + " = " + this.Parameter(v.Key, v.Value)));

            if (!this.HasCriteria)
                this.AddKeyCriteria(this.row);

            return this.CreateCommand("UPDATE " + Quote(this.TableName) + " SET " + setList + this.WhereClause()).AsNonQuery();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets only the named column, to the value.
        /// </summary>
        internal UpdateQuery Set(string columnName, object value)
        {
            this.assignments.Add(new KeyValuePair<string, object>(columnName, value));
            return this;
        }

        #endregion
    }
}
