/*
 * Covers a SQL Server Compact database's existence, creation, drop and shrink, and builds commands
 * from text.
 */
namespace telviRo.Framework.Data.SqlCE
{
    internal interface IDatabase
    {
        bool Exists();

        void Create();

        bool Drop();

        void Shrink();

        ICommand CreateCommand(string commandText);

        void CloseConnection();

        void OpenConnection();
    }
}
