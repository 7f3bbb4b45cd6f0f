using System;
using System.Data.SqlServerCe;

namespace telviRo.Framework.Data.SqlCE
{
    internal class ConnectionManager : IConnectionManager, IDisposable
    {
        private SqlCeConnection _connection;

        /// <summary>
        /// False both before the first open and after CloseConnection has cleared the field.
        /// </summary>
        public bool IsConnectionOpen { get { return IsOpen(_connection); } }
        private static bool IsOpen(SqlCeConnection connection)
        {
            if (connection == null) return false;
            return connection.State == System.Data.ConnectionState.Open;
        }

        public string ConnectionString { get; private set; }

        public ConnectionManager(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Opens a connection to the database.
        /// </summary>
        public void OpenConnection()
        {
            // Repeated calls reuse the open connection instead of creating a second one.
            if (IsConnectionOpen)
                return;
            _connection = new SqlCeConnection();
            _connection.ConnectionString = ConnectionString;
            _connection.Open();
        }

        /// <summary>
        /// Closes the database connection.
        /// </summary>
        public void CloseConnection()
        {
            if (_connection == null)
                return;

            if (_connection.State != System.Data.ConnectionState.Open)
                return;

            _connection.Close();
            // Clearing the field makes the next OpenConnection build a new connection rather than
            // reopen this one.
            _connection = null;
        }

        /// <summary>
        /// Opens a connection if none is open yet and returns it.
        /// </summary>
        /// <returns>The connection to the database.</returns>
        public SqlCeConnection GetOpenConnection()
        {
            // Every caller gets the same shared connection, so CloseConnection closes it under all
            // commands built on it.
            OpenConnection();
            return _connection;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // We may not have a connection, so we have to check for null first.
            if (disposing && _connection != null) _connection.Dispose();
        }
    }
}
