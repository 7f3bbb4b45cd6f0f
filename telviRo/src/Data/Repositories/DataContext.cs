namespace telviRo.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using telviRo.Framework.Data.Metadata;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// Entry to the local database for rows: holds the database and the description of its tables,
    /// and starts the queries on a table.
    /// </summary>
    public class DataContext
    {
        #region Fields

        private static readonly DataContext current = new DataContext();

        /// <summary>
        /// Description of each table by name, in any case.
        /// </summary>
        private readonly Dictionary<string, TableMetadata> tables = new Dictionary<string, TableMetadata>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Properties

        /// <summary>
        /// The context the whole program shares.
        /// </summary>
        public static DataContext Current
        {
            get { return current; }
        }

        /// <summary>
        /// The database the queries run on.
        /// </summary>
        internal IDatabase Database { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes the description of the database's tables; with clearExisting, the tables known
        /// before are forgotten first.
        /// </summary>
        public void PopulateTableMetadata(TableMetadata[] tableMetadata, bool clearExisting)
        {
            lock (this.tables)
            {
                if (clearExisting)
                    this.tables.Clear();

                foreach (TableMetadata table in tableMetadata)
                {
                    this.tables[table.TableName] = table;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Starts a query on the named table.
        /// </summary>
        internal TableQuery Query(string tableName)
        {
            return new TableQuery(this, tableName);
        }

        /// <summary>
        /// Description of the named table, or null when the database has no such table.
        /// </summary>
        internal TableMetadata GetMetadata(string tableName)
        {
            TableMetadata table;
            lock (this.tables)
            {
                return tableName != null && this.tables.TryGetValue(tableName, out table) ? table : null;
            }
        }

        #endregion
    }
}
