/*
 * Controls a SQL Server Compact connection: opening, closing, reporting its state and handing out
 * an open SqlCeConnection.
 */
using System.Data.SqlServerCe;

namespace telviRo.Framework.Data.SqlCE
{
    internal interface IConnectionManager
    {
        bool IsConnectionOpen { get; }

        void CloseConnection();

        string ConnectionString { get; }

        SqlCeConnection GetOpenConnection();

        void OpenConnection();
    }
}
