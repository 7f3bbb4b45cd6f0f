// Stand-in for SQL Server Compact's SqlCeEngine (System.Data.SqlServerCe): creates and shrinks the
// database file the connection string names, keeping the database password with a new database.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Maintenance of a SQL Server Compact database file.
    /// </summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Creates the database file; fails, as SQL Server Compact does, when the file exists.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.FilePath(SqlCeConnection.Keyword(this.connectionString, "data source", "datasource", "ssce:data source"));
            if (File.Exists(path))
                throw new SqlCeException(string.Format("File already exists. Try using a different database name. [ File name = {0} ]", path));

            try
            {
                SqliteConnection.CreateFile(path);
                using (var connection = new SqliteConnection(SqlCeConnection.SqliteConnectionString(path)))
                {
                    connection.Open();
                    new SqlCeCatalog(connection).SetPassword(
                        SqlCeConnection.Keyword(this.connectionString, "password", "pwd", "ssce:database password", "database password"));
                }
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
        }

        /// <summary>
        /// Gives the file's free pages back to the file system.
        /// </summary>
        public void Shrink()
        {
            using (var connection = new SqlCeConnection(this.connectionString))
            {
                connection.Open();
                try
                {
                    connection.Catalog.Execute("VACUUM");
                }
                catch (SqliteException e)
                {
                    throw SqlCeException.From(e);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
