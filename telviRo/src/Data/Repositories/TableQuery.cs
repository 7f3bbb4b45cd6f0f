namespace telviRo.Data.Repositories
{

    /// <summary>
    /// A query on one table, before it is known to select, insert, update or delete.
    /// </summary>
    internal class TableQuery
    {
        #region Fields

        private readonly DataContext context;

        private readonly string tableName;

        #endregion

        #region Constructors

        internal TableQuery(DataContext context, string tableName)
        {
            this.context = context;
            this.tableName = tableName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects every column of the table.
        /// </summary>
        public SelectQuery SelectAllColumns()
        {
            return new SelectQuery(this.context, this.tableName, null);
        }

        /// <summary>
        /// Selects the named columns.
        /// </summary>
        public SelectQuery Select(params string[] columns)
        {
            return new SelectQuery(this.context, this.tableName, columns);
        }

        /// <summary>
        /// Inserts the row's table columns.
        /// </summary>
        public InsertQuery Insert(TableRow row)
        {
            return new InsertQuery(this.context, this.tableName, row);
        }

        /// <summary>
        /// Updates the row's table columns; without a Where, the stored row with the row's key.
        /// </summary>
        public UpdateQuery Update(TableRow row)
        {
            return new UpdateQuery(this.context, this.tableName, row);
        }

        /// <summary>
        /// Deletes the rows a Where names; without a Where, the stored row with the row's key.
        /// </summary>
        public DeleteQuery Delete(TableRow row = null)
        {
            return new DeleteQuery(this.context, this.tableName, row);
        }

        #endregion
    }
}
