// Part of the SQL Server Compact stand-in (System.Data.SqlServerCe on SQLite): the kinds of token
// SqlCeToken reads from a SQL statement.
namespace System.Data.SqlServerCe
{
    internal enum SqlCeTokenKind
    {
        Space,
        Word,
        Quoted,
        String,
        Number,
        Parameter,
        Symbol
    }
}
