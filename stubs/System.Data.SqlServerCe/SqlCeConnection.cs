// Stand-in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe): the connection
// string's Data Source names the database file, which this opens through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// An open connection to a SQL Server Compact database file, kept in SQLite.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private ConnectionState state = ConnectionState.Closed;

        static SqlCeConnection()
        {
            SqlCeFunctions.Register();
        }

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #region Properties

        /// <summary>
        /// SQL Server Compact keywords: Data Source names the file, Password the database password;
        /// File Mode, Persist Security Info, Encrypt Database, Max Database Size and the like change
        /// nothing here.
        /// </summary>
        public override string ConnectionString
        {
            get { return this.connectionString; }
            set { this.connectionString = value ?? string.Empty; }
        }

        /// <summary>
        /// The database file the connection string names; read without opening.
        /// </summary>
        public override string DataSource
        {
            get { return Keyword(this.connectionString, "data source", "datasource", "ssce:data source"); }
        }

        public override string Database
        {
            get { return this.DataSource; }
        }

        public override string ServerVersion
        {
            get { return "4.0.8876.1"; }
        }

        public override ConnectionState State
        {
            get { return this.state; }
        }

        internal string Password
        {
            get { return Keyword(this.connectionString, "password", "pwd", "ssce:database password", "database password"); }
        }

        internal SqliteConnection Inner { get; private set; }

        internal SqlCeCatalog Catalog { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the database file: SQL Server Compact fails when the file is missing or the
        /// password does not match the one the database was created with.
        /// </summary>
        public override void Open()
        {
            if (this.state == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already Open (state=Open).");

            string path = FilePath(this.DataSource);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new SqlCeException(string.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path));

            var inner = new SqliteConnection(SqliteConnectionString(path));
            try
            {
                inner.Open();
                var catalog = new SqlCeCatalog(inner);
                if (!catalog.PasswordMatches(this.Password))
                    throw new SqlCeException(string.Format("The specified password does not match the database password. [ Data Source = {0} ]", path));
                catalog.Execute("PRAGMA foreign_keys = ON");
                this.Inner = inner;
                this.Catalog = catalog;
            }
            catch (SqliteException e)
            {
                inner.Dispose();
                throw SqlCeException.From(e);
            }
            catch
            {
                inner.Dispose();
                throw;
            }

            this.state = ConnectionState.Open;
            this.OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (this.state != ConnectionState.Open) return;
            this.Inner.Dispose();
            this.Inner = null;
            this.Catalog = null;
            this.state = ConnectionState.Closed;
            this.OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return this.CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("BeginTransaction: transactions are not part of this stand-in.");
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per connection.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The file path as SQLite opens it: Windows separators become this system's.
        /// </summary>
        internal static string FilePath(string dataSource)
        {
            return Path.DirectorySeparatorChar == '/' ? dataSource.Replace('\\', '/') : dataSource;
        }

        /// <summary>
        /// The Mono.Data.Sqlite connection string for a database file.
        /// </summary>
        internal static string SqliteConnectionString(string path)
        {
            var builder = new DbConnectionStringBuilder();
            builder["Data Source"] = path;
            builder["FailIfMissing"] = "True";
            return builder.ConnectionString;
        }

        /// <summary>
        /// The value of the first of the keywords the connection string holds (case is ignored).
        /// </summary>
        internal static string Keyword(string connectionString, params string[] keywords)
        {
            var builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? string.Empty;
            foreach (string keyword in keywords)
            {
                object value;
                if (builder.TryGetValue(keyword, out value))
                {
                    string text = Convert.ToString(value).Trim();
                    if (text.StartsWith("|DataDirectory|", StringComparison.OrdinalIgnoreCase))
                        text = Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory, text.Substring(15).TrimStart('\\', '/'));
                    return text;
                }
            }
            return string.Empty;
        }

        #endregion
    }
}
