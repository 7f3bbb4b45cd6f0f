/*
 * Manages a SQL Server Compact database file through a connection manager it shares with its
 * commands. The file path is the DataSource read from the manager's connection string, and is used
 * to test for, create, shrink and delete the file. Commands are bound to the manager's connection,
 * which is opened on first use, so Drop closes it before deleting the file.
 */
using System.IO;
using System.Data.SqlServerCe;

namespace telviRo.Framework.Data.SqlCE
{
    internal class Database : IDatabase
    {
        private IConnectionManager _manager;

        public string ConnectionString
        {
            get
            {
                if (_manager == null) return string.Empty;
                return _manager.ConnectionString;
            }
        }

        public Database(IConnectionManager manager)
        {
            _manager = manager;
        }

        public bool Exists()
        {
            // The connection is built only to read DataSource, the database file path; it is never
            // opened.
            var csb = new SqlCeConnection(ConnectionString);
            return File.Exists(csb.DataSource);
        }

        public void Create()
        {
            using (var engine = new SqlCeEngine(ConnectionString))
            {
                engine.CreateDatabase();
            }
        }

        public bool Drop()
        {
            var csb = new SqlCeConnection(ConnectionString);
            string fileName = csb.DataSource;

            // Closing first lets go of the open connection to the file so the delete can go ahead.
            _manager.CloseConnection();

            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch(System.IO.IOException ex)
            {
                // A failed delete is logged and reported as false instead of thrown.
                var logger = new FileLogger();
                logger.LogApplicationError(ex);
                return false;
            }

            return true;
        }

        public void Shrink()
        {
            using (var engine = new SqlCeEngine(ConnectionString))
            {
                engine.Shrink();
            }
        }

        public ICommand CreateCommand(string commandText)
        {
            // Each command shares the manager's single connection, which is opened here if it is
            // not open yet.
            return new Command(commandText, _manager.GetOpenConnection());
        }

        public void CloseConnection()
        {
            if (_manager != null && _manager.IsConnectionOpen)
                _manager.CloseConnection();
        }

        public void OpenConnection()
        {
            if (_manager != null && !_manager.IsConnectionOpen)
                _manager.OpenConnection();
        }
    }
}
