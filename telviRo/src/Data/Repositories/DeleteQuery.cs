namespace telviRo.Data.Repositories
{
    using System.Collections.Generic;

    /// <summary>
    /// Deletes stored rows of a table.
    /// </summary>
    internal class DeleteQuery : CriteriaQuery
    {
        #region Fields

        private readonly TableRow row;

        #endregion

        #region Constructors

        internal DeleteQuery(DataContext context, string tableName, TableRow row)
            : base(context, tableName)
        {
            this.row = row;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Deletes the stored rows whose columns equal the values, by column name.
        /// </summary>
        public DeleteQuery Where(Dictionary<string, object> criteria)
        {
            this.AddCriteria(criteria);
            return this;
        }

        /// <summary>
        /// Deletes the rows; without a Where, the stored row with the row's key, or every row of
        /// the table when no row was given. Returns the number of rows deleted.
        /// </summary>
        public int AsNonQuery()
        {
            if (!this.HasCriteria && this.row != null)
                this.AddKeyCriteria(this.row);

            return this.CreateCommand("DELETE FROM " + Quote(this.TableName) + this.WhereClause()).AsNonQuery();
        }

        #endregion
    }
}
